/*
 * Shows a navigation trail of at most four NavigationItem entries and keeps older ones in an
 * overflow list reached through a drop-down menu. PushItem appends to the visible items and, once
 * four are shown, moves the oldest one into the overflow list. PopItem removes the newest item and
 * brings the most recent overflow entry back to the front. Clicks on hyperlinks, combo box changes
 * and overflow menu entries all end in raiseNavigateEvent, which bubbles the Navigate event with
 * the chosen item as its source. updateUi shows the overflow arrow only while the overflow list
 * holds items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Code.Helper;
using Caldedex.Vap.Main.Code.Navigation;

namespace Caldedex.Vap.Main.Controls.Content
  {
    public partial class BreadCrumbs : UserControlBase
      {
        #region Events

        /// <summary>
        /// Bubbling routed event, so any ancestor such as the main window can handle navigation
        /// requests; the NavigationItem travels as the event source rather than in a custom args
        /// type.
        /// </summary>
        public static readonly RoutedEvent NavigateEvent = EventManager.RegisterRoutedEvent
          ("Navigate", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(BreadCrumbs));

        public event RoutedEventHandler Navigate
          {
            add    => AddHandler(NavigateEvent, value);
            remove => RemoveHandler(NavigateEvent, value);
          }

        #endregion Events

        #region Member variables

        /// <summary>
        /// Items pushed out of the visible trail, oldest first; the last element is the one most
        /// recently displaced and is the first to be restored by PopItem.
        /// </summary>
        private readonly List<NavigationItem> _moreItems            = new List<NavigationItem>();
        private readonly ContextMenu          _moreItemsContextMenu = new ContextMenu();

        #endregion Member variables

        #region Class-Constructors

        public BreadCrumbs()
          {
            InitializeComponent();
            _moreItemsContextMenu.Closed += moreItemsContextMenuClosed;
            _moreItemsContextMenu.Style  = (Style)FindResource("BreadCrumbsMenuStyle");
          }

        #endregion Class-Constructors

        private void imageMoreItemsMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
          {
            // Show stored items in moreItemsContextMenu
            _moreItemsContextMenu.Placement       = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            _moreItemsContextMenu.PlacementTarget = ImageMoreItems;
            _moreItemsContextMenu.VerticalOffset  = 7;
            _moreItemsContextMenu.Items.Clear();
            // Walks the overflow backwards so the menu lists the most recently hidden crumb at the
            // top.
            for (var i = _moreItems.Count - 1; i >= 0; i--)
              {
                var item = _moreItems[i];
                var mi = new MenuItem
                  {
                    Header = item.Text,
                    Tag    = item,
                    Style = (Style)FindResource("LeftMenuItemStyle")
                  };
                mi.Click += (s, re) =>
                  {
                    var menuItem = s as MenuItem;
                    if (menuItem != null)
                    raiseNavigateEvent(menuItem.Tag as NavigationItem);
                  };
                _moreItemsContextMenu.Items.Add(mi);
              }

            // The arrow points down while the menu is open; moreItemsContextMenuClosed turns it
            // back to the left.
            ImageMoreItems.Source = (ImageSource)FindResource("arrow-down");
            _moreItemsContextMenu.IsOpen = true;
          }

        private void moreItemsContextMenuClosed(object sender, RoutedEventArgs e)
          {
            ImageMoreItems.Source = (ImageSource)FindResource("arrow-left");
          }

        private void hyperlinkItemClick(object sender, RoutedEventArgs e)
          {
            if (e.OriginalSource is Hyperlink)
              {
                var hl = e.OriginalSource as Hyperlink;
                raiseNavigateEvent(hl.CommandParameter as NavigationItem);
              }
            // Marked handled in every case so the raw click does not bubble further; only the
            // Navigate event carries the request onward.
            e.Handled = true;
          }

        private void comboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
          {
            // A selection with nothing removed, such as the first one set when the combo box is
            // filled, is not treated as a user choice and raises no navigation.
            if (e.OriginalSource is ComboBox && e.RemovedItems.Count > 0)
              {
                var cb = e.OriginalSource as ComboBox;
                raiseNavigateEvent(cb.SelectedItem as NavigationItem);
              }
            e.Handled = true;
          }

        #region Public methods

        public void Clear()
          {
            ItemsControlBreadCrumbs.Items.Clear();
            _moreItems.Clear();
          }

        public void PushItem(NavigationItem item)
          {
            // Workaround: Breadcrumbs does not support "double-clicking"
            if (ItemsControlBreadCrumbs.Items.Contains(item))
              return;
            // Workaround: Insert items above last item
            if (ItemsControlBreadCrumbs.Items.Count >= 4)
              {
                var last = (NavigationItem)ItemsControlBreadCrumbs.Items.GetItemAt(0);
                // Example: with A, B, C, D shown, pushing E moves A into the overflow and leaves
                // B, C, D, E visible.
                _moreItems.Add(last);
                ItemsControlBreadCrumbs.Items.Remove(last);
              }
            ItemsControlBreadCrumbs.Items.Add(item);
            // Workaround: Set property individually since this method is
            // also called from the main window to complete history navigation
            // (back-command)!
            ItemsControlBreadCrumbs.AlternationCount = ItemsControlBreadCrumbs.Items.Count+1;
            updateUi();
          }

        public NavigationItem PopItem()
          {
            if (ItemsControlBreadCrumbs.Items.Count > 0)
              {
                var item = ItemsControlBreadCrumbs.Items.GetItemAt(ItemsControlBreadCrumbs.Items.Count - 1);
                ItemsControlBreadCrumbs.Items.Remove(item);
                // Workaround: Hide last item when only three or less items are
                // displayed
                if (ItemsControlBreadCrumbs.Items.Count < 4 && _moreItems.Count > 0)
                  {
                    // Continuing the example, popping E leaves three crumbs, so A is taken from
                    // the end of the overflow and reinserted at the front, giving A, B, C, D
                    // again.
                    var i = _moreItems[_moreItems.Count-1];
                    ItemsControlBreadCrumbs.Items.Insert(0,i);
                    _moreItems.Remove(i);
                  }

                updateUi();
                return item as NavigationItem;
              }
            // An empty trail yields null instead of throwing.
            return null;
          }

        #endregion Public methods

        private void raiseNavigateEvent(NavigationItem commandParameter)
          {
            var args = new RoutedEventArgs(NavigateEvent, commandParameter);
            RaiseEvent(args);
          }

        private void updateUi()
          {
            ImageMoreItems.Visibility = _moreItems.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
          }
      }
  }
