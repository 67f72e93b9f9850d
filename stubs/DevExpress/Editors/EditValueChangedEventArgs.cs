// Plain WPF stand-in for DevExpress EditValueChangedEventArgs, written from the callers in this tree; not the vendor's code.
using System;
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    /// <summary>
    /// Data of the EditValueChanged routed event: the edit value after the change.
    /// OriginalSource is the editor whose value changed.
    /// </summary>
    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(RoutedEvent routedEvent, object newValue)
            : base(routedEvent)
        {
            NewValue = newValue;
        }

        public object NewValue { get; private set; }

        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((EditValueChangedEventHandler)genericHandler)(genericTarget, this);
        }
    }
}
