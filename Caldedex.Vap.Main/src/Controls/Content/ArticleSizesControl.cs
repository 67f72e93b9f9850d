/*
 * Displays one menu structure node: a headline bound to the node, a list of its child versions,
 * and its product groups with their descriptions. Load fills all of these, then updateUI hides the
 * sections that came out empty. Hyperlinks in the lists hand their CommandParameter to the
 * enclosing ContentPanel, which loads the chosen entry, while the back link raises the
 * navigation-back event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Code.Controls;
using Caldedex.Vap.Main.Code.ListItems;
using Caldedex.Vap.Main.Code.Localization;
using Caldedex.Vap.Main.Controls.Panels;
using MenuStructureItem = Caldedex.Vap.Runtime.BLL.MenuStructure.StructureItem;
using Caldedex.Vap.Runtime.Windows.Controls;

namespace Caldedex.Vap.Main.Controls.Content
{
    public partial class ArticleSizesControl : UserControlBase
    {
        #region Ctor
        public ArticleSizesControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Events

        #region Declared Events

        private void hyperlinkClick(object sender, RoutedEventArgs e)
        {
            // Only clicks that originate on a Hyperlink navigate; the event is marked handled in
            // every case, so it stops bubbling past this control.
            if ((e.OriginalSource is Hyperlink))
            {
                var item = e.OriginalSource as Hyperlink;
                parent.Load(item.CommandParameter);
            }
            e.Handled = true;
        }

        private void hyperlinkBackClick(object sender, RoutedEventArgs e)
        {
            // The using block keeps the WaitCursor object alive only for the duration of the back
            // navigation call.
            using (new WaitCursor())
            {
                RaiseNavBackEvent();
            }
        }
        #endregion

        #endregion

        #region Methods

        public void Load(MenuStructureItem menuStructureItem)
        {
            Headline.SetBinding(TextBlock.TextProperty,
                                new System.Windows.Data.Binding("Value")
                                    {
                                        Source = new MenuItemHeaderValue(menuStructureItem)
                                    });

            ItemsControlVersions.ItemsSource = MenuStructureListItem.GetItemsFromArray(menuStructureItem.ChildItems);
            // Descriptions and product groups are bound to the same source object returned by one
            // call.
            ItemsControlDescriptions.ItemsSource =
                ItemsControlProductGroups.ItemsSource = ProductGroupListItem.GetItemsFromMenuStructureItem(menuStructureItem);

            // Must run after the ItemsSource assignments, since it reads the resulting Items
            // counts.
            updateUI();
        }

        private void updateUI()
        {
            StackPanelVersions.Visibility = ItemsControlVersions.Items.Count > 0
                                                ? Visibility.Visible
                                                : Visibility.Collapsed;

            ItemsControlProductGroups.Visibility = ItemsControlProductGroups.Items.Count > 0
                                                       ? Visibility.Visible
                                                       : Visibility.Collapsed;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Hyperlink navigation needs the control to sit inside a ContentPanel; otherwise this is
        /// null.
        /// </summary>
        private ContentPanel parent
        {
            get { return ParentUserControl as ContentPanel; }
        }
        #endregion


    }
}
