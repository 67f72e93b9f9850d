/*
 * Reports whether an array is non-null and holds at least one element.
 */
using System;

namespace Caldedex.Vap.Runtime.BLL.Extensions
{
    public static class ArrayExtension
    {
        public static Boolean HasValue(this Array value)
        {
            return (value != null && value.Length > 0);
        }
    }
}
