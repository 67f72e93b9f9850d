namespace Caldedex.Vap.Runtime.Windows.Controls
{
    /// <summary>
    /// The numeric editor that the program's value fields (ValueControl) are built on.
    /// </summary>
    public class SpinEdit : DevExpress.Xpf.Editors.SpinEdit
    {
    }
}
