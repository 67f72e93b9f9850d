using System.Windows.Controls;

namespace Caldedex.Vap.Runtime.Windows.Controls
{
    /// <summary>
    /// Entry of the main form's left menu. Its own type lets the menu's Click handler tell these
    /// entries (Name, Tag) from other menu items.
    /// </summary>
    public class LeftMenuItem : MenuItem
    {
    }
}
