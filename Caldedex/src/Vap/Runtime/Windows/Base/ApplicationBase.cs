using System.Windows;

namespace Caldedex.Vap.Runtime.Base.Windows
{
    /// <summary>
    /// Base class of the WPF application (App.xaml). Adds the shared resources of the runtime's
    /// controls, which the program's windows look up by key (see ApplicationResources.xaml).
    /// </summary>
    public class ApplicationBase : Application
    {
        /// <summary>
        /// Runs after App.xaml has been loaded and before the Startup handlers, so resources
        /// that App.xaml declares itself stay in front of the shared ones.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            Resources.MergedDictionaries.Add(new ApplicationResources());
            base.OnStartup(e);
        }
    }
}
