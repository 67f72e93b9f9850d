// Plain WPF stand-in for DevExpress CheckEdit, written from the callers in this tree; not the vendor's code.
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// Check box editor. The article page uses Content, IsChecked (false until changed) and the
    /// Checked / Unchecked events.
    /// </summary>
    public class CheckEdit : CheckBox
    {
    }
}
