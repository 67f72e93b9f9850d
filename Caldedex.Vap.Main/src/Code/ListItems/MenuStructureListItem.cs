/*
 * List item for a menu structure entry whose Title shows a localized resource string when one
 * exists.
 */
using System.Text;
using Caldedex.Vap.Main.Code.Base;
using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;
using MenuStructureItem = Caldedex.Vap.Runtime.BLL.MenuStructure.StructureItem;

namespace Caldedex.Vap.Main.Code.ListItems
{
	public class MenuStructureListItem : ListItemBase<MenuStructureListItem, MenuStructureItem>
	{
		public string Title
		{
			get
			{
				string manGetString = AppHost.Host.Current.ResMan.GetString(Item.TitleResManId, false);
				// Falls back to Item.Title when the lookup by TitleResManId returns null, empty or
				// whitespace.
				return string.IsNullOrWhiteSpace(manGetString) ? Item.Title : manGetString;
			}
		}

		protected override void invokePropertyChanged()
		{
			// Only Title is announced as changed.
			invokePropertyChanged("Title");
		}
	}
}
