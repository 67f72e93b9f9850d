// Plain WPF stand-in for DevExpress ProgressBarEdit, written from the callers in this tree; not the vendor's code.
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// Progress bar editor, shown by the start-up progress dialog.
    /// </summary>
    public class ProgressBarEdit : ProgressBar
    {
    }
}
