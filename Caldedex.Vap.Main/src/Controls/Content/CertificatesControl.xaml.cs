/*
 * Lists certificates from an ItemsSource supplied from outside and collapses itself whenever that
 * list is empty. updateUI recomputes visibility after the source is set, after Clear and when the
 * control loads. A click on a hyperlink inside the list opens a modal CertificateForm for the
 * CertificationType stored in the hyperlink's Tag.
 */
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Forms;
using System.Collections;
using System.Windows;
using System.Windows.Documents;

namespace Caldedex.Vap.Main.Controls.Content
{
    public partial class CertificatesControl : UserControlBase
    {
        #region Constructors

        public CertificatesControl()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        public IEnumerable ItemsSource
        {
            get
            {
                return ItemsControlCertificates.ItemsSource;
            }

            set
            {
                ItemsControlCertificates.ItemsSource = value;

                // Visibility must be refreshed here because the source can change after the Loaded
                // event has already run.
                updateUI();
            }
        }

        public bool HasItems
        {
            get
            {
                return ItemsControlCertificates.Items.Count > 0;
            }
        }

        #endregion Properties

        #region Methods

        public void Clear()
        {
            ItemsControlCertificates.ItemsSource = null;
            updateUI();
        }

        private void certificatesControlLoaded(object sender, RoutedEventArgs e)
        {
            updateUI();
        }

        private void itemsControlCertificatesOnHyperlinkClick(object sender, RoutedEventArgs e)
        {
            // Clicks that come from other elements, or from hyperlinks with a different Tag type,
            // are ignored.
            if (e.OriginalSource is Hyperlink)
            {
                var hyperlink = e.OriginalSource as Hyperlink;

                if (hyperlink.Tag is Caldedex.Vap.Runtime.DAL.Objects.Misc.CertificationType)
                {
                    // The form is disposed once the modal dialog closes.
                    using (var form = new CertificateForm(ParentWindow, hyperlink.Tag as Caldedex.Vap.Runtime.DAL.Objects.Misc.CertificationType))
                        form.ShowDialog();
                }
            }
        }

        private void updateUI()
        {
            Visibility = ItemsControlCertificates.HasItems ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion Methods
    }
}
