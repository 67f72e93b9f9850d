/*
 * Shows a shipment volume as plain text, converts Greek characters, and adds an optional footnote
 * marker.
 */
using System;
using Caldedex.Vap.Runtime.DAL.Objects.Misc;
using Caldedex.Vap.Runtime.BLL.Helper;
using Caldedex.Vap.Main.Code.ListItems;

public class ShipmentVolumeListItem : ListItemBase<ShipmentVolumeListItem, ShipmentVolume>
{
	public string Value
	{
		get
		{
			string value = StringHelper.GetPlainText(Item.ShipmentVolumeTextBlock.Text);
			
			return ApplicationHelper.ReplaceGreekChars(value);
		}
	}

	public string Footnote
	{
		get
		{
			// An index of 3 gives "3)". A zero or negative index gives null, even when HasFootnote
			// is set.
			if (Item.HasFootnote && Item.FootnoteIndex > 0)
			{
				return String.Format("{0})", Item.FootnoteIndex);
			}

			return null;
		}
	}

	protected override void invokePropertyChanged()
	{
		invokePropertyChanged("Value");
	}
}
