/*
 * Start window where the user either launches the standard or the mobile version through
 * hyperlinks or marks one of them as the default start. Each hyperlink raises ApplicationSelected
 * with the matching version identifier for subscribers to act on. The two check boxes untick each
 * other, are restored from the user settings when the window loads and are written back to those
 * settings when it closes.
 */
using System;
using Caldedex.Vap.Main.Code.Interfaces;
using Caldedex.Vap.Runtime.BLL.Helper;
using System.Windows;
using System.Windows.Controls;
using Caldedex.Vap.Main.Code.Base;
using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;

namespace Caldedex.Vap.Main.Forms
{
    /// <summary>
    /// Interaction logic for StartForm.xaml
    /// </summary>
    public partial class StartForm : WindowBase, IStartCenter
    {
        #region "Construction and Destruction"

        public StartForm()
            : base()
        {
            this.InitializeComponent();
        }
        #endregion "Construction and Destruction"

        #region Eventhandler

        private void startFormLoaded(object sender, RoutedEventArgs e)
        {
            initialize();
        }
        private void startFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            storeSettings();
        }
        private void hyperlinkStandardClick(object sender, RoutedEventArgs e)
        {
            initializeStartStandardVersion();
        }
        private void hyperlinkMobileApplicationClick(object sender, RoutedEventArgs e)
        {
            initializeStartRailwayVersion();
        }
        /// <summary>
        /// The two Checked handlers untick each other, so at most one box stays ticked, though both
        /// may be unticked.
        /// </summary>
        private void checkBoxStandardVersionChecked(object sender, RoutedEventArgs e)
        {
            CheckBoxMobileVersion.IsChecked = false;
        }
        private void checkBoxMobileVersionChecked(object sender, RoutedEventArgs e)
        {
            CheckBoxStandardVersion.IsChecked = false;
        }

        #endregion Eventhandler

        #region private methods
        private void initialize()
        {
            //return if design mode   
            if (ApplicationHelper.IsDesignMode) return;

            // Title is the localized start title, a dash and a fixed product name.
            Title = string.Format("{0} - {1}", ResMan["Vap.Start.Title"], "BRINEBEX Caldedex VAP");

            // Only the exact values "standard" and "mobile" restore a tick. Null or any other
            // stored value leaves both boxes unchecked.
            if (AppHost.Host.Current.Settings.UserStartDefault == "standard")
                CheckBoxStandardVersion.IsChecked = true;

            // Compared against AppHost.AppVersion.Mobile, the same identifier that storeSettings
            // writes and the mobile hyperlink sends.
            if (AppHost.Host.Current.Settings.UserStartDefault == AppHost.AppVersion.Mobile)
                CheckBoxMobileVersion.IsChecked = true;
        }

        private void initializeStartRailwayVersion()
        {
            invokeApplicationSelected(new ApplicationSelectedEventArgs(AppHost.AppVersion.Mobile));
        }
        private void initializeStartStandardVersion()
        {
            invokeApplicationSelected(new ApplicationSelectedEventArgs("standard"));
        }
        private void storeSettings()
        {
            // Cleared first so that closing with both boxes unticked stores null and nothing is
            // restored next time.
            AppHost.Host.Current.Settings.UserStartDefault = null;

            // IsChecked is a nullable bool, and a null state counts as unticked; if both boxes
            // were ticked the mobile value, written last, would win.
            if (CheckBoxStandardVersion.IsChecked != null)
                if (CheckBoxStandardVersion.IsChecked.Value)
                    AppHost.Host.Current.Settings.UserStartDefault = "standard";

            if (CheckBoxMobileVersion.IsChecked != null)
                if (CheckBoxMobileVersion.IsChecked.Value)
                    AppHost.Host.Current.Settings.UserStartDefault = AppHost.AppVersion.Mobile;
        }
        #endregion

        public event EventHandler<ApplicationSelectedEventArgs> ApplicationSelected;
        /// <summary>
        /// With no subscriber the selection is dropped and nothing happens.
        /// </summary>
        private void invokeApplicationSelected(ApplicationSelectedEventArgs e)
        {
            if (ApplicationSelected != null)
                ApplicationSelected(this, e);
        }
    }

}
