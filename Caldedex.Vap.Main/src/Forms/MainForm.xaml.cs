using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using MenuStructureItem = Caldedex.Vap.Runtime.BLL.MenuStructure.StructureItem;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Caldedex.Vap.Runtime.BLL.Helper;
using Caldedex.Vap.Runtime.Windows.Controls;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Code.Data;
using Caldedex.Vap.Main.Code.Interfaces;
using Caldedex.Vap.Main.Code.ListItems;
using Caldedex.Vap.Main.Controls.Panels;
using Caldedex.Vap.Main.Code.Localization;

namespace Caldedex.Vap.Main.Forms {
	/// <summary>
	/// Window MainForm
	/// </summary>
	public partial class MainForm:WindowBase,IStartCenter {
		#region events

		/// <summary>
		/// The close window.
		/// </summary>
		public event EventHandler CloseWindow;

		/// <summary>
		/// The show start center.
		/// </summary>
		public event EventHandler ShowStartCenter;
		#endregion

		#region members

		/// <summary>
		/// The _panel storage.
		/// </summary>
		private readonly PanelCollection _panelStorage = new PanelCollection();

		#endregion

		#region constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="MainForm"/> class.
		/// </summary>
		public MainForm() {
			InitializeComponent();
		}

		#endregion

		#region window event handler

		private void mainFormLoaded(object sender,RoutedEventArgs e) {
			initialize();
			e.Handled = true;
		}

		private void mainFormClosing(object sender,System.ComponentModel.CancelEventArgs e) {
			invokeCloseWindow(e);
		}
		#endregion

		#region private methods

		/// <summary>
		/// Each panel is queued separately on the dispatcher, so creation runs after initialize
		/// returns. The start panel shown at the end of initialize is therefore created on demand
		/// by getAddPanelControlFromStorage, not here.
		/// </summary>
		private void preLoadPanels() {
			// load startpanel
			Dispatcher.BeginInvoke((Action)(() => {
				_panelStorage.AddDistinct(new StartPanel());
			}));
			// load searchpanel
			Dispatcher.BeginInvoke((Action)(() => {
				_panelStorage.AddDistinct(new SearchPanel());
			}));
			// load settingspanel
			Dispatcher.BeginInvoke((Action)(() => {
				_panelStorage.AddDistinct(new SettingsPanel());
			}));
			// load contentpanel
			Dispatcher.BeginInvoke((Action)(() => {
				_panelStorage.AddDistinct(new ContentPanel());
			}));
		}


