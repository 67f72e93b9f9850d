#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Caldedex.Vap.Runtime.DAL.Objects.ProductGroup;
using Caldedex.Vap.Main.Code.Localization;
using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;
using MenuStructureItem = Caldedex.Vap.Runtime.BLL.MenuStructure.StructureItem;

#endregion

namespace Caldedex.Vap.Main.Code.Data {
    /// <summary>
    /// Wraps a menu item, and optionally one of its product groups, as a search entry. It listens
    /// for culture changes through a weak event and then raises change notices for MenuTitle and
    /// GroupTitle.
    /// </summary>
    public class SearchTypeContainer : IWeakEventListener, INotifyPropertyChanged, IDisposable {
        private readonly string _type;
        private readonly MenuStructureItem _item;
        /// <summary>
        /// Null when the two-argument constructor is used. GroupTitle, GroupId and GetArticles then
        /// throw NullReferenceException.
        /// </summary>
        private readonly ProductGroup _group;

        /// <summary>
        /// Creates a new instance of SearchTypeContainer using the given <see cref="item">MenuStructureItem</see>.
        /// </summary>
        /// <param name="item">A MenuStructureItem</param>
        /// <param name="type">The search type (boiler, accessory)</param>
        public SearchTypeContainer(MenuStructureItem item, string type) {
            _item = item;
            _type = type;

            // listen to culture change events
            CultureChangedWeakEventManager.Current.AddListener(AppHost.Host.Current.Settings, this);
        }

        /// <summary>
        /// Creates a new instance of SearchTypeContainer using the given <see cref="item">MenuStructureItem</see>
        /// and <see cref="group">ProductGroup</see>.
        /// </summary>
        /// <param name="item">A MenuStructureItem</param>
        /// <param name="group">A ProductGroup</param>
        /// <param name="type">The search type (boiler, accessory)</param>
        public SearchTypeContainer(MenuStructureItem item, ProductGroup group, string type) {
            _item = item;
            _type = type;
            _group = group;

            // listen to culture change events
            CultureChangedWeakEventManager.Current.AddListener(AppHost.Host.Current.Settings, this);
        }

        /// <summary>
        /// Since this is an event listener we need a destructor. The Dispose() method should be also called on
        /// application exit, but for safety we keep the destructor.
        /// </summary>
        ~SearchTypeContainer() {
            // Passes false, so dispose does nothing here. The culture listener is removed only
            // through Dispose().
            dispose(false);
        }

        /// <summary>
        /// Gets the child items.
        /// </summary>
        /// <value>
        /// 	The child items.
        /// </value>
        public SearchTypeContainer[] ChildItems {
            // Each read builds a new array of new containers, and each of them registers its own
            // culture listener. Repeated reads never return the same instances.
            get { return getChildContainer(); }
        }

