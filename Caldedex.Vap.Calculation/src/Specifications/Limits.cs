/*
 * Provides extension methods that give the allowed input ranges for an article. Temperature ranges
 * come from the smallest and largest values in the refrigerant's effective capacity data. CO2
 * articles convert these through CO2.t. Other articles widen them by 5 K and can shift them into
 * the MediumTemperature reference. When no capacity data exists, the sentinels -999 and 999 are
 * returned. The Tle bounds run a full provider calculation on a clone of the parameters and solve
 * the condenser capacity polynomial for Tle. The remaining limits are fixed numbers or article
 * speed fields.
 */
using System;
using Caldedex.Vap.Calculation.Exceptions;
using Caldedex.Vap.Calculation.Extensions;
using Caldedex.Vap.Calculation.Formula;
using Caldedex.Vap.Runtime.BLL.Enums;
using Caldedex.Vap.Runtime.DAL.Objects.Article;

namespace Caldedex.Vap.Calculation.Specifications
{
	public static class Limits
	{
		/// <summary>
		/// For an article that is not CO2, the bound is the smallest To in the capacity data minus
		/// 5. For example, a smallest To of -30.04 gives -35.04, which is reported as -35.0.
		/// </summary>
		public static double GetMinTo( this Article article, string refrigerant, double? tcD = null, double? dtc2u = null, ReferenceTemperature reftemp = ReferenceTemperature.DewPoint )
		{
			if( article.VapCapacityData != null && article.VapCapacityData.HasItems )
			{
				double minTo = CalculationManager.GetSmallestT0( article.VapCapacityData[refrigerant].EffectiveVapCapacityData );

				if( article.IsCO2TArticle )
				{
					minTo = CO2.t( refrigerant, minTo );
				}
				else
				{
					minTo -= 5;
				}

				// Rounded up to one decimal so the limit stays inside the range, e.g. -35.04 gives
				// -35.0. In MediumTemperature reference tcD and dtc2u default to 0 when not
				// given.
				return ( CalculationManager.RoundUp( reftemp == ReferenceTemperature.DewPoint ? minTo : Standard.toM( refrigerant, minTo, tcD ?? 0, dtc2u ?? 0 ), 1 ) );
			}

			// -999 is a sentinel meaning no lower limit is known, and 999 plays the same role for
			// upper limits.
			return -999;
		}

		public static double GetMaxTo( this Article article, string refrigerant, double? tcD = null, double? dtc2u = null, ReferenceTemperature reftemp = ReferenceTemperature.DewPoint )
		{
			if( article.VapCapacityData != null && article.VapCapacityData.HasItems )
			{
				double maxTo = CalculationManager.GetLargestT0( article.VapCapacityData[refrigerant].EffectiveVapCapacityData );

				if( article.IsCO2TArticle )
				{
					maxTo = CO2.t( refrigerant, maxTo );
				}
				else
				{
					maxTo += 5;
				}

				// The upper bound is rounded down to one decimal, so it stays inside the range as
				// the lower bound does when rounded up.
				return ( CalculationManager.RoundDown( reftemp == ReferenceTemperature.DewPoint ? maxTo : Standard.toM( refrigerant, maxTo, tcD ?? 0, dtc2u ?? 0 ), 1 ) );
			}

			return 999;
		}

		public static double GetMinTc( this Article article, string refrigerant, double? to = null, ReferenceTemperature reftemp = ReferenceTemperature.DewPoint )
		{
			if( article.VapCapacityData != null && article.VapCapacityData.HasItems )
			{
				double minTc = CalculationManager.GetSmallestTc( article.VapCapacityData[refrigerant].EffectiveVapCapacityData );

				if( article.IsCO2TArticle )
				{
					minTc = CO2.t( refrigerant, minTc );
				}
				else
				{
					// The minimum Tc is the larger of the data minimum less 5 and the evaporating
					// temperature plus 5. A null to counts as 0. For example, a data minimum of 30
					// with to -10 gives 25, and with to 30 it gives 35.
					minTc = minTc - 5 > ( to ?? 0 ) + 5 ? minTc - 5 : ( to ?? 0 ) + 5;
				}

				return ( CalculationManager.RoundUp( reftemp == ReferenceTemperature.DewPoint ? minTc : Standard.tcM( refrigerant, minTc ), 1 ) );
			}

			return -999;
		}

