using System.Collections.Generic;
using System.Linq;

namespace Caldedex.Vap.Runtime.BLL.Extensions
{
    public static class IEnumerableExtensions
    {
        /// <summary>
        /// Determines whether a sequence is <c>null</c> or contains no element.
        /// </summary>
        /// <typeparam name="T">The type of the elements of <paramref name="source"/>.</typeparam>
        /// <param name="source">The sequence to check for emptyness.</param>
        /// <returns>
        /// <c>true</c> if the source sequence is <c>null</c> or empty; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsEmpty<T>(this IEnumerable<T> source)
        {
            // Unlike None(), a null sequence counts as empty here instead of throwing.
            if (source == null)
            {
                return true;
            }

            return !source.Any();
        }
    }
}
