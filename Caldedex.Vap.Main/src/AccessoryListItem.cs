/*
 * Wraps an Accessory for list display, exposing its text block as plain text with Greek characters
 * replaced, and a numbered footnote marker.
 */
using Caldedex.Vap.Runtime.DAL.Objects.Misc;
using Caldedex.Vap.Runtime.BLL.Helper;

/// <summary>
/// Представляет объект "Особенность работы".
/// </summary>
public class AccessoryListItem : ListItemBase<AccessoryListItem, Accessory>
{
  /// <summary>
  /// Значения объекта.
  /// </summary>
  public string Value
  {
    get {
      var result = ApplicationHelper.ReplaceGreekChars(StringHelper.GetPlainText(Item.AccessoryTextBlock.Text));
      return result;
    }
  }

  /// <summary>
  /// Сноска.
  /// </summary>
  public string Footnote
  {
    get {
      // A footnote index of 3 yields "3)". A zero or negative index, or no footnote flag, yields
      // null.
      if (Item.HasFootnote && Item.FootnoteIndex > 0)
      {
        return string.Format("{0})", Item.FootnoteIndex);
      }
      return null;
    }
  }

  protected override void invokePropertyChanged()
  {
    // Value is recomputed from Item on each read, so this notification is what makes bound views
    // show new text.
    invokePropertyChanged("Value");
  }
}
