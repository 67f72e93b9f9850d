/*
 * Supplies a menu item's localized header. `Value` looks up the item's resource id in the current
 * host's resource manager and falls back to the item's own `Title` when the lookup gives null,
 * empty or whitespace; `ValuePlainText` returns the same string.
 */
using System;

using Caldedex.Vap.Main.Code.Base;
using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;
using MenuStructureItem = Caldedex.Vap.Runtime.BLL.MenuStructure.StructureItem;

namespace Caldedex.Vap.Main.Code.Localization
{
	public class MenuItemHeaderValue : TextLocalizationValueBase
	{
		private readonly MenuStructureItem _item;

		public MenuItemHeaderValue(MenuStructureItem item)
		{
			_item = item;
		}

		public override string Value
		{
			get
			{
				var value = AppHost.Host.Current.ResMan.GetString(_item.TitleResManId, false);
				return String.IsNullOrWhiteSpace(value) ? _item.Title : value;
			}
		}

		public override string ValuePlainText
		{
			get { return Value; }
		}
	}
}
