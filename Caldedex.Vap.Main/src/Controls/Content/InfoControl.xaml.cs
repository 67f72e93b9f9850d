/*
 * Shows an info image that opens a balloon with localized help text while the mouse is over it and
 * removes the balloon when the mouse leaves. On entry the image position is converted to
 * device-independent units, a new balloon is built from the resource text named by
 * InformationTextID, aligned to the side and direction with enough room, and shown. On leave the
 * balloon is hidden, disposed and the reference cleared, so each hover works with a fresh balloon.
 */
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Forms.Helper;
using Caldedex.Vap.Calculation;
using Caldedex.Vap.Calculation.Units;
using System.Windows.Input;
using System.Windows;
using Caldedex.Vap.Main.Code.Interfaces;

using Zeta.EnterpriseLibrary.Tools;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Caldedex.Vap.Main.Controls.Content
{
    /// <summary>
    /// Interaction logic for InfoControl.xaml
    /// </summary>
    public partial class InfoControl : UserControlBase
    {
        #region "Construction and Destruction"

        public InfoControl()
            : base()
        {
            this.InitializeComponent();
        }

        #endregion Construction and Destruction

        #region Public properties

        /// <summary>
        /// Gets/Sets the informationTextID
        /// </summary>
        public string InformationTextID
        {
            set;
            get;
        }
        #endregion

        #region Eventhandler

        /// <summary>
        /// Each mouse entry builds a new balloon at the image's top-left corner; the matching leave
        /// handler disposes it again.
        /// </summary>
        private void imageInfoMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // initialize popup for tooltip
            System.Windows.Point screenPointImage = getControlPosition(ImageInfo);
            addPopup(screenPointImage);
            
        }
        private void imageInfoMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        => removePopup();

        #endregion Eventhandler

        #region private methods

        private void addPopup(System.Windows.Point screenPointImage)
        {
            _infoBalloon = new BalloonForm();
            _infoBalloon.Width = BalloonTipWidth;
            _infoBalloon.MaxWidth = BalloonTipWidth;
            // The text is looked up in ResMan under InformationTextID and formatted as multi-line
            // HTML, so the ID must be set before the mouse first enters.
            _infoBalloon.Value = HtmlHelper.FormatMultiLine(ResMan[InformationTextID]);

            System.Windows.Point screenPointInfo = ImageInfo.PointToScreen(new System.Windows.Point(0, 0));
            System.Windows.Point screenPointClient = this.ParentWindow.PointToScreen(new System.Windows.Point(0, 0));
         
            // Room to the right is the window width minus the image's offset from the window
            // origin; with width 800 and offset 600 the 200 left is below the default 300, so the
            // balloon aligns Right.
            _infoBalloon.HorizontalBalloonAlignment = (this.ParentWindow.Width - (screenPointInfo.X - screenPointClient.X)) > _infoBalloon.MaxWidth 
                                                    ? HorizontalAlign.Left : HorizontalAlign.Right;

            // If the space from the image down to the bottom of the virtual screen exceeds the
            // balloon's desired height it opens downward (Bottom), otherwise upward (Top).
            _infoBalloon.VerticalBalloonAlignment = System.Windows.SystemParameters.VirtualScreenHeight - screenPointInfo.Y > _infoBalloon.DesiredHeight
                                                    ? System.Windows.Forms.VisualStyles.VerticalAlignment.Bottom : System.Windows.Forms.VisualStyles.VerticalAlignment.Top;

            _infoBalloon.Left = screenPointImage.X + _infoBalloon.HorizontalOffset;
            _infoBalloon.Top = screenPointImage.Y + _infoBalloon.VerticalOffset;
           
            _infoBalloon.Show();

        }
        /// <summary>
        /// Holds a balloon only while the pointer is over the image; removePopup sets it back to
        /// null.
        /// </summary>
        BalloonForm _infoBalloon = null;
        private void removePopup()
        {
            _infoBalloon.Hide();
            _infoBalloon.Dispose();
            _infoBalloon = null;
        }

        private System.Windows.Point getControlPosition(FrameworkElement element)
        {
            // PointToScreen yields device pixels; TransformFromDevice turns them into WPF units,
            // so at 150 percent scaling a pixel point (300, 150) becomes (200, 100).
            System.Windows.Point elementPoint = element.PointToScreen(new System.Windows.Point(0, 0));
            PresentationSource source = PresentationSource.FromVisual(element);
            if (source != null && source.CompositionTarget != null)
            {
                return source.CompositionTarget.TransformFromDevice.Transform(elementPoint);
            }
            // Without a presentation source or composition target the position falls back to (0,
            // 0).
            return default(System.Windows.Point);
        }
        #endregion

        #region public membvars
        public double BalloonTipWidth
        {
            set { _balloonTipWidth = value; }
            get { return _balloonTipWidth; }
        }

        #endregion
        #region private membvars

        /// <summary>
        /// Read in addPopup for both Width and MaxWidth, so a change takes effect with the next
        /// balloon.
        /// </summary>
        private double _balloonTipWidth = 300;
        #endregion
    }
}
