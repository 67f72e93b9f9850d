using Caldedex.Vap.Runtime.BLL.Helper;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Code.ListItems;
using Caldedex.Vap.Runtime.Base;
using Caldedex.Vap.Runtime.DAL.Objects.Misc;

/// <summary>
/// 界面列表项
/// </summary>
public class InterfaceListItem : ListItemBase<InterfaceListItem, InterfaceValue>
{
    /// <summary>
    /// 速记
    /// </summary>
    /// <value>The shortcut.</value>
    public string Shortcut
    {
        get { return Item.InterfaceType.Shortcut; }
    }

    /// <summary>
    /// 描述
    /// </summary>
    /// <value>The description.</value>
    public string Description
    {
        // Markup is stripped from the title first, and the Greek character replacement then runs
        // on that plain text.
        get { return ApplicationHelper.ReplaceGreekCharsHtml(StringHelper.GetPlainText(Item.InterfaceType.Title)); }
    }

    /// <summary>
    /// 值
    /// </summary>
    /// <value>The value.</value>
    public string Value
    {
        get { return Item.DisplayValue; }
    }

    /// <summary>
    /// 脚注
    /// </summary>
    /// <value>The footnote.</value>
    public string Footnote
    {
        get
        {
            // Zero or a negative index means no footnote. An index of 3 is shown as "3)".
            if (Item.HasFootnote && Item.FootnoteIndex > 0)
                return string.Format("{0})", Item.FootnoteIndex);
            else
                return null;
        }
    }

    /// <summary>
    /// 调用属性改变事件
    /// </summary>
    protected override void invokePropertyChanged()
    {
        // all needs update
        invokePropertyChanged("Description");
    }
}