        /// <summary>
        /// Gets the visibility of the child items.
        /// </summary>
        /// <value>
        /// The child items visibility.
        /// </value>
        public Visibility ChildItemVisibility {
            get { return ChildItems.Length > 0 ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// Gets the visibility of the main items.
        /// </summary>
        /// <value>
        /// The main item visibility.
        /// </value>
        public Visibility MainItemVisibility {
            // Always the inverse of ChildItemVisibility. A container shows either its children or
            // itself, never both.
            get { return ChildItems.Length > 0 ? Visibility.Collapsed : Visibility.Visible; }
        }

        /// <summary>
        /// Gets the search group of the <see cref="MenuStructureItem">MenuStructureItem</see>
        /// </summary>
        /// <value>
        /// 	The group.
        /// </value>
        public string Group {
            get { return _item.SearchGroup; }
        }

        /// <summary>
        /// Gets the MenuStructureItem of this SearchTypeContainer.
        /// </summary>
        /// <value>
        /// 	The menu item.
        /// </value>
        public MenuStructureItem MenuItem {
            get { return _item; }
        }

        /// <summary>
        /// Gets the localized (multilanguage) title of the menu item.
        /// </summary>
        /// <value>
        /// 	The menu title.
        /// </value>
        public string MenuTitle {
            get {
                // Falls back to the raw item title when the resource lookup gives null, empty or
                // whitespace.
                var title = AppHost.Host.Current.ResMan.GetString(_item.TitleResManId, false);
                return string.IsNullOrWhiteSpace(title) ? _item.Title : title;
            }
        }

        /// <summary>
        /// Gets the object id of the menu item.
        /// </summary>
        /// <value>
        /// 	The menu id.
        /// </value>
        public string MenuId {
            get { return _item.ObjectId; }
        }

        /// <summary>
        /// Gets the localized (multilangual) group title of the product group.
        /// </summary>
        /// <value>
        /// 	The group title.
        /// </value>
        public string GroupTitle {
            get { return _group.DisplayName; }
        }

        /// <summary>
        /// Gets the object id of the product group.
        /// </summary>
        /// <value>
        /// 	The group id.
        /// </value>
        public string GroupId {
            get { return _group.ObjectID; }
        }

        /// <summary>
        /// Collects every descendant whose ArticleType equals _type and that has product groups,
        /// with one container per group. A child with three groups yields three entries. Returns an
        /// empty array when the item has no children.
        /// </summary>
        private SearchTypeContainer[] getChildContainer() {
            var sc = new List<SearchTypeContainer>();

            if (!_item.HasChildItems)
                return sc.ToArray();

            foreach (var menu in _item.ChildItemsRecursive)
                if (menu.ArticleType == _type && menu.HasProductGroups)
                    foreach (var group in menu.ProductGroups)
                        sc.Add(new SearchTypeContainer(menu, group, _type));

            return sc.ToArray();
        }

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public static SearchTypeContainer[] GetItems(MenuStructureItem[] items, string type) {
            // One container per item. An item with product groups is paired only with its first
            // group, ProductGroups[0], and any further groups are not listed.
            var containers = new List<SearchTypeContainer>();

            foreach (var item in items)
                containers.Add(item.HasProductGroups
                                   ? new SearchTypeContainer(item, item.ProductGroups[0], type)
                                   : new SearchTypeContainer(item, type));

            return containers.ToArray();
        }

        /// <summary>
        /// Callback method that will be called if the requested <c>WeakEventManager</c> sends any events.
        /// </summary>
        /// <param name="managerType">The type of the <c>WeakEventManager</c>.</param>
        /// <param name="sender">The event source object.</param>
        /// <param name="e">The actual parameters of the event.</param>
        /// <returns>Returns <c>true</c> if the event has been handled, else <c>false</c>.</returns>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e) {
            // Events from any other manager are reported as not handled.
            if (managerType != typeof (CultureChangedWeakEventManager)) return false;
            invokePropertyChanged();
            return true;
        }

        /// <summary>
        /// Occurs, whenever a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void invokePropertyChanged() {
            // Only the two localized titles are refreshed on a culture change.
            invokePropertyChanged("MenuTitle");
            invokePropertyChanged("GroupTitle");
        }

        /// <summary>
        /// Invokess the event <see cref="PropertyChanged">PropertyChanged</see> with the given name.
        /// </summary>
        /// <param name="propertyName">Name of the property that was changed.</param>
        private void invokePropertyChanged(string propertyName) {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or
        /// resetting unmanaged resources.
        /// </summary>
        public void Dispose() {
            dispose(true);
            GC.SuppressFinalize(this);
        }

        private void dispose(bool disposing) {
            // The listener is removed only on an explicit Dispose, not from the finalizer.
            if (!disposing) return;
            CultureChangedWeakEventManager.Current.RemoveListener(AppHost.Host.Current.Settings, this);
        }

        #endregion

        /// <summary>
        /// Method to search articles for something... e.g. auto click
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Article> GetArticles() {
            var list = new List<Article>();
            // A null result from the lookup gives an empty list. An empty VisibleSizes means no
            // filtering. With VisibleSizes {S, M}, only articles whose Size is S or M are kept.
            // The result is a new list, not a live query.
            var articles = AppHost.Host.Current.DboManager.GetArticlesByProductGroupObjectID(GroupId);

            if (articles != null) {
                list.AddRange(
                    MenuItem.VisibleSizes.Any()
                        ? articles.Where(articleSize => MenuItem.VisibleSizes.Contains(articleSize.Size))
                        : articles);
            }
            return list;
        }
    }
}
