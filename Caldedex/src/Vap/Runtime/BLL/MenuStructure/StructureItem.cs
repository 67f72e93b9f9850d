/*
 * Models one node of an XML menu tree. The constructor reads the node's attributes, looks up its
 * product groups through the map's DboManager, and eagerly builds the nested menuItems subtree,
 * filtered by environment. Query methods walk ChildItems depth-first to collect product groups by
 * article type or search group, distinct search-group names, or SearchGroupChild pairs for an
 * ashrea. ShowSuccessors and ShowCurrentTypeRevision take their value from the nearest ancestor
 * that sets it, using a ParentItem rebuilt from the XML parent. Sizes, Products and GroupSizes
 * query the DboManager per product group, and only GroupSizes caches its result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Caldedex.Vap.Runtime.BLL.Collections;
using Caldedex.Vap.Runtime.BLL.Extensions;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Caldedex.Vap.Runtime.DAL.Objects.ProductGroup;
using Zeta.EnterpriseLibrary.Common;
using Zeta.EnterpriseLibrary.Web;

namespace Caldedex.Vap.Runtime.BLL.MenuStructure
{
    [Serializable]
    public class StructureItem
    {
        /// <summary>
        /// The node is kept after construction because ParentItem later climbs the XML to rebuild
        /// the parent.
        /// </summary>
        private readonly XmlNode _node;
        private readonly StructureMap _map;
        private StructureItem _parent;

        public StructureItem(XmlNode node, StructureMap map)
        {
            _map = map;
            _node = node;
            construct(node);
        }

        private void construct(XmlNode node)
        {
            // A node without an objectid attribute, including non-element children of menuItems,
            // keeps every property at its default. Environment stays null, so such items pass the
            // environment filters. ChildItems and ProductGroups stay null.
            if (node?.Attributes?["objectid"] == null)
            {
                return;
            }
            else
            {
                ObjectId = node.Attributes["objectid"].Value;
            }

            // Each missing attribute leaves its property null; the ?. operator short-circuits the
            // whole chain.
            SuccessorsObjectId = node.Attributes["successors_object_id"]?.Value;
            PredecessorsObjectId = node.Attributes["predecessors_object_id"]?.Value;
            ArticleType = node.Attributes["articletype"]?.Value;
            SearchGroup = node.Attributes["searchgroup"]?.Value;
            // false is passed as the fallback for both flags when the attribute is absent.
            ShowProductGroupTitle = ConvertHelper.ToBoolean(node.Attributes["showProductGroupTitle"]?.Value, false);
            EnableSizes = ConvertHelper.ToBoolean(node.Attributes["enableSizes"]?.Value, false);
            // The flag stays null when the attribute is absent, so ShowSuccessors and
            // ShowCurrentTypeRevision move on to the parent for a value.
            _showSuccessors = node.Attributes["showSuccessors"]?.Value.ToNullable<bool>();
            _showCurrentTypeRevision = node.Attributes["showCurrentTypeRevision"]?.Value.ToNullable<bool>();
            QuickstartImage = node.Attributes["quickstartimage"]?.Value;
            QuickstartHoverImage = node.Attributes["quickstarthoverimage"]?.Value;
            // The list is semicolon-separated with empty entries removed, so "a;;b" gives
            // ["a","b"]. A missing attribute gives an empty array, which lets
            // GetChildsBySearchGroup call None on it without a null check.
            SearchGroupExcludedAshreas = node.Attributes["searchgroupexcludedashreas"]?.Value?.Split(new char[] {';'},
                                             StringSplitOptions.RemoveEmptyEntries) ??
                                         Array.Empty<string>();
            Environment = node.Attributes["environment"]?.Value;

            // The list is pipe-separated. Without the attribute, the property keeps its empty
            // default, which Sizes and GroupSizes treat as "no size filter".
            if (node.Attributes["visibleSizes"] != null)
            {
                VisibleSizes = node.Attributes["visibleSizes"].Value.Split(new string[] {"|"},
                    StringSplitOptions.RemoveEmptyEntries);
            }

            // Without the attribute, the collection stays empty, which GetChildsBySearchGroup
            // treats as visible for every ashrea.
            if (node.Attributes["visibleAshreas"] != null)
            {
                VisibleAshraes = new VisibleAshraeCollection(node.Attributes["visibleAshreas"].Value.Split(new string[] {"|"},
                    StringSplitOptions.RemoveEmptyEntries));
            }

            // Child elements are dispatched by name, and other names are ignored. When a name
            // repeats, the last element overwrites the earlier result.
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "title")
                {
                    if (childNode.Attributes != null)
                    {
                        _title = childNode.InnerText;
                        // A title element without a resmanid attribute leaves the resource id
                        // null.
                        _titleResManId = childNode.Attributes["resmanid"]?.Value;
                    }
                }
                else if (childNode.Name == "productgroups")
                {
                    var items = new List<ProductGroup>();
                    // The inner text of each child is taken as a product group object id. Ids the
                    // DboManager returns null for are skipped, so the array can be shorter than
                    // the XML list.
                    foreach (XmlNode groupNode2 in childNode.ChildNodes)
                    {
                        var productGroup = _map.AppHost.DboManager.GetProductGroupByObjectID(groupNode2.InnerText);
                        if (productGroup != null)
                        {
                            items.Add(productGroup);
                        }
                    }
                    ProductGroups = items.ToArray();
                }
                else if (childNode.Name == "menuItems")
                {
                    // Each child builds its own subtree in turn, so constructing one item builds
                    // everything beneath it. The environment test is a substring Contains, so
                    // "prod;test" matches the environment "test".
                    ChildItems = childNode.ChildNodes.Cast<XmlNode>()
                        .Select(item => new StructureItem(item, Map))
                        .Where(item => string.IsNullOrEmpty(item.Environment) || item.Environment.Contains(Map.Environment))
                        .ToArray();
                }
            }
        }

        public StructureMap Map { get { return _map; } }
        public string SuccessorsObjectId { get; set; }
        public string PredecessorsObjectId { get; set; }
        public string Environment { get; set; }

        /// <summary>
        /// This holds the raw per-node value. ShowSuccessors resolves the effective value.
        /// </summary>
        public bool? _showSuccessors;

        /// <summary>
        /// Each step enqueues at most one parent, so the queue simply walks the item, then its
        /// parent, and so on upward. The first explicit value wins. Example: the item is unset and
        /// its parent says true, so the result is true. If no node in the chain sets a value, the
        /// result is false.
        /// </summary>
        public bool ShowSuccessors
        {
            get
            {
                var queue = new Queue<StructureItem>();
                queue.Enqueue(this);
                while (queue.Count > 0)
                {
                    var item = queue.Dequeue();
                    if (item.ParentItem != null)
                    {
                        queue.Enqueue(item.ParentItem);
                    }
                    if (item._showSuccessors.HasValue)
                    {
                        return item._showSuccessors.Value;
                    }
                }
                return false;
            }
        }

        private bool? _showCurrentTypeRevision;

        /// <summary>
        /// Uses the same upward lookup as ShowSuccessors: the nearest explicit value wins, and
        /// false is returned when none is set.
        /// </summary>
        public bool ShowCurrentTypeRevision
        {
            get
            {
                var queue = new Queue<StructureItem>();
                queue.Enqueue(this);
                while (queue.Count > 0)
                {
                    var item = queue.Dequeue();
                    if (item.ParentItem != null)
                    {
                        queue.Enqueue(item.ParentItem);
                    }
                    if (item._showCurrentTypeRevision.HasValue)
                    {
                        return item._showCurrentTypeRevision.Value;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Compares case-insensitively by lowercasing both sides.
        /// </summary>
        public bool IsType(string selectedArticleType)
        {
            return ArticleType.ToLower() == selectedArticleType.ToLower();
        }

        /// <summary>
        /// Recursive Suche über alle Childs nach dem gesuchten ArticleType
        /// </summary>
        public bool HasChildOfType(string articleType)
        {
            // Searches depth-first and stops at the first descendant whose ArticleType matches
            // case-insensitively. A child with a null ArticleType never matches, but its own
            // children are still searched.
            if (HasChildItems)
            {
                foreach (var childItem in ChildItems)
                {
                    if (childItem.ArticleType?.ToLower() == articleType.ToLower())
                    {
                        return true;
                    }
                    else if (childItem.HasChildOfType(articleType))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Return die ProductGroups für den gesuchten ArticleType
        /// </summary>
        public ProductGroup[] GetChildsByType(string articleType, string group)
        {
            // Collects depth-first: a matching child's groups come before those of its
            // descendants, and descendants are searched even below a match. Duplicate groups are
            // not removed. A child must match the article type and the search group
            // case-insensitively and have product groups.
            var ret = new List<ProductGroup>();
            if (HasChildItems)
            {
                foreach (var childItem in ChildItems)
                {
                    // A matching child without a searchgroup attribute is skipped.
                    if (childItem.ArticleType?.ToLower() == articleType.ToLower() && childItem.HasProductGroups && childItem.SearchGroup?.ToLower() == group.ToLower())
                    {
                        ret.AddRange(childItem.ProductGroups);
                    }
                    ret.AddRange(childItem.GetChildsByType(articleType, group));
                }
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Return die ProductGroups für den gesuchten ArticleType
        /// </summary>
        public ProductGroup[] GetChildsByType(string articleType)
        {
            // Works like the two-argument overload but without the search-group condition.
            var ret = new List<ProductGroup>();
            if (HasChildItems)
            {
                foreach (var childItem in ChildItems)
                {
                    if (childItem.ArticleType?.ToLower() == articleType.ToLower() && childItem.HasProductGroups)
                    {
                        ret.AddRange(childItem.ProductGroups);
                    }
                    ret.AddRange(childItem.GetChildsByType(articleType));
                }
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Return Listen von MenuStructure und ProductGroup für die gesuchte Search Group
        /// </summary>
        public ICollection<SearchGroupChild> GetChildsBySearchGroup(string group, string ashrea)
        {
            // Scans every descendant in pre-order. A descendant qualifies when it has product
            // groups, its search group matches case-insensitively, and it passes the
            // excluded-ashrea check. Its visible ashreas must also be empty or contain the ashrea.
            // Each of its groups that HasAshrea(ashrea) then becomes one SearchGroupChild pairing
            // the item and the group.
            var ret = new List<SearchGroupChild>();
            if (HasChildItems)
            {
                foreach (var childItem in this.ChildItemsRecursive)
                {
                    if (childItem.HasProductGroups &&
                        childItem.SearchGroup?.ToLower() == group.ToLower() &&
                        childItem.SearchGroupExcludedAshreas.None(ashrea))
                    {
                        if (childItem.VisibleAshraes.None() || childItem.VisibleAshraes.Contains(ashrea))
                        {
                            ret.AddRange(
                                childItem.ProductGroups.Where(productGroup => productGroup.HasAshrea(ashrea))
                                    .Select(item => new SearchGroupChild(childItem, item)));
                        }
                    }
                }
            }
            return ret.ToList();
        }

        /// <summary>
        /// Works on the item passed in, not on this. Non-empty names are gathered depth-first in
        /// first-seen order. Names returned by the recursive calls are appended unchecked, and the
        /// final Distinct removes those repeats. Distinct compares by case, so "A" and "a" both
        /// stay.
        /// </summary>
        public string[] GetChildItemsSearchGroups(StructureItem menuStructureItem)
        {

            var ret = new List<string>();
            if (menuStructureItem.HasChildItems)
            {
                foreach (var childItem in menuStructureItem.ChildItems)
                {
                    if (!string.IsNullOrEmpty(childItem.SearchGroup) && !ret.Contains(childItem.SearchGroup))
                    {
                        ret.Add(childItem.SearchGroup);
                    }
                    if (childItem.HasChildItems)
                    {
                        ret.AddRange(GetChildItemsSearchGroups(childItem));
                    }
                }
            }
            return ret.Distinct().ToArray();
        }

        public string ArticleType { get; private set; }
        public StructureItem[] ChildItems { get; private set; }
        public bool EnableSizes { get; private set; }
        public string ObjectId { get; private set; }
        public ProductGroup[] ProductGroups { get; private set; }
        public string QuickstartImage { get; private set; }
        public string QuickstartHoverImage { get; private set; }
        public string SearchGroup { get; private set; }
        public bool ShowProductGroupTitle { get; private set; }
        public bool EnableBreadCrumbSize { get; set; }

        /// <summary>
        /// Eine Liste von Ashraen für die diese Search Group in der Navigation ausgeschlossen wird
        /// </summary>
        public string[] SearchGroupExcludedAshreas { get; set; }

        /// <summary>
        /// An empty array means every size is shown.
        /// </summary>
        public string[] VisibleSizes { get; private set; } = Array.Empty<string>();

        public VisibleAshraeCollection VisibleAshraes { get; private set; } = new VisibleAshraeCollection();

        public string Title
        {
            get
            {
                // The title text from the XML is the fallback when the resource lookup by the
                // title's resmanid returns null.
                var title = _map.AppHost.ResMan.GetString(_titleResManId, false, out _, null) ?? _title;
                return title;
            }
        }

        /// <summary>
        /// The resource id of the title (resmanid of the title element); null when there is none.
        /// </summary>
        public string TitleResManId
        {
            get { return _titleResManId; }
        }

        public string Url
        {
            get
            {
                // Builds the ProductGroup page URL with this item's ObjectId as the ItemObjectID
                // query value.
                var queryString = new QueryString("~/Pages/ProductGroup.aspx")
                {
                    ["ItemObjectID"] = ObjectId
                };
                return queryString.AllUrl;
            }
        }

        public StructureItem ParentItem
        {
            get
            {
                // Items nest as menuItem > menuItems > menuItem, so the XML grandparent must be a
                // menuItem element; otherwise the result is null. The parent is built once and
                // cached. Building it reconstructs the parent's whole subtree, including a
                // separate instance for this item.
                if (_node != null && _node.ParentNode != null && _node.ParentNode.ParentNode != null && _node.ParentNode.ParentNode.Name == "menuItem" && _parent == null)
                {
                    _parent = new StructureItem(_node.ParentNode.ParentNode, Map);
                }
                return _parent;
            }
        }

        public StructureItem SuccessorItem
        {
            get
            {
                // The successor is resolved by object id through the map, not through the tree.
                return Map.GetMenuStructureItem(SuccessorsObjectId);
            }
        }

        public StructureItem PredecessorsItem
        {
            get
            {
                return Map.GetMenuStructureItem(PredecessorsObjectId);
            }
        }

        /// <summary>
        /// Nothing is cached, so every read queries the DboManager once per product group. HasSizes
        /// reads this property up to twice.
        /// </summary>
        public ArticleSize[] Sizes
        {
            get
            {
                var ret = new List<ArticleSize>();
                if (HasProductGroups)
                {
                    foreach (var productGroup in ProductGroups)
                    {
                        var sizes = _map.AppHost.DboManager.GetArticleSizesByProductGroupID(productGroup.ID);
                        if (sizes != null)
                        {
                            // An empty VisibleSizes keeps every size. Otherwise only sizes whose
                            // Size value is listed remain.
                            ret.AddRange(!VisibleSizes.Any() ? sizes : sizes.Where(articleSize => VisibleSizes.Contains(articleSize.Size)));
                        }
                    }
                }
                return ret.ToArray();
            }
        }

        public Article[] Products
        {
            get
            {
                var products = new List<Article>();
                // An item without product groups gives an empty list.
                foreach (var productGroup in ProductGroups ?? Array.Empty<ProductGroup>())
                {
                    var temp = _map.AppHost.DboManager.GetArticlesByProductGroupID(productGroup.ID);
                    if (temp != null)
                    {
                        products.AddRange(temp);
                    }
                }
                // Articles from all groups are merged, then sorted by StrokeVolume and then by
                // StrokeVolumeCCM.
                return products.OrderBy(l => l.StrokeVolume).ThenBy(l => l.StrokeVolumeCCM).ToArray();
            }
        }

        /// <summary>
        /// Only direct children are included, not deeper descendants.
        /// </summary>
        public ProductGroup[] ChildItemsProductGroups
        {
            get
            {
                var ret = new List<ProductGroup>();
                if (HasChildItems)
                {
                    foreach (var childItem in ChildItems)
                    {
                        if (childItem.ProductGroups != null)
                        {
                            ret.AddRange(childItem.ProductGroups);
                        }

                    }
                }
                return ret.ToArray();
            }
        }

        public string[] ChildItemsSearchGroups
        {
            get
            {
                return GetChildItemsSearchGroups(this);
            }
        }

        public bool HasParentItem
        {
            get
            {
                return ParentItem != null;
            }
        }

        public bool HasChildItems
        {
            get
            {
                return ChildItems != null && ChildItems.Length > 0;
            }
        }

        public bool HasProductGroups
        {
            get
            {
                return ProductGroups != null && ProductGroups.Length > 0;
            }
        }

        public bool HasSizes
        {
            get
            {
                return Sizes != null && Sizes.Length > 0;
            }
        }

        public bool IsQuickstartItem
        {
            get
            {
                return !string.IsNullOrWhiteSpace(QuickstartImage);
            }
        }

        public StructureItem[] ChildItemsRecursive
        {
            get
            {
                return getChildItemsRecursive(this);
            }
        }

        /// <summary>
        /// Returns descendants in pre-order, each child followed by its own subtree. Example: A has
        /// children B (with child C) and D, so the result is [B, C, D].
        /// </summary>
        private StructureItem[] getChildItemsRecursive(StructureItem menuStructureItem)
        {
            var ret = new List<StructureItem>();
            if (menuStructureItem.HasChildItems)
            {
                foreach (var childItem in menuStructureItem.ChildItems)
                {
                    ret.Add(childItem);
                    ret.AddRange(getChildItemsRecursive(childItem));
                }
            }
            return ret.ToArray();
        }

        /// <summary>
        /// An immutable row for GroupSizes: one product group, its shown sizes, and whether to show
        /// the group title.
        /// </summary>
        public class ProductGroupSizesPair
        {
            public ProductGroupSizesPair(ProductGroup group, ArticleSize[] sizes, bool showGroupTitle)
            {
                this.Group = group;
                this.Sizes = sizes;
                this.ShowGroupTitle = showGroupTitle;
            }
            public ProductGroup Group { get; }
            public ArticleSize[] Sizes { get; }
            public bool ShowGroupTitle { get; }
        }


        private string _title;
        private string _titleResManId;

        private ProductGroupSizesPair[] _groupSizes;
        public ProductGroupSizesPair[] GroupSizes
        {
            get
            {
                // The result is built on first read and cached, including an empty result for
                // items without groups.
                if (_groupSizes == null)
                {
                    var ret = new List<ProductGroupSizesPair>();
                    if (HasProductGroups)
                    {
                        foreach (var productGroup in this.ProductGroups)
                        {
                            var sizes = _map.AppHost.DboManager.GetArticleSizesByProductGroupID(productGroup.ID);
                            if (sizes != null)
                            {
                                // The same VisibleSizes filter as Sizes is applied, but per group,
                                // keeping one entry for each group whose size query returned
                                // non-null.
                                ret.Add(
                                    VisibleSizes.Any()
                                        ? new ProductGroupSizesPair(productGroup,
                                            sizes.Where(articleSize => VisibleSizes.Contains(articleSize.Size)).ToArray(),
                                            this.ShowProductGroupTitle)
                                        : new ProductGroupSizesPair(productGroup,
                                            sizes, this.ShowProductGroupTitle));
                            }
                        }
                        // When the item has groups but every size query returned null, the first
                        // group is added with no sizes, so callers still get one entry.
                        if (!ret.Any())
                        {
                            ret.Add(new ProductGroupSizesPair(ProductGroups.First(), new ArticleSize[0],
                                this.ShowProductGroupTitle));
                        }
                    }
                    _groupSizes = ret.ToArray();
                }

                return _groupSizes;
            }
        }
    }
}
