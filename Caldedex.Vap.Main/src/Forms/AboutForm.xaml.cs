namespace Caldedex.Vap.Main.Forms
{
    using System.Windows;
    using Caldedex.Vap.Main.Code.Base;

    /// <summary>
    /// Interaction logic for AboutForm.xaml.
    /// </summary>
    public partial class AboutForm : WindowBase
    {
        #region ctor.

        /// <summary>
        /// Initializes a new instance of the <see cref="AboutForm"/> class.
        /// </summary>
        public AboutForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AboutForm"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public AboutForm(Window owner)
            : base(owner)
        {
            this.InitializeComponent();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Windows the base_ initialized.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void WindowBase_Initialized(object sender, System.EventArgs e)
        {
            this.Title = this.ResMan["Vap.About.HeaderText"];

            this.TextBlockAppTitle.Text = Caldedex.Vap.Runtime.BLL.Base.AppHost.Host.Current.Settings.ApplicationTitle;
            this.TextBlockAppVersion.Text = Caldedex.Vap.Runtime.BLL.Base.AppHost.Host.Current.Settings.ApplicationVersion;
            this.TextBlockAddress.Text = "Example Compressors GmbH\r\nSample Street 1\r\nD-00000 Sampletown";
        }

        private void hyperlinkNewsClick(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the news form closes, and the using block then disposes it.
            // The form is owned by the application's main window, not by this dialog.
            using (var newsForm = new NewsForm(App.Current.MainWindow))
            {
                newsForm.ShowDialog();
            }

            // Marks the click as handled so it stops routing up the element tree.
            e.Handled = true;
        }

        private void hyperlinkHintClick(object sender, RoutedEventArgs e)
        {
            using (var hintForm = new NoteForm(App.Current.MainWindow))
            {
                // Same pattern as the news link: modal, owned by the main window, disposed on
                // return.
                hintForm.ShowDialog();
            }

            e.Handled = true;
        }

        #endregion
    }
}
