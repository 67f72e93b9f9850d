// Plain WPF stand-in for DevExpress ThemeManager, written from the callers in this tree; not the vendor's code.
namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// Holds the name of the application theme. App.cs sets it once at start-up (from a worker
    /// thread). Plain WPF has no DevExpress themes, so the windows keep the system look and the
    /// name is only kept.
    /// </summary>
    public static class ThemeManager
    {
        public static string ApplicationThemeName { get; set; }
    }
}