		public static double GetMaxTc( this Article article, string refrigerant, ReferenceTemperature reftemp = ReferenceTemperature.DewPoint )
		{
			if( article.VapCapacityData != null && article.VapCapacityData.HasItems )
			{
				double maxTc = CalculationManager.GetLargestTc( article.VapCapacityData[refrigerant].EffectiveVapCapacityData );

				if( article.IsCO2TArticle )
				{
					maxTc = CO2.t( refrigerant, maxTc );
				}

				return ( CalculationManager.RoundDown( reftemp == ReferenceTemperature.DewPoint ? maxTc : Standard.tcM( refrigerant, maxTc ), 1 ) );
			}

			return 999;
		}

		/// <summary>
		/// Works on a clone, so the caller's Tc and Tle stay unchanged. Tc is set to the smallest
		/// capacity Tc and Tle is cleared before calculating. The heating capacity is divided by
		/// SHGL.Fc, and the result is solved for Tle from the linear-in-Tc condenser model (Q − c0
		/// − c1·Tc)/(c2 + c3·Tc). This needs at least four condenser coefficients and is rounded up
		/// to a whole number. The provider is disposed by the using block.
		/// </summary>
		public static double GetMinTle( this Article @this, CalculationParameters p )
		{
			var clonedParams = p.Clone();
			double minTc = CalculationManager.GetSmallestTc( clonedParams.CapacityData );

			using( var provider = CalculationManager.GetCalculationProvider( clonedParams.Compressor, @this.AppHost ) )
			{
                clonedParams.Tc = minTc;
				clonedParams.Tle = null;
				var res = provider.Calculate( clonedParams );

				var vapCond = @this.AppHost.DboManager.GetVapAirCooledCondensersRefrigerantByArticleAndAshrae( clonedParams.Compressor.EffectiveVapArticle.ID, clonedParams.RefrigerantAshrae );

				return (
					Math.Ceiling(
						(
							( res.QheizTotal / Formula.SHGL.Fc( clonedParams.Frequency1 ) - vapCond.CondenserCapacities[0] -
							  vapCond.CondenserCapacities[1] * minTc ) / ( vapCond.CondenserCapacities[2] +
												 vapCond.CondenserCapacities[3] *
												 minTc )
						) ) );
			}
		}

		/// <summary>
		/// Mirrors GetMinTle, but uses the largest capacity Tc and rounds the result down to a
		/// whole number.
		/// </summary>
		public static double GetMaxTle( this Article @this, CalculationParameters p )
		{
			var clonedParams = p.Clone();
			double maxTc = CalculationManager.GetLargestTc( clonedParams.CapacityData );

			using( var provider = CalculationManager.GetCalculationProvider( clonedParams.Compressor, @this.AppHost ) )
			{
                clonedParams.Tc = maxTc;
				clonedParams.Tle = null;
				var res = provider.Calculate( clonedParams );

				var vapCond = @this.AppHost.DboManager.GetVapAirCooledCondensersRefrigerantByArticleAndAshrae( clonedParams.Compressor.EffectiveVapArticle.ID, clonedParams.RefrigerantAshrae );

				return (
					Math.Floor(
						(
							( res.QheizTotal / Formula.SHGL.Fc( clonedParams.Frequency1 ) - vapCond.CondenserCapacities[0] -
							  vapCond.CondenserCapacities[1] * maxTc ) / ( vapCond.CondenserCapacities[2] +
											 vapCond.CondenserCapacities[3] *
											 maxTc )
						) ) );
			}
		}

