/*
 * Base class for the app's windows. Both constructors turn on pixel snapping, ResMan reads the
 * host's string resources on each access, and persistSettings and restoreSettings are empty
 * virtual hooks for derived windows to override.
 */
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Objects.StringResources;
using System.Windows;

namespace Caldedex.Vap.Main.Code.Base
{
    public class WindowBase : Caldedex.Vap.Runtime.Base.Windows.WindowBase
    {
        public WindowBase()
            : base()
        {
            SnapsToDevicePixels = true;
        }

        public WindowBase(Window owner)
            : base(owner)
        {
            SnapsToDevicePixels = true;
        }

        public StringResources ResMan
        {
            get { return Host.Current.ResMan; }
        }

        protected virtual void persistSettings() { }
        protected virtual void restoreSettings() { }
    }
}
