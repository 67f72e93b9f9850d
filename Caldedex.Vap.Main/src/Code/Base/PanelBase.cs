/*
 * Declares a bubbling routed event that panels raise to ask an ancestor to switch the shown
 * content view, carrying a view name and an arbitrary tag. Derived panels call
 * raiseSwitchContentViewEvent, and the event travels up the element tree to any ancestor that
 * registered a handler.
 */
using System.Windows.Controls;
using System.Windows;

namespace Caldedex.Vap.Main.Code.Base
{
    public class PanelBase : UserControlBase
    {
        #region Events

        public static readonly RoutedEvent SwitchContentViewEvent = EventManager.RegisterRoutedEvent("SwitchContentView", RoutingStrategy.Bubble, typeof(SwitchContentViewEventHandler), typeof(PanelBase));

        public delegate void SwitchContentViewEventHandler(object sender, SwitchContentViewEventArgs e);

        public event SwitchContentViewEventHandler SwitchContentView
        {
            // The event accessors forward to AddHandler and RemoveHandler, so subscriptions go
            // through the routed-event system and not a delegate field.
            add { base.AddHandler(SwitchContentViewEvent, value); }
            remove { base.RemoveHandler(SwitchContentViewEvent, value); }
        }

        public class SwitchContentViewEventArgs : RoutedEventArgs
        {
            public SwitchContentViewEventArgs(string name, object tag, RoutedEvent routedEvent)
                : base(routedEvent)
            {
                Name = name;
                Tag = tag;
            }
            public string Name { get; set; }
            public object Tag { get; set; }
        }

        protected virtual void raiseSwitchContentViewEvent(string name, object tag)
        {
            SwitchContentViewEventArgs args = new SwitchContentViewEventArgs(name, tag, SwitchContentViewEvent);
            base.RaiseEvent(args);
        }
        #endregion
    }
}
