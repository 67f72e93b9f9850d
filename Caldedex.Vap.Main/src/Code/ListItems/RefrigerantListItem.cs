/*
 * Wraps VapRefrigerant objects as list items that expose the ASHRAE designation and the display
 * name. It also builds arrays of these items, optionally limited to the refrigerants listed in the
 * current host's VisibleRefrigerants setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;
using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;

namespace Caldedex.Vap.Main.Code.ListItems
{
    public class RefrigerantListItem : ListItemBase<RefrigerantListItem, VapRefrigerant>
    {
        public string Ashrae
        {
            get
            {
                return this.Item.Ashrae;
            }
        }

        public string Name
        {
            get
            {
                return this.Item.DisplayName;
            }
        }

        /// <summary>
        /// Returns an Array of RefrigerantListItems
        /// </summary>
        public static RefrigerantListItem[] GetItemsFromArray(VapRefrigerant[] items, Boolean filterByVisibleRefrigerants)
        {
            // Filtering applies only when the caller asks for it and the setting has at least one
            // entry. A null or empty setting falls back to the unfiltered base conversion, so an
            // empty setting never hides every refrigerant.
            if (AppHost.Host.Current.Settings.VisibleRefrigerants != null && AppHost.Host.Current.Settings.VisibleRefrigerants.Any() && filterByVisibleRefrigerants)
            {
                //Filter refrigerants
                var list = new List<RefrigerantListItem>();
                // In the filtered branch, a null or empty input yields an empty array rather than
                // null.
                if (items != null && items.Length > 0)
                {
                    foreach (var item in items)
                    {
                        // Items are matched on their Ashrae value, and the original input order is
                        // kept.
                        if (AppHost.Host.Current.Settings.VisibleRefrigerants.Contains(item.Ashrae))
                        {
                            list.Add(new RefrigerantListItem() { Item = item });
                        }
                    }
                }

                return list.ToArray();
            }
            else
            {
                return ListItemBase<RefrigerantListItem, VapRefrigerant>.GetItemsFromArray(items, null);
            }
        }

        /// <summary>
        /// Overrides ToString()
        /// </summary>
        public override string ToString()
        {
            // Returning the display name lets controls that fall back to ToString show the
            // refrigerant's name.
            return this.Name;
        }
    }
}
