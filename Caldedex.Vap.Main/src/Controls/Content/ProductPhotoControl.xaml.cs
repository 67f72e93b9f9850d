/*
 * Shows a product photo: assigning a System.Drawing bitmap converts it to a WPF image source and
 * sizes the image element to the bitmap's pixel dimensions.
 */
using System.CodeDom.Compiler;
using System.Windows.Controls;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Code.Helper;

namespace Caldedex.Vap.Main.Controls.Content {
  public partial class ProductPhotoControl {

    private System.Drawing.Bitmap _image;

    #region Constructors

    public ProductPhotoControl() {
      InitializeComponent();
    }

    #endregion

    public System.Drawing.Bitmap Image {
      get { return _image; }
      set {
        // The value must not be null, because its Width and Height are read right after the source
        // is set.
        _image=value;
        ImageProductPhoto.Source=ImageHelper.GetBitmapSource(value);
        ImageProductPhoto.Width=value.Width;
        ImageProductPhoto.Height=value.Height;
      }
    }

  }
}
