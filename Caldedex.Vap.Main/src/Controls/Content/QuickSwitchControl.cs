/*
 * Offers the start choice between the stationary and the mobile application. Each hyperlink raises
 * ApplicationSelected with its application key, and the subscriber decides what to do with it. On
 * initialization, outside design mode, the image of the version currently running gets a glow
 * effect, so the user can see which one is active.
 */
namespace Caldedex.Vap.Main.Controls.Content
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Effects;
    using Caldedex.Vap.Main.Code.Base;
    using Caldedex.Vap.Main.Code.Interfaces;
    using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;
    using Caldedex.Vap.Runtime.BLL.Helper;

    public partial class QuickSwitchControl : UserControlBase, IStartCenter
    {
        #region Constructors and Destructors

        public QuickSwitchControl()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Raised with the chosen application key; if there are no subscribers, clicks have no
        /// effect.
        /// </summary>
        public event EventHandler<ApplicationSelectedEventArgs> ApplicationSelected;

        #endregion

        #region Methods

        private void hyperlinkStartStationaryClick(object sender, RoutedEventArgs e)
        {
            // The string is the application key subscribers receive: "standard" for stationary,
            // "mobile" for the mobile image.
            this.invokeApplicationSelected(new ApplicationSelectedEventArgs("standard"));
        }

        private void hyperlinkStartMobileClick(object sender, RoutedEventArgs e)
        {
            // Uses the AppHost.AppVersion.Mobile key rather than a literal string.
            this.invokeApplicationSelected(new ApplicationSelectedEventArgs(AppHost.AppVersion.Mobile));
        }

        private void invokeApplicationSelected(ApplicationSelectedEventArgs e)
        {
            // Copies the delegate into a local, so a handler removed between the null check and
            // the call cannot cause a null invocation.
            var handler = this.ApplicationSelected;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void quickSwitchInitialized(object sender, EventArgs e)
        {
            // In design mode the method returns before it reads any AppHost settings.
            if (ApplicationHelper.IsDesignMode)
            {
                return;
            }

            // A depth of zero with a blur of 10 gives an even glow around the image rather than an
            // offset shadow; the colour is parsed from a fixed hex string.
            var dropShadowEffect = new DropShadowEffect
            {
                ShadowDepth = 0,
                BlurRadius = 10,
                Color = (Color)ColorConverter.ConvertFromString("#00AEE9")
            };

            // Exactly one of the two images receives the effect, chosen by the current settings
            // flag.
            if (AppHost.Host.Current.Settings.IsMobileVersion)
            {
                this.ImageStartMobile.Effect = dropShadowEffect;
            }
            else
            {
                this.ImageStartStationary.Effect = dropShadowEffect;
            }
        }

        #endregion
    }
}
