/*
 * Gives every calculation provider a common base. It keeps the host passed to the constructor and
 * returns empty results by default. It also checks that the parameters, the refrigerant and the
 * capacity data exist before a derived provider calculates. Derived classes override Calculate and
 * Validate, and must implement Dispose.
 */
using System.Diagnostics.CodeAnalysis;
using Caldedex.Vap.Calculation.Exceptions;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Exceptions;

namespace Caldedex.Vap.Calculation.Provider
{
	public abstract class CalculationProviderBase : ICalculationProvider
	{
	    protected IVapHost AppHost { get; }

	    [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
	    protected CalculationProviderBase(IVapHost appHost)
	    {
	        AppHost = appHost;
	    }

        public virtual CalculationResults Calculate( CalculationParameters parameter )
		{
			return new EmptyCalculationResults( parameter );
		}

		public virtual void PreCalculate( CalculationParameters parameter )
		{
		}

		public virtual void Validate( CalculationParameters parameter )
		{
			if( parameter == null )
			{
				throw new ValidationException( "CalculationProviderBase: Calculation parameters cannot be null" );
			}
		    // A null or empty refrigerant raises ValidationException. Missing capacity data raises
		    // CalculationException instead, so callers that catch only one of these types will see
		    // the other.
		    if( string.IsNullOrEmpty( parameter.RefrigerantAshrae ) )
		    {
		        throw new ValidationException( "CalculationProviderBase: No Refrigerant present" );
		    }
		    if( parameter.CapacityData == null )
		    {
		        throw new CalculationException( string.Format( "{0}: No capacity data present for product '{1}'", nameof( CalculationProviderBase ), parameter.Compressor ) );
		    }
		}

		public abstract void Dispose();
	}
}
