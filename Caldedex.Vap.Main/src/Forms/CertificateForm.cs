/*
 * Dialog that shows one certification type's image, title and description. Loading waits for the
 * Loaded event, where the image file is looked up under the configured certification images path.
 */
using System.IO;
using System.Windows;
using System.Windows.Media;
using Caldedex.Vap.Runtime.DAL.Objects.Misc;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Code.Helper;
using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Zeta.EnterpriseLibrary.Common.IO;

namespace Caldedex.Vap.Main.Forms
{
    public partial class CertificateForm : WindowBase
    {
        #region Fields
        private readonly CertificationType _certificationType;

        #endregion

        #region Ctor
        public CertificateForm(Window owner, CertificationType certificationType)
            : base(owner)
        {
            InitializeComponent();
            _certificationType = certificationType;
        }
        #endregion

        #region Events

        #region Declared Events

        private void certificateFormOnLoaded(object sender, RoutedEventArgs e)
        {
            load();
        }
        #endregion

        #endregion

        #region Methods

        private void load()
        {
            // With no certification type the dialog stays empty.
            if (_certificationType == null) return;

            string virtualPath = PathHelper.CombineVirtual(Runtime.BLL.Base.AppHost.Host.Current.Settings.CertificationImagesPath,
                                                           _certificationType.ImageFilename);
            // A missing image file leaves the image empty, but the title and description are still
            // filled in.
            if (File.Exists(virtualPath))
            {
                // The file is read into a System.Drawing bitmap and converted by ImageHelper into
                // a WPF image source.
                ImageCert.Source = ImageHelper.GetBitmapSource(new System.Drawing.Bitmap(virtualPath));
            }
            TextBlockTitle.Text = _certificationType.Title;
            TextBlockDesc.Text = _certificationType.Description;
        }
        
        #endregion
    }
}
