/*
 * Shows the available languages as hyperlinks and changes the user's language when one is clicked.
 * When the control loads (except in design mode), it builds a LanguageStringCollection for the
 * current user language and binds its items, wrapped as list items, to the items control. Clicking
 * a hyperlink writes that link's CommandParameter into the user-language setting while a wait
 * cursor is shown.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Caldedex.Vap.Runtime.BLL.Collections;
using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Runtime.BLL.Helper;
using Caldedex.Vap.Runtime.Windows.Controls;
using Zeta.EnterpriseLibrary.Common;

namespace Caldedex.Vap.Main.Controls.Content
{
	/// <summary>
	/// Interaction logic for LanguageList.xaml
	/// </summary>
    public partial class LanguageList
    {
		public LanguageList()
		{
			InitializeComponent();
		}

		private void languageListLoaded(object sender, RoutedEventArgs e)
		{
			if (ApplicationHelper.IsDesignMode)
				return;

			//--- first time loading ---
			fillList();
		}

		private void Hyperlink_Click(object sender, RoutedEventArgs e)
		{
			using (WaitCursor waitCursor = new WaitCursor())
			{
				if (sender is Hyperlink)
				{
					Hyperlink link = sender as Hyperlink;
					// The link's CommandParameter becomes the new user language, with "de" passed
					// as the fallback value.
					AppHost.Host.Current.Settings.UserLanguage = ConvertHelper.ToString(link.CommandParameter, "de");
				}
			}
			e.Handled = true;
		}

		private void fillList()
		{
			// The source is cleared first so that a null or empty collection leaves the list empty
			// instead of showing the previous items.
			ItemsControlLanguages.ItemsSource = null;
			LanguageStringCollection languageStringCollection = new LanguageStringCollection(AppHost.Host.Current.Settings.CurrentUserLanguage, true);

			if (languageStringCollection.Items != null)
			{
				if (languageStringCollection.Items.Length > 0)
				{
					ItemsControlLanguages.ItemsSource = ListItemBase<LanguageStringListItem, LanguageString>.GetItemsFromArray(languageStringCollection.Items);
				}
			}
		}

    }
}
