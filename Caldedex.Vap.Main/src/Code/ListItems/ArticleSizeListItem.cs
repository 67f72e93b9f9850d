using Caldedex.Vap.Runtime.DAL.Objects.Article;
using MenuStructureItem = Caldedex.Vap.Runtime.BLL.MenuStructure.StructureItem;

namespace Caldedex.Vap.Main.Code.ListItems
{
	/// <summary>
	/// One size of a menu item (left menu, sizes page); loading it shows the articles of that size.
	/// </summary>
	public class ArticleSizeListItem : ListItemBase<ArticleSizeListItem, ArticleSize>
	{
		public string Size
		{
			get { return Item.Size; }
		}

		/// <summary>
		/// The menu item the size was reached from; its products are filtered by <see cref="Size"/>.
		/// </summary>
		public MenuStructureItem StructureItem { get; set; }

		/// <summary>
		/// Wraps the sizes in their order; null gives an empty array.
		/// </summary>
		public static ArticleSizeListItem[] GetItems(ArticleSize[] sizes, MenuStructureItem structureItem)
		{
			ArticleSizeListItem[] items = GetItemsFromArray(sizes);
			foreach (ArticleSizeListItem item in items)
			{
				item.StructureItem = structureItem;
			}
			return items;
		}
	}
}
