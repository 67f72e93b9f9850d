/*
 * Navigates a menu structure loaded from an embedded XML resource and resolves its nodes to data
 * through the host's DboManager. Nodes are found by their objectid attribute with a depth-first
 * search under /structures/<structure> and are wrapped in StructureItem objects. Their product
 * groups are then used to fetch articles, sizes and refrigerants. Reverse lookups from a product
 * group to an object id walk the StructureItem tree breadth-first from the root items.
 */
using Caldedex.Vap.Resources;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Caldedex.Vap.Runtime.BLL.MenuStructure
{
	public class StructureMap
	{
		private readonly IVapHost _appHost;

		private readonly XmlDocument _map;

		private readonly string _structure;

		/// <summary>
		/// Built on the first access to RootStructureItem and kept; while the structure node is
		/// missing it stays null, so the XPath lookup repeats on every access.
		/// </summary>
		private RootStructureItem _rootStructureItem;

		public IVapHost AppHost => _appHost;

		public string Environment { get; }

		public RootStructureItem RootStructureItem
		{
			get
			{
				if (_rootStructureItem == null)
				{
					XmlNode xmlNode = _map.SelectSingleNode("/structures/" + _structure);
					if (xmlNode != null)
					{
						_rootStructureItem = new RootStructureItem(xmlNode, this);
					}
				}
				return _rootStructureItem;
			}
		}

		/// <summary>
		/// Dereferences RootStructureItem without a null check, so unlike RootMenuStructureItems it
		/// needs the structure node to exist.
		/// </summary>
		public StructureItem[] QuickStartMenuStructureItems
		{
			get
			{
				return (from item in RootStructureItem.RootMenuStructureItems
					where item.IsQuickstartItem
					select item).ToArray();
			}
		}

		/// <summary>
		/// The top-level items; empty when the structure node is missing.
		/// </summary>
		public StructureItem[] RootMenuStructureItems
		{
			get { return RootStructureItem?.RootMenuStructureItems ?? new StructureItem[0]; }
		}

		/// <summary>
		/// The top-level items in their order that are of the type themselves or have a child
		/// of it.
		/// </summary>
		public StructureItem[] GetRootMenuStruktureItemsByArticleType(string selectedArticleType)
		{
			return RootMenuStructureItems.Where(item => item.IsType(selectedArticleType) || item.HasChildOfType(selectedArticleType)).ToArray();
		}

		/// <summary>
		/// The structure name is lower-cased because it becomes an element name in case-sensitive
		/// XPath queries; the XML is loaded once here and reused by all lookups.
		/// </summary>
		public StructureMap(IVapHost appHost, string structure, string environment)
		{
			_appHost = appHost;
			Environment = environment;
			_structure = structure.ToLower();
			_map = new XmlDocument();
			_map.Load(Manager.GetResourceStream("Menu.StructureMap.xml"));
		}

		/// <summary>
		/// Returns an empty array when no node has the object id or the node has no product groups.
		/// Articles are collected per product group in group order, and null results from
		/// DboManager are skipped. When the item lists visible sizes, only articles whose Size is
		/// in that list are kept.
		/// </summary>
		public DAL.Objects.Article.Article[] GetArticlesByObjectId(string objectId)
		{
			List<DAL.Objects.Article.Article> list = new List<DAL.Objects.Article.Article>();
			XmlNode structureNodeRecursive = GetStructureNodeRecursive(objectId, _map.SelectSingleNode("/structures/" + _structure));
			if (structureNodeRecursive != null)
			{
				StructureItem structureItem = new StructureItem(structureNodeRecursive, this);
				if (structureItem.HasProductGroups)
				{
					DAL.Objects.ProductGroup.ProductGroup[] productGroups = structureItem.ProductGroups;
					foreach (DAL.Objects.ProductGroup.ProductGroup productGroup in productGroups)
					{
						DAL.Objects.Article.Article[] articlesByProductGroupID = _appHost.DboManager.GetArticlesByProductGroupID(productGroup.ID);
						if (articlesByProductGroupID != null)
						{
							IEnumerable<DAL.Objects.Article.Article> collection = (structureItem.VisibleSizes.Any() ? (from articleSize in articlesByProductGroupID
								where structureItem.VisibleSizes.Contains(articleSize.Size)
								select articleSize) : ((IEnumerable<DAL.Objects.Article.Article>)articlesByProductGroupID));
							list.AddRange(collection);
						}
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Calls GetArticlesByObjectId for each entry of ChildItemsRecursive and makes no separate
		/// call for the node itself; each of those calls searches the XML again from the structure
		/// root.
		/// </summary>
		public DAL.Objects.Article.Article[] GetArticlesByObjectIdDeep(string objectId)
		{
			List<DAL.Objects.Article.Article> list = new List<DAL.Objects.Article.Article>();
			XmlNode structureNodeRecursive = GetStructureNodeRecursive(objectId, _map.SelectSingleNode("/structures/" + _structure));
			if (structureNodeRecursive != null)
			{
				StructureItem structureItem = new StructureItem(structureNodeRecursive, this);
				if (structureItem.HasChildItems)
				{
					StructureItem[] childItemsRecursive = structureItem.ChildItemsRecursive;
					foreach (StructureItem structureItem2 in childItemsRecursive)
					{
						list.AddRange(GetArticlesByObjectId(structureItem2.ObjectId));
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Same search as GetObjectIdByProductGroupID using the article's ProductGroupID; a match
		/// on any root item wins over matches on deeper items.
		/// </summary>
		public string GetObjectIdByArticle(DAL.Objects.Article.Article article)
		{
			int productGroupLookup = article.ProductGroupID;
			Queue<StructureItem> queue = new Queue<StructureItem>();
			StructureItem[] rootMenuStructureItems = RootStructureItem.RootMenuStructureItems;
			foreach (StructureItem obj in rootMenuStructureItems)
			{
				queue.Enqueue(obj);
			}
			while (queue.Count > 0)
			{
				StructureItem structureItem = queue.Dequeue();
				if (structureItem.HasChildItems)
				{
					StructureItem[] childItems = structureItem.ChildItems;
					foreach (StructureItem item in childItems)
					{
						queue.Enqueue(item);
					}
				}
				if (structureItem.HasProductGroups && structureItem.ProductGroups.Any((DAL.Objects.ProductGroup.ProductGroup pg) => pg.ID == productGroupLookup))
				{
					return structureItem.ObjectId;
				}
			}
			return null;
		}

		/// <summary>
		/// Concatenates the sizes of all the node's product groups in group order, with no
		/// visible-size filter.
		/// </summary>
		public DAL.Objects.Article.ArticleSize[] GetArticleSizesByObjectId(string objectID)
		{
			List<DAL.Objects.Article.ArticleSize> list = new List<DAL.Objects.Article.ArticleSize>();
			XmlNode structureNodeRecursive = GetStructureNodeRecursive(objectID, _map.SelectSingleNode("/structures/" + _structure));
			if (structureNodeRecursive != null)
			{
				StructureItem structureItem = new StructureItem(structureNodeRecursive, this);
				if (structureItem.HasProductGroups)
				{
					DAL.Objects.ProductGroup.ProductGroup[] productGroups = structureItem.ProductGroups;
					foreach (DAL.Objects.ProductGroup.ProductGroup productGroup in productGroups)
					{
						list.AddRange(_appHost.DboManager.GetArticleSizesByProductGroupID(productGroup.ID));
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// The lists from different product groups are appended as returned, with no merging here;
		/// null results are skipped.
		/// </summary>
		public DAL.Objects.Vap.VapRefrigerant[] GetVapRefrigerantsByObjectID(string objectID)
		{
			List<DAL.Objects.Vap.VapRefrigerant> list = new List<DAL.Objects.Vap.VapRefrigerant>();
			XmlNode structureNodeRecursive = GetStructureNodeRecursive(objectID, _map.SelectSingleNode("/structures/" + _structure));
			if (structureNodeRecursive != null)
			{
				StructureItem structureItem = new StructureItem(structureNodeRecursive, this);
				if (structureItem.HasProductGroups)
				{
					DAL.Objects.ProductGroup.ProductGroup[] productGroups = structureItem.ProductGroups;
					foreach (DAL.Objects.ProductGroup.ProductGroup productGroup in productGroups)
					{
						DAL.Objects.Vap.VapRefrigerant[] distinctVapRefrigerantsByProductGroupID = _appHost.DboManager.GetDistinctVapRefrigerantsByProductGroupID(productGroup.ID);
						if (distinctVapRefrigerantsByProductGroupID != null)
						{
							list.AddRange(distinctVapRefrigerantsByProductGroupID);
						}
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Gathers the node's own refrigerants and those of each entry of ChildItemsRecursive into
		/// a DistinctList, each set filtered by its own item through getPreFilteredRefrigerants.
		/// Every GetVapRefrigerantsByObjectID call searches the XML again by object id.
		/// </summary>
		public DAL.Objects.Vap.VapRefrigerant[] GetVapRefrigerantsByObjectIdDeep(string objectId)
		{
			BLL.Collections.DistinctList<DAL.Objects.Vap.VapRefrigerant> distinctList = new BLL.Collections.DistinctList<DAL.Objects.Vap.VapRefrigerant>();
			XmlNode structureNodeRecursive = GetStructureNodeRecursive(objectId, _map.SelectSingleNode("/structures/" + _structure));
			if (structureNodeRecursive != null)
			{
				StructureItem structureItem = new StructureItem(structureNodeRecursive, this);
				distinctList.AddRange(getPreFilteredRefrigerants(structureItem, GetVapRefrigerantsByObjectID(structureItem.ObjectId)));
				if (structureItem.HasChildItems)
				{
					StructureItem[] childItemsRecursive = structureItem.ChildItemsRecursive;
					foreach (StructureItem structureItem2 in childItemsRecursive)
					{
						distinctList.AddRange(getPreFilteredRefrigerants(structureItem2, GetVapRefrigerantsByObjectID(structureItem2.ObjectId)));
					}
				}
			}
			return distinctList.ToArray();
		}

		/// <summary>
		/// Filters by the item's own VisibleAshraes if it has any, otherwise by the app-wide
		/// VisibleRefrigerants setting if that is non-null and non-empty, otherwise not at all. For
		/// example, an item without visible Ashraes under a setting with two codes keeps only
		/// refrigerants whose Ashrae is one of those two. ToList evaluates the filter right away.
		/// </summary>
		private IEnumerable<DAL.Objects.Vap.VapRefrigerant> getPreFilteredRefrigerants(StructureItem structureItem, IEnumerable<DAL.Objects.Vap.VapRefrigerant> refrigerants)
		{
			if (structureItem.VisibleAshraes.Any())
			{
				return refrigerants.Where((DAL.Objects.Vap.VapRefrigerant r) => structureItem.VisibleAshraes.Contains(r.Ashrae)).ToList();
			}
			if (AppHost.Settings.VisibleRefrigerants != null && AppHost.Settings.VisibleRefrigerants.Any())
			{
				return refrigerants.Where((DAL.Objects.Vap.VapRefrigerant item) => AppHost.Settings.VisibleRefrigerants.Contains(item.Ashrae)).ToList();
			}
			return refrigerants;
		}

		/// <summary>
		/// Pre-order depth-first search that returns the first node whose objectid attribute equals
		/// objectID by ordinal comparison. Nodes without attributes, such as text nodes, compare as
		/// null, so a null objectID matches the first visited node lacking the attribute. parent
		/// must not be null, so a missing structure node throws here.
		/// </summary>
		private XmlNode GetStructureNodeRecursive(string objectID, XmlNode parent)
		{
			if (parent.Attributes?["objectid"]?.Value == objectID)
			{
				return parent;
			}
			foreach (XmlNode childNode in parent.ChildNodes)
			{
				XmlNode structureNodeRecursive = GetStructureNodeRecursive(objectID, childNode);
				if (structureNodeRecursive != null)
				{
					return structureNodeRecursive;
				}
			}
			return null;
		}

		/// <summary>
		/// Null or empty ids return null; otherwise the node found, which is null when nothing
		/// matches, is passed to the StructureItem constructor.
		/// </summary>
		public StructureItem GetMenuStructureItem(string objectID)
		{
			if (string.IsNullOrEmpty(objectID))
			{
				return null;
			}
			XmlNode node = GetStructureNodeRecursive(objectID, _map.SelectSingleNode("/structures/" + _structure));
			return new StructureItem(node, this);
		}

		/// <summary>
		/// Tests items level by level from the root items and returns the ObjectId of the first
		/// item whose product groups include productGroupID, or null if none does.
		/// </summary>
		public string GetObjectIdByProductGroupID(int productGroupID)
		{
			Queue<StructureItem> queue = new Queue<StructureItem>();
			StructureItem[] rootMenuStructureItems = RootStructureItem.RootMenuStructureItems;
			foreach (StructureItem obj in rootMenuStructureItems)
			{
				queue.Enqueue(obj);
			}
			while (queue.Count > 0)
			{
				StructureItem structureItem = queue.Dequeue();
				if (structureItem.HasChildItems)
				{
					StructureItem[] childItems = structureItem.ChildItems;
					foreach (StructureItem item in childItems)
					{
						queue.Enqueue(item);
					}
				}
				if (structureItem.HasProductGroups && structureItem.ProductGroups.Any((DAL.Objects.ProductGroup.ProductGroup pg) => pg.ID == productGroupID))
				{
					return structureItem.ObjectId;
				}
			}
			return null;
		}
	}
}
