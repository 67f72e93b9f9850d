/*
 * Reads a menu structure from an XML resource and answers lookups within one named structure, the
 * element /structures/<name>. Lookups by object ID find a node anywhere below that element with a
 * depth-first search and wrap it in a MenuStructureItem. The article, size and refrigerant queries
 * then ask the host's DboManager once for each product group of that item and concatenate the
 * results. Root items are the direct children of the structure element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Caldedex.Runtime.DataLayer.Article;
using Caldedex.Vap.Runtime.Base.AppHost;
using Caldedex.Vap.Runtime.DataLayer.Article;
using Caldedex.Runtime.DataLayer.ProductGroup;
using Caldedex.Vap.Runtime.DataLayer.Vap;
using Caldedex.Vap.Resources;

namespace Caldedex.Vap.Runtime.Data
{
    public class StructureMap
    {
        private readonly XmlDocument _map;
        private readonly string _structure;

        /// <summary>
        /// The name is lowercased before it goes into the XPath, so "Standard" selects
        /// /structures/standard; XPath is case-sensitive, so element names in the resource must be
        /// lowercase. The resource is loaded anew for every instance.
        /// </summary>
        public StructureMap(string structure)
        {
            _structure = structure.ToLower();
            _map = new XmlDocument();
            _map.Load(Manager.GetResourceStream("Menu.StructureMap.xml"));
        }

        /// <summary>
        /// Pre-order search: a node is tested before its children and the first match wins. The
        /// objectid comparison is an exact, case-sensitive string match. Returns null when parent
        /// is null, which also covers a missing structure element.
        /// </summary>
        private XmlNode GetStructureNodeRecursive(string objectID, XmlNode parent)
        {
            if (parent == null) return null;
            if (parent.Attributes != null && parent.Attributes["objectid"] != null && parent.Attributes["objectid"].Value == objectID)
            {
                return parent;
            }

            foreach (XmlNode child in parent.ChildNodes)
            {
                var result = GetStructureNodeRecursive(objectID, child);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }

        public MenuStructureItem[] GetRootMenuStruktureItemsByArticleType(string selectedArticleType)
        {
            var result = new List<MenuStructureItem>();
            var arrRootMenuStructureItems = RootMenuStructureItems;
            foreach (var rootMenuStructureItem in arrRootMenuStructureItems)
            {
                if (rootMenuStructureItem.IsType(selectedArticleType) || rootMenuStructureItem.HasChildOfType(selectedArticleType))
                {
                    result.Add(rootMenuStructureItem);
                }
            }
            return result.ToArray();
        }

        public MenuStructureItem[] RootMenuStructureItems
        {
            get
            {
                var result = new List<MenuStructureItem>();
                var root = _map.SelectSingleNode("/structures/" + _structure);
                if (root != null)
                {
                    // ChildNodes yields every child node, so comment nodes also become items; each
                    // call builds new item objects.
                    result.AddRange(from XmlNode childNode in root.ChildNodes select new MenuStructureItem(childNode));
                }
                return result.ToArray();
            }
        }

        public MenuStructureItem[] QuickstartMenuStructureItems
        {
            get
            {
                return RootMenuStructureItems.Where(item => item.IsQuickstartItem).ToArray();
            }
        }

        public Article[] GetArticlesByObjectId(string objectId)
        {
            var result = new List<Article>();
            var child = GetStructureNodeRecursive(objectId, _map.SelectSingleNode("/structures/" + _structure));
            // An unknown object ID yields an empty array, not null.
            if (child == null) return result.ToArray();
            var item = new MenuStructureItem(child);
            if (item.HasProductGroups)
            {
                foreach (var productGroup in item.ProductGroups)
                {
                    var articles = Host.Current.DboManager.GetArticlesByProductGroupID(productGroup.ID);
                    if (articles != null)
                    {
                        // An empty VisibleSizes list means no filter; otherwise only articles
                        // whose Size is listed are kept. Results from several product groups are
                        // concatenated without removing duplicates.
                        result.AddRange(
                            !item.VisibleSizes.Any()
                                ? (IEnumerable<Article>)articles
                                : articles.Where(articleSize => item.VisibleSizes.Contains(articleSize.Size))
                        );
                    }
                }
            }
            return result.ToArray();
        }

        public ArticleSize[] GetArticleSizesByObjectId(string objectID)
        {
            var result = new List<ArticleSize>();
            var child = GetStructureNodeRecursive(objectID, _map.SelectSingleNode("/structures/" + _structure));
            if (child == null) return result.ToArray();
            var item = new MenuStructureItem(child);
            if (item.HasProductGroups)
            {
                foreach (var productGroup in item.ProductGroups)
                {
                    // Unlike GetArticlesByObjectId, these sizes are not filtered by VisibleSizes.
                    result.AddRange(Host.Current.DboManager.GetArticleSizesByProductGroupID(productGroup.ID));
                }
            }
            return result.ToArray();
        }

        public VapRefrigerant[] GetVapRefrigerantsByObjectID(string objectID)
        {
            var result = new List<VapRefrigerant>();
            var child = GetStructureNodeRecursive(objectID, _map.SelectSingleNode("/structures/" + _structure));
            if (child == null)
                return result.ToArray();

            var item = new MenuStructureItem(child);
            if (item.HasProductGroups)
            {
                foreach (var productGroup in item.ProductGroups)
                {
                    result.AddRange(Host.Current.DboManager.GetDistinctVapRefrigerantsByProductGroupID(productGroup.ID));
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// When no node matches, the null lookup result is passed straight to MenuStructureItem.
        /// </summary>
        public MenuStructureItem GetMenuStructureItem(string objectID)
        {
            var node = GetStructureNodeRecursive(objectID, _map.SelectSingleNode("/structures/" + _structure));
            return new MenuStructureItem(node);
        }
    }
}