		/// <summary>
		/// Menus the left_menu item click.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void menuLeft_menuItemClick(object sender,RoutedEventArgs e) {
			using(new WaitCursor()) {
				// Find ms
				if(e.Source is Runtime.Windows.Controls.LeftMenuItem) {
					var ms = (e.Source as LeftMenuItem);
					switchContentView(ms.Name,ms.Tag,false);
				}
			}
			// Marks the click handled so it bubbles no further.
			e.Handled = true;
		}
		/// <summary>
		/// Menus the main_menu item click.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void menuMain_menuItemClick(object sender,RoutedEventArgs e) {
			// Find ms
			if(e.Source is MenuItem) {
				var ms = (e.Source as MenuItem);

				// ReSharper disable ConvertSwitchStatementToSwitchExpression
				switch(ms.Name) {
					case "exit":
						Application.Current.Shutdown();
						break;
					case "start":
						invokeShowStartCenter(null);
						break;
					case "settings":
						switchContentView("settings",null,false);
						break;
					case "updates":
						checkForUpdates();
						break;
					case "about":
						// AboutForm is modal and disposed once the dialog closes.
						using(var about = new AboutForm(this))
							about.ShowDialog();
						break;
				}

				// ReSharper restore ConvertSwitchStatementToSwitchExpression
			}
			// Marks the click handled so it bubbles no further.
			e.Handled = true;
		}

		/// <summary>
		/// Hyperlinks the website click.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void HyperlinkWebsiteClick(object sender,RoutedEventArgs e) {
			using(new WaitCursor()) {
				var hl = (Hyperlink)sender;
				var uri = hl.NavigateUri.ToString();
				// Opens the URI through the shell, which is the .NET Framework default, so the
				// default browser handles it.
				Process.Start(new ProcessStartInfo(uri));
				e.Handled = true;
			}
		}

		/// <summary>
		/// Handles the OnSwitchContentView event of the _contentPanel control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="Caldedex.Vap.Main.Code.Base.PanelBase.SwitchContentViewEventArgs"/> instance containing the event data.</param>
		private void panelOnSwitchContentView(object sender,PanelBase.SwitchContentViewEventArgs e) {
			using(new WaitCursor()) {
				// set SizeToContent to its initial Value
				ClearValue(SizeToContentProperty);
				// load content view
				switchContentView(e.Name,e.Tag,false);
			}
		}

		/// <summary>
		/// Handles the OnFillCertificates event of the _contentPanel control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="Caldedex.Vap.Main.Code.Base.ArticleBaseControl.FillCertificatesEventArgs"/> instance containing the event data.</param>
		private void mainFormOnFillCertificates(object sender,ArticleBaseControl.FillCertificatesEventArgs e) {
			CertificatesMainLeft.ItemsSource = e.Datasource;
			if(CertificatesMainLeft.HasItems)
				Dispatcher.BeginInvoke((Action)(() => CertificatesMainLeft.BringIntoView()));
		}
		#region SEARCHPANEL EVENTS

		private void onContentPanelContentLoaded(object sender,ContentPanel.ContentLoadedEventArgs e) {
			CertificatesMainLeft.Clear();
		}
		#endregion
		#endregion

		#region private methods

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		private void initialize() {
			// do not initialize, when in design mode (maybe visual studio)
			if(ApplicationHelper.IsDesignMode) {
				// In the designer, no host settings are read and no panels are built.
				return;
			}

			// set title
			Title = string.Format("{0} {1}",Host.Current.Settings.ApplicationTitle,Host.Current.Settings.ApplicationVersion);

			preLoadPanels();

			// register all event handlers
			registerEvents();

			// fill menu
			fillMenu();

			// load start center
			switchContentView("start",null,true);
		}

		/// <summary>
		/// Registers all events
		/// </summary>
		private void registerEvents() {
			// The panels' events bubble up to the window, so they are handled here once for all.
			AddHandler(PanelBase.SwitchContentViewEvent,new PanelBase.SwitchContentViewEventHandler(panelOnSwitchContentView));
			AddHandler(ArticleBaseControl.FillCertificatesEvent,new ArticleBaseControl.FillCertificatesEventEventHandler(mainFormOnFillCertificates));
			AddHandler(ContentPanel.ContentLoadedEvent,new ContentPanel.ContentLoadedEventHandler(onContentPanelContentLoaded));
			QuickSwitchMainLeft.ApplicationSelected += quickSwitchMainLeftApplicationSelected;
			// A language change refills the left menu from the menu read again in that language.
			Host.Current.Settings.CultureChanged += (s,args) => fillMenu();
		}

		/// <summary>
		/// Fills the menu.
		/// </summary>
		private void fillMenu() {
			// clear all items
			menuLeft.Items.Clear();

			// add menue item start
			var menuItemStart = new LeftMenuItem {
				Name = "start",
				Style = (Style)FindResource("LeftMenuItemStyle")
			};
			menuItemStart.SetBinding(HeaderedItemsControl.HeaderProperty,new System.Windows.Data.Binding("Value") {
				Source = new TextLocalizationValue("Vap.Menu.Start")
			});
			menuLeft.Items.Add(menuItemStart);

			// add menu item search
			var menuItemSearch = new LeftMenuItem {
				Name = "search",
				Style = (Style)FindResource("LeftMenuItemStyle")
			};
			// http://msdn.microsoft.com/de-de/library/cc917117.aspx
			// http://msdn.microsoft.com/de-de/library/cc917121.aspx
			menuItemSearch.SetBinding(HeaderedItemsControl.HeaderProperty,new System.Windows.Data.Binding("Value") {
				Source = new TextLocalizationValue("Vap.Menu.Search")
			});
			menuLeft.Items.Add(menuItemSearch);

			// fill all menu items
			foreach(var mi in Host.Current.Settings.Menu.RootMenuStructureItems) {
				addMenuItem(null,mi);
			}

			// add menu item settings
			var menuItemSettings = new LeftMenuItem {
				Name = "settings",
				Style = (Style)FindResource("LeftMenuItemStyle")
			};
			menuItemSettings.SetBinding(HeaderedItemsControl.HeaderProperty,new System.Windows.Data.Binding("Value") {
				Source = new TextLocalizationValue("Vap.Menu.Settings")
			});
			menuLeft.Items.Add(menuItemSettings);
		}

		/// <summary>
		/// Adds the menu item.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="strItem">The MenuStructureItem.</param>
		private void addMenuItem(LeftMenuItem parent,MenuStructureItem strItem) {
			// Name takes the ObjectId as it stands and is later routed through switchContentView.
			// WPF accepts only identifier-style values for Name and throws on others.
			var mi1 = new LeftMenuItem {
				Name = strItem.ObjectId,
				Style = (Style)FindResource("LeftMenuItemStyle"),
				Tag = strItem
			};

			mi1.SetBinding(HeaderedItemsControl.HeaderProperty,new System.Windows.Data.Binding("Value") {
				Source = new MenuItemHeaderValue(strItem)
			});

			// add childs
			if(strItem.HasChildItems) {
				// Child items are added before sizes, so sizes appear after the sub-menus. The
				// item is attached to its parent only once it is fully built.
				foreach(var o in strItem.ChildItems) {
					// add child
					addMenuItem(mi1,o);
				}
			}

			// add sizes
			if(strItem.EnableSizes && strItem.HasSizes) {
				// Sizes are shown only when both EnableSizes and HasSizes are true.
				foreach(var size in strItem.Sizes) {
					var mi2 = new LeftMenuItem {
						Header = size.Size,
						Style = (Style)FindResource("LeftMenuItemStyle"),
						Tag = new ArticleSizeListItem {
							Item = size,
							StructureItem = strItem
						}
					};
					// Name accepts only identifier-style values; other sizes keep the default empty name.
					try {
						mi2.Name = size.Size;
					} catch(ArgumentException) {}
					mi1.Items.Add(mi2);
				}
			}

			// and parent-item to menu
			if(parent == null)
				menuLeft.Items.Add(mi1);
			else
				parent.Items.Add(mi1);
		}

		/// <summary>
		/// Switches the content view.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="tag">The tag.</param>
		/// <param name="firstSwitch">if set to <c>true</c> [first switch].</param>
		private void switchContentView(string name,object tag,bool firstSwitch) {
			// The first switch keeps the window's initial SizeToContent. Every later switch resets
			// it so the window no longer sizes itself to the new panel.
			if(!firstSwitch)
				ClearValue(SizeToContentProperty);
			dockPanelContent.Children.Clear();

			// ReSharper disable InconsistentNaming
			PanelBase panel; // must be declared her
			// ReSharper restore InconsistentNaming

			switch(name) {
				// select start panel
				case "start":
					panel = getAddPanelControlFromStorage<StartPanel>(_panelStorage);
					dockPanelContent.Children.Add(panel);
					break;
				// select search panel
				case "search":
					panel = getAddPanelControlFromStorage<SearchPanel>(_panelStorage);
					dockPanelContent.Children.Add(panel);
					break;
				// select settings panel
				case "settings":
					panel = getAddPanelControlFromStorage<SettingsPanel>(_panelStorage);
					dockPanelContent.Children.Add(panel);
					break;
				// select content panel
				default:
					// Any name other than "start", "search" or "settings" loads the content panel
					// with the tag. This covers menu tree items (tag MenuStructureItem) and size
					// items (tag ArticleSizeListItem). A tree item whose ObjectId equals one of
					// those three names opens that panel instead.
					var contentPanel = getAddPanelControlFromStorage<ContentPanel>(_panelStorage);
					// Content is loaded before the panel is attached, so it enters the visual tree
					// already filled.
					contentPanel.Load(tag); // load content into content panel
					dockPanelContent.Children.Add(contentPanel);
					break;
			}
			// Certificates belong to the shown content and are cleared on every switch, even when
			// the same view is shown again.
			CertificatesMainLeft.Clear();
		}

		/// <summary>
		/// Checks for software updates.
		/// </summary>
		private void checkForUpdates() {
			using(new WaitCursor()) {
				// execute check for updates check
				Runtime.Windows.AppHost.Host.DoCheckForUpdates(true);
			}
		}
		/// <summary>
		/// Gets the add panel control from storage.
		/// </summary>
		/// <typeparam name="T">Type</typeparam>
		/// <param name="panelStorage">The panel storage.</param>
		/// <returns><see cref="PanelBase"/></returns>
		private T getAddPanelControlFromStorage<T>(PanelCollection panelStorage)
			where T:PanelBase,new() {
			// find themed control in _panelStorage
			var wb = panelStorage.Find(control => (control.GetType() == typeof(T)));
			// still no instance of type window in panelstorage
			if(wb == null) {
				wb = new T();
				panelStorage.AddDistinct((T)wb);
			}
			// retrun instance
			return wb as T;
		}
		private void invokeCloseWindow(EventArgs e) {
			var handler = CloseWindow;
			if(handler != null) handler(this,e);
		}
		private void invokeShowStartCenter(EventArgs e) {
			// A local copy keeps an unsubscribe between the null check and the call from causing a
			// null reference.
			var handler = ShowStartCenter;
			if(handler != null) handler(this,e);
		}

		/// <summary>
		/// Handles the ApplicationSelected event of the quickSwitchMainLeft control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ApplicationSelectedEventArgs"/> instance containing the event data.</param>
		private void quickSwitchMainLeftApplicationSelected(object sender, ApplicationSelectedEventArgs e) {
			invokeApplicationSelected(e);
		}

		public event EventHandler<ApplicationSelectedEventArgs> ApplicationSelected;

		private void invokeApplicationSelected(ApplicationSelectedEventArgs e) {
			// A local copy keeps an unsubscribe between the null check and the call from causing a
			// null reference.
			var handler = ApplicationSelected;
			if(handler != null) handler(this,e);
		}
		#endregion
	}
}
