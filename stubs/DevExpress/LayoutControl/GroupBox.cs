// Plain WPF stand-in for DevExpress layout-control GroupBox, written from the callers in this tree; not the vendor's code.
namespace DevExpress.Xpf.LayoutControl
{
    /// <summary>
    /// Box with a header around a group of inputs (settings and search panels).
    /// </summary>
    public class GroupBox : System.Windows.Controls.GroupBox
    {
    }
}
