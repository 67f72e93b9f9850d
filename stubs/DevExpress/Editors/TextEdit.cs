// Plain WPF stand-in for DevExpress TextEdit, written from the callers in this tree; not the vendor's code.
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// Single-line text editor. The settings panel reads and writes its Text.
    /// </summary>
    public class TextEdit : TextBox
    {
    }
}
