/*
 * Wraps one TechnicalDataValue for display in a list. It exposes the description title, the value
 * with its unit, and a footnote marker as strings, with the text run through
 * ApplicationHelper.ReplaceGreekChars.
 */
using Caldedex.Vap.Runtime.DAL.Objects.TechnicalData;
using Caldedex.Vap.Runtime.BLL.Helper;

public class TechnicalDataListItem : ListItemBase<TechnicalDataListItem, TechnicalDataValue>
{
    public string Name
    {
        get
        {
            return ApplicationHelper.ReplaceGreekChars(Item.TechnicalDataDescription.Title);
        }
    }

    public string Value
    {
        get
        {
            // For example, value "5" and unit "mm" give "5 mm". When the converted unit is empty,
            // Trim removes the leftover separator space.
            return string.Format("{0} {1}", ApplicationHelper.ReplaceGreekChars(Item.Value), ApplicationHelper.ReplaceGreekChars(Item.TechnicalDataDescription.Unit)).Trim();
        }
    }

    public string Footnote
    {
        get
        {
            // Footnote index 3 gives "3)". A value with no footnote, or with an index of zero or
            // below, gives null.
            if (Item.HasFootnote && Item.FootnoteIndex > 0)
            {
                return string.Format("{0})", Item.FootnoteIndex);
            }

            return null;
        }
    }


    protected override void invokePropertyChanged()
    {
        invokePropertyChanged("Name");
        invokePropertyChanged("Value");
    }
}
