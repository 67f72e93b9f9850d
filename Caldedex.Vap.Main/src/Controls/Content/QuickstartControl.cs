/*
 * Displays quickstart items in an items control and turns hyperlink clicks inside it into a
 * bubbling ItemSelected routed event that carries the clicked item. globalHyperlinkClick catches
 * the click and reads the hyperlink's Tag. checkNavigate raises the event only for a
 * QuickstartListItem that has no child items.
 */
namespace Caldedex.Vap.Main.Controls.Content
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using Caldedex.Vap.Main.Code.Base;
    using Code.ListItems;

    public partial class QuickstartControl : UserControlBase
    {
        /// <summary>
        /// Bubble routing lets parent elements handle the selection without a reference to this
        /// control.
        /// </summary>
        public static readonly RoutedEvent ItemSelectedEvent = EventManager.RegisterRoutedEvent("ItemSelected",
            RoutingStrategy.Bubble, typeof (RoutedEventHandler), typeof (QuickstartControl));

        public QuickstartControl()
        {
            InitializeComponent();
        }

        private void raiseItemSelectedEvent(object source)
        {
            // The list item is passed as the source, so handlers get the item rather than the
            // control from the event's Source.
            RoutedEventArgs eventArgs = new RoutedEventArgs(ItemSelectedEvent, source);
            RaiseEvent(eventArgs);
        }

        public System.Collections.IEnumerable ItemsSource
        {
            get { return ItemsControlQuickstartItems.ItemsSource; }
            set { ItemsControlQuickstartItems.ItemsSource = value; }
        }

        public event RoutedEventHandler ItemSelected
        {
            add { AddHandler(ItemSelectedEvent, value); }
            remove { RemoveHandler(ItemSelectedEvent, value); }
        }

        private void globalHyperlinkClick(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is Hyperlink)
            {
                Hyperlink link = e.OriginalSource as Hyperlink;
                checkNavigate(link.Tag);
            }
            // Every click is marked handled, including ones that are not hyperlinks and items that
            // were ignored, so none bubbles further.
            e.Handled = true;
        }

        private void checkNavigate(Object tag)
        {
            if (tag is QuickstartListItem)
            {
                QuickstartListItem item = tag as QuickstartListItem;
                // Items with children do not raise ItemSelected.
                if (item.HasChildItems) {
                    return;
                }

                raiseItemSelectedEvent(item);
            }
        }
    }
}
