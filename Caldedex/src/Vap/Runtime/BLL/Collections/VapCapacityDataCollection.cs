/*
 * List of capacity data that accepts a null array as empty and is looked up by refrigerant string.
 */
using System.Collections.Generic;
using System.Linq;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;

namespace Caldedex.Vap.Runtime.BLL.Collections
{
    public class VapCapacityDataCollection: List<VapCapacityData>
    {
        public VapCapacityDataCollection(VapCapacityData[] values)
        {
            if (values == null)
                return;

            AddRange(values);
        }

        /// <summary>
        /// Returns the EffectiveVapCapacityData of the first entry whose Ashrae matches exactly, or
        /// null when no entry matches.
        /// </summary>
        public VapCapacityData this[string ashrea] => this.FirstOrDefault(capacityData => capacityData.VapRefrigerant.Ashrae == ashrea)?.EffectiveVapCapacityData;

        public bool HasItems => Count > 0;
    }
}