		/// <summary>
		/// For CO2 articles, the smallest Tc value in the capacity data is returned as it is,
		/// without the CO2.t conversion used by GetMinTc. Any other article gets -999.
		/// </summary>
		public static double GetMinPc( this Article article, string refrigerant )
		{
			if( article.VapCapacityData != null && article.VapCapacityData.HasItems && article.IsCO2TArticle )
			{
				return ( CalculationManager.GetSmallestTc( article.VapCapacityData[refrigerant].EffectiveVapCapacityData ) );
			}

			return -999;
		}

		public static double GetMaxPc( this Article article, string refrigerant )
		{
			if( article.VapCapacityData != null && article.VapCapacityData.HasItems && article.IsCO2TArticle )
			{
				return ( CalculationManager.GetLargestTc( article.VapCapacityData[refrigerant].EffectiveVapCapacityData ) );
			}

			return 999;
		}

		public static double GetMinDtc2u( this Article @this )
		{
			return 0;
		}

		public static double GetMaxDtc2u( this Article @this )
		{
			return 50;
		}

		public static double GetMinFq( this Article article )
		{
			return ( article.EffectiveVapArticle.SpeedOfRotationMin );
		}

		public static double GetMaxFq( this Article article )
		{
			return ( article.EffectiveVapArticle.SpeedOfRotationMax );
		}

		/// <summary>
		/// Returns the same speed field as GetMinFq, and GetMaxRs likewise matches GetMaxFq.
		/// </summary>
		public static double GetMinRs( this Article article )
		{
			return ( article.EffectiveVapArticle.SpeedOfRotationMin );
		}

		public static double GetMaxRs( this Article article )
		{
			return ( article.EffectiveVapArticle.SpeedOfRotationMax );
		}

		public static double GetMinTga( this Article article )
		{
			return ( 0 );
		}

		public static double GetMaxTga( this Article article )
		{
			return ( 60 );
		}

		public static double GetMinDto2h( this Article article )
		{
			return ( 0 );
		}

		/// <summary>
		/// The upper dto2h limit is simply the dtV1h passed in.
		/// </summary>
		public static double GetMaxDto2h( this Article article, double dtV1h )
		{
			return dtV1h;
		}

		/// <summary>
		/// A dto2h of double.MinValue means none was given, so tv1 falls back to to. The result is
		/// capped at GetMaxTv1, which is 55, and otherwise rounded up to a whole number. For
		/// example, to -10 with dto2h 5.3 gives -4.7, which becomes -4.
		/// </summary>
		public static double GetMinTv1( this Article @this, double to, double dto2h )
		{
			double maxTv1 = GetMaxTv1( @this );
			double tv1 = to + dto2h;

			if( dto2h == double.MinValue )
			{
				tv1 = to;
			}

			return ( tv1 > maxTv1 ? maxTv1 : CalculationManager.RoundUp( tv1, 0 ) );
		}

		public static double GetMaxTv1( this Article @this )
		{
			return 55;
		}

		public static double GetMinDtv1( this Article @this )
		{
			return 0;
		}

		/// <summary>
		/// The limit is 55 − to, capped at 50 and floored at 0, with values in between rounded
		/// down. For example, to -10 gives 50, to 20.4 gives 34, and to 60 gives 0.
		/// </summary>
		public static double GetMaxDtv1( this Article @this, double to )
		{
			double minDtv1 = GetMinDtv1( @this );
			double maxDtv1 = ( 55 - to );
			
			return ( maxDtv1 > 50 ? 50 : ( maxDtv1 < minDtv1 ? 0 : CalculationManager.RoundDown( maxDtv1, 0 ) ) );
		}
        
        /// <summary>
        /// ShaL articles are limited to 45 and the other listed article kinds to 60. Any other
        /// article gets double.MaxValue, meaning no limit.
        /// </summary>
        public static double GetMaxTa( this Article article )
		{
        	
			if( article.IsShaLArticle )
			{
				return 45;
			}
			else if( article.IsShgLArticle || article.IsShgPBArticle
					   || article.IsSHGZArticle)
			{
				return 60;
			}
            
			return double.MaxValue;
		}
        
        public static double GetMinTv2TcDiff( this Article article )
        {
			return ( 20 );
		}
    }
}
