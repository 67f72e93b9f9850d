/*
 * List of stroke volumes whose Add skips a volume already present by Equals; AddRange and Insert
 * are not filtered.
 */
using System.Collections.Generic;
using Caldedex.Vap.Runtime.DAL.Objects;

namespace Caldedex.Vap.Runtime.BLL.Collections
{
    public class StrokeVolumeCollection : List<StrokeVolume>
    {
        public new void Add(StrokeVolume volume)
        {
            if (!Contains(volume))
            {
                base.Add(volume);
            }
        }
    }
}
