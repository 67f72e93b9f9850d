/*
 * Base class for localized text values that bindings can observe. The constructor registers the
 * instance as a weak listener for culture changes on the host settings. When that manager delivers
 * the event, PropertyChanged is raised for Value and ValuePlainText, so bound targets read the
 * text again in the new culture. Dispose removes the listener explicitly.
 */
namespace Caldedex.Vap.Main.Code.Base
{
    using System;
    using System.ComponentModel;
    using System.Windows;
	using Caldedex.Vap.Main.Code.Localization;
    using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;

    public abstract class TextLocalizationValueBase : IWeakEventListener, INotifyPropertyChanged, IDisposable
    {
        public TextLocalizationValueBase() {
            CultureChangedWeakEventManager.Current.AddListener(Runtime.BLL.Base.AppHost.Host.Current.Settings, this);
        }

        ~TextLocalizationValueBase() {
            dispose(false);
        }

        public abstract string Value {
            get;
        }

        public abstract string ValuePlainText {
            get;
        }

        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // Returns true only for the culture manager; WPF treats false as an event the listener
            // did not handle.
            if (managerType == typeof(CultureChangedWeakEventManager))
            {
                invokePropertyChanged(e);
                return true;
            }

            return false;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The manager's event args are not passed on; subscribers are told that both text
        /// properties changed.
        /// </summary>
        private void invokePropertyChanged(EventArgs e) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs("Value"));
                PropertyChanged(this, new PropertyChangedEventArgs("ValuePlainText"));
            }
        }

        #region Dispose pattern with finalizer

        public void Dispose() {
            dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The listener is removed only on explicit Dispose; the finalizer path does nothing.
        /// </summary>
        private void dispose(bool disposing) {
			if (disposing) {
                CultureChangedWeakEventManager.Current.RemoveListener(Runtime.BLL.Base.AppHost.Host.Current.Settings, this);
			}
        }

        #endregion

        #region Properties, Methods, Events

        public object Tag {
            get;
            set;
        }

        #endregion
    }
}
