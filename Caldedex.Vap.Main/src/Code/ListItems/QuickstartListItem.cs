using MenuStructureItem = Caldedex.Vap.Runtime.BLL.MenuStructure.StructureItem;

namespace Caldedex.Vap.Main.Code.ListItems
{
	/// <summary>
	/// A top-level menu item offered on the start panel; selecting it opens its content page.
	/// </summary>
	public class QuickstartListItem : ListItemBase<QuickstartListItem, MenuStructureItem>
	{
		public string Title
		{
			get { return Item.Title; }
		}

		/// <summary>
		/// Items with sub-items only group others and can't be opened themselves.
		/// </summary>
		public bool HasChildItems
		{
			get { return Item.HasChildItems; }
		}

		/// <summary>
		/// The sub-items of a group, offered beneath it; these open their content page.
		/// </summary>
		public QuickstartListItem[] ChildItems
		{
			get { return GetItemsFromArray(Item.ChildItems); }
		}

		protected override void invokePropertyChanged()
		{
			invokePropertyChanged("Title");
		}
	}
}
