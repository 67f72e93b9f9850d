/*
 * Pairs a menu StructureItem with one of its product groups and exposes the group's display name
 * and a key that joins both object ids.
 */
using Caldedex.Vap.Runtime.DAL.Objects.ProductGroup;

namespace Caldedex.Vap.Runtime.BLL.MenuStructure
{
    public class SearchGroupChild
    {
        public SearchGroupChild(StructureItem structureItem, ProductGroup productGroup)
        {
            this.StructureItem = structureItem;
            this.ProductGroup = productGroup;
        }

        public StructureItem StructureItem { get; set; }

        public ProductGroup ProductGroup { get; set; }

        public string DisplayName => ProductGroup.DisplayName;

        /// <summary>
        /// Example: item "M1" and group "G7" give "M1|G7".
        /// </summary>
        public string ObjectIdsCombined => this.StructureItem.ObjectId + "|" + ProductGroup.ObjectID;
    }
}
