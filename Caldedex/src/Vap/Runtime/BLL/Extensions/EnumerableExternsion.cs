/*
 * Negated forms of LINQ Any: no elements at all, or no element equal to a value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Caldedex.Vap.Runtime.BLL.Extensions
{
    public static class EnumerableExternsion
    {
        /// <summary>
        /// A null sequence throws from Any rather than counting as empty.
        /// </summary>
        public static Boolean None<T>(this IEnumerable<T> @this)
        {
            return !@this.Any();
        }

        public static Boolean None<T>(this IEnumerable<T> @this, T value)
        {
            return !@this.Any(t => t.Equals(value));
        }
    }
}
