/*
 * Base class for the app's user controls. It turns on pixel snapping and gives access to the
 * host's string resources. It walks up the logical tree to find an enclosing control of this type
 * or a window. It also defines a bubbling NavBack routed event, which a derived control raises and
 * any ancestor can handle.
 */
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Objects.StringResources;
using Caldedex.Vap.Runtime.Windows.Helper;
using System.Windows;
using System.Windows.Controls;

namespace Caldedex.Vap.Main.Code.Base
{
    public class UserControlBase : Caldedex.Vap.Runtime.Base.Windows.UserControlBase
    {
        public UserControlBase()
            : base()
        {
            SnapsToDevicePixels = true;
        }

        public T[] GetVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            return WpfHelper.GetVisualChildren<T>(depObj);
        }

        /// <summary>
        /// Read through Host.Current on every access, not cached, so it always reflects the current
        /// host.
        /// </summary>
        protected StringResources ResMan
        {
            get { return Host.Current.ResMan; }
        }

        /// <summary>
        /// Climbs the logical tree from Parent using LogicalTreeHelper.GetParent. It returns the
        /// first ancestor of this class, or null once the walk passes the root.
        /// </summary>
        protected UserControlBase ParentUserControl
        {
            get
            {
                DependencyObject parent = Parent;
                if (parent == null) return null;

                do
                {
                    parent = LogicalTreeHelper.GetParent(parent);

                    if (parent is UserControlBase)
                    {
                        return parent as UserControlBase;
                    }
                } while (parent != null);

                return null;
            }
        }

        protected Window ParentWindow
        {
            get
            {
                DependencyObject parent = Parent;
                // A control that has no logical parent, such as one not yet placed in a tree, gets
                // null at once.
                if (parent == null) return null;

                do
                {
                    parent = LogicalTreeHelper.GetParent(parent);

                    if (parent is Window)
                    {
                        return parent as Window;
                    }
                } while (parent != null);

                return null;
            }
        }

        /// <summary>
        /// With Bubble routing the event travels upward from the control that raises it. A
        /// container or window that subscribes to NavBack can then react to it from any nested
        /// control.
        /// </summary>
        public static readonly RoutedEvent NavBackEvent = EventManager.RegisterRoutedEvent(
            "NavBack", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ArticleBaseControl));

        // Provide CLR accessors for the event 
        public event RoutedEventHandler NavBack
        {
            add { AddHandler(NavBackEvent, value); }
            remove { RemoveHandler(NavBackEvent, value); }
        }

        protected virtual void RaiseNavBackEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(NavBackEvent);
            RaiseEvent(newEventArgs);
        }

    }
}
