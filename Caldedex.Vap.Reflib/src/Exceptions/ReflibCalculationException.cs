using System;

namespace Caldedex.Vap.Reflib.Exceptions
{
    /// <summary>
    /// Is raised if a REFLIB calculation cannot be performed
    /// </summary>
    public class ReflibCalculationException : Exception
    {
        /// <summary>
        /// Reflib32 throws this with a message naming the function when a CO2-only function gets
        /// another refrigerant.
        /// </summary>
        public ReflibCalculationException(string message) : base(message)
        {
        }
    }
}
