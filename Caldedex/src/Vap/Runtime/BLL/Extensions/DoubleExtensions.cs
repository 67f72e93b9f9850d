/*
 * Sign helpers for double values.
 */
using System;

namespace Caldedex.Vap.Runtime.BLL.Extensions
{
    public static class DoubleExtensions
    {
        public static Boolean IsNegative(this Double @this, out Boolean result)
        {
            // Zero, negative zero and NaN all give false.
            result = @this < 0;
            return result;
        }

        public static Double Negate(this Double @this)
        {
            // Multiplying by -1 turns 0 into -0.
            return @this * (-1);
        }
    }
}
