/*
 * Fills the start panel with a header image and a quickstart list taken from the current
 * application settings, and turns a selected quickstart entry into a request to switch to the
 * content view. StartPanel_Initialized runs initialize before updateUi. Quickstart selections
 * bubble up with a QuickstartListItem as their source and are marked handled after the switch
 * event is raised.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Code.ListItems;
using Caldedex.Vap.Main.Code.Navigation;
using Caldedex.Vap.Main.Controls.Content;
using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;
using MenuStructureItem = Caldedex.Vap.Runtime.BLL.MenuStructure.StructureItem;

namespace Caldedex.Vap.Main.Controls.Panels
  {
    public partial class StartPanel : PanelBase
      {
        #region Class-Constructors

        public StartPanel()
          {
            InitializeComponent();
          }

        #endregion Class-Constructors

        protected void StartPanel_Initialized(object sender, EventArgs e)
          {
            initialize();
            updateUi();
          }

        private void quickstartItemSelected(object sender, RoutedEventArgs e)
          {
            if (e.OriginalSource is QuickstartListItem)
              {
                var li = e.OriginalSource as QuickstartListItem;
                raiseSwitchContentViewEvent("content", li.Item);
              }
            e.Handled = true;
          }

        private void initialize()
          {
            // Image: Start
            ImageStart.Source = (ImageSource)getImageStartSource();
            // Quickstart
            Quickstart.ItemsSource
              = ListItemBase<QuickstartListItem, MenuStructureItem>.GetItemsFromArray
                  (AppHost.Host.Current.Settings.Menu.QuickStartMenuStructureItems);
          }

        private void updateUi()
          {
          }

        private object getImageStartSource()
          {
            // Looks for a header keyed by version and user language, both lowercased, only in the
            // first merged dictionary; for example version Pro and language DE give header-pro-de,
            // and if that key is absent the lookup falls back to header-pro.
            var key = string.Format("header-{0}-{1}",
              AppHost.Host.Current.Settings.Version.ToLower(),
              AppHost.Host.Current.Settings.UserLanguage.ToLower());
            if (!Resources.MergedDictionaries[0].Contains(key))
              key = string.Format("header-{0}", AppHost.Host.Current.Settings.Version.ToLower());
            return Resources.MergedDictionaries[0][key];
          }
      }
  }
