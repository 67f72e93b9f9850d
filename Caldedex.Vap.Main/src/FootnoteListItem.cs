/*
 * Wraps a footnote text block for list display. `Index` renders its number followed by ")", so 3
 * becomes "3)". `Value` gives the text as plain text with Greek characters replaced.
 */
using System;
using System.Linq;
using Caldedex.Vap.Runtime.DAL.Objects.Misc;
using Caldedex.Vap.Runtime.BLL.Helper;

public class FootnoteListItem : ListItemBase<FootnoteListItem, FootnoteTextBlock>
{
	public string Index
	{
		get { return String.Format("{0})", Item.Index); }
	}

	public string Value
	{
		get { return Caldedex.Vap.Runtime.BLL.Helper.ApplicationHelper.ReplaceGreekChars(StringHelper.GetPlainText(Item.Text)); }
	}

	protected override void invokePropertyChanged()
	{
		invokePropertyChanged("Value");
	}
}
