/*
 * List that ignores null and duplicate items on Add and duplicate items on AddRange, checking with
 * List.Contains, that is, with the item type's Equals.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace Caldedex.Vap.Runtime.BLL.Collections
{
    public class DistinctList<T> : List<T>
    {
        /// <summary>
        /// Hides rather than overrides List.Add, so calls through a List&lt;T&gt; or interface
        /// reference bypass these checks.
        /// </summary>
        public new void Add(T item)
        {
            if (item == null) return;
            if (!base.Contains(item))
            {
                base.Add(item);
            }
        }

        public new void AddRange(IEnumerable<T> items)
        {
            if (items == null) return;
            foreach (T item in items)
            {
                if (!base.Contains(item))
                {
                    base.Add(item); 
                }
            }
        }
    }
}
