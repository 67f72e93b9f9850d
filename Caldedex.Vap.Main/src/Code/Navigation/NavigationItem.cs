/*
 * Navigation entries whose displayed text refreshes when the application culture changes. The base
 * class registers itself with CultureChangedWeakEventManager against Host.Current.Settings in its
 * constructor. When that manager delivers an event, ReceiveWeakEvent calls the parameterless
 * invokePropertyChanged hook, and NavigationItem overrides that hook to raise PropertyChanged for
 * Text. An item holds either text or subitems, each optionally with a tag.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Caldedex.Vap.Main.Code.Localization;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;

namespace Caldedex.Vap.Main.Code.Navigation
{
    #region NavigationItemBase

    public class NavigationItemBase : IWeakEventListener, INotifyPropertyChanged, IDisposable
    {

        #region Construction
        protected NavigationItemBase()
        {
            CultureChangedWeakEventManager.Current.AddListener(Host.Current.Settings, this);
        }

        ~NavigationItemBase()
        {
            dispose(false);
        } 
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// disposing is true only when called from Dispose; the finalizer passes false, so the
        /// culture listener is removed only by an explicit Dispose call.
        /// </summary>
        private void dispose(bool disposing)
        {
            if (disposing)
            {
                CultureChangedWeakEventManager.Current.RemoveListener(Host.Current.Settings, this);
            }
        }

        #endregion

        #region IWeakEventListener Members

        /// <summary>
        /// Returns true only for events from CultureChangedWeakEventManager, marking them handled
        /// for the weak-event system; any other manager type gets false.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(CultureChangedWeakEventManager))
            {
                this.invokePropertyChanged();
                return true;
            }

            return false;
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Backing delegate kept explicitly so invokePropertyChanged(string) can raise the event;
        /// it stays null until a handler is added, hence the null check there.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Hook called on each culture change; it is empty here, so a subclass that doesn't
        /// override it raises nothing.
        /// </summary>
        protected virtual void invokePropertyChanged()
        {
        }

        protected void invokePropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
    #endregion

    #region NavigationItem

    public class NavigationItem : NavigationItemBase
    {
        public NavigationItem(object text)
        {
            this.Text = text;
        }

        public NavigationItem(object text, object tag)
        {
            this.Text = text;
            this.Tag = tag;
        }

        public NavigationItem(NavigationItem[] subitems)
        {
            this.SubItems = subitems;
        }

        public NavigationItem(NavigationItem[] subitems, object tag)
        {
            this.SubItems = subitems;
            this.Tag = tag;
        }

        public object Text { get; set; }

        public object Tag { get; set; }

        public NavigationItem[] SubItems { get; set; }

        /// <summary>
        /// False for both a null array and an empty one.
        /// </summary>
        public bool HasSubItems
        {
            get { return (this.SubItems != null) && (this.SubItems.Length > 0); }
        }

        /// <summary>
        /// True only when the item has neither a tag nor subitems; an item with subitems or with a
        /// tag is not last.
        /// </summary>
        public bool IsLast
        {
            get { return this.Tag == null && this.HasSubItems == false; }
        }

        protected override void invokePropertyChanged()
        {
            // Raising Text makes bindings re-read it after a culture switch.
            base.invokePropertyChanged("Text");
        }

        #endregion
    }
}
