/*
 * Shows a dimension drawing next to a data grid of dimensions and connections; the Image property
 * converts a System.Drawing bitmap for display, and ItemsSource passes straight through to the
 * grid.
 */
using System.Collections;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Code.Helper;

namespace Caldedex.Vap.Main.Controls.Content
  {
    public partial class DimensionsAndConnectionsControl : UserControlBase
      {
        private Bitmap _image;

        #region Class-Constructors

        public DimensionsAndConnectionsControl()
          {
            InitializeComponent();
          }

        #endregion Class-Constructors

        public Bitmap Image
          {
            get => _image;
            // The displayed image is sized to the bitmap's pixel width and height, and value must
            // not be null because both are read from it.
            set
              {
                _image                = value;
                ImageDimensions.Source = ImageHelper.GetBitmapSource(value);
                ImageDimensions.Width  = value.Width;
                ImageDimensions.Height = value.Height;
              }
          }

        #region IListControl Implementation

        public IEnumerable ItemsSource
          {
            get => dataGridDimensionsAndConnections.ItemsSource;
            set => dataGridDimensionsAndConnections.ItemsSource = value;
          }

        public IEnumerable ItemsSourceFootnotes
          {
            // Footnotes are not supported here: reads give null and assignments are ignored.
            get => null;
            set { }
          }

        #endregion IListControl Implementation
      }
  }
