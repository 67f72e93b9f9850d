/*
 * String list whose Contains treats the entries "Any" and "All" as wildcards.
 */
using System;
using System.Collections.Generic;

namespace Caldedex.Vap.Runtime.BLL.Collections
{
    /// <summary>
    /// Gibt an, welche Ashrae-Werte erlaubt sind
    /// </summary>
    public class VisibleAshraeCollection : List<string>
    {
        public VisibleAshraeCollection() :
            base()
        {

        }

        public VisibleAshraeCollection(IEnumerable<string> collection) :
            base(collection)
        {

        }

        public new bool Contains(string ashrea)
        {
            // Example: a list holding only "All" returns true for "abc". The wildcard check is
            // case-sensitive, and calls through a List<string> reference use the plain Contains.
            return  base.Contains("Any") || base.Contains("All") || base.Contains(ashrea);
        }
    }
}
