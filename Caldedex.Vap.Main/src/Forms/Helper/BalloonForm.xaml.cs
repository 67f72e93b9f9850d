/*
 * Shows a balloon whose arrow and position offsets follow two alignment settings. Setting either
 * alignment re-runs applyAlignment, which shows one of two arrow paths and places it near the left
 * or right edge. VerticalOffset, HorizontalOffset and DesiredHeight give the caller numbers for
 * placing and sizing the balloon. Both VerticalOffset and DesiredHeight measure the HTML text at
 * MaxWidth minus 20.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.VisualStyles;
using Caldedex.Vap.Main.Controls.Content;
using Caldedex.Vap.Main.Properties;

using VerticalAlignment = System.Windows.Forms.VisualStyles.VerticalAlignment;

namespace Caldedex.Vap.Main.Forms.Helper {
  [SuppressMessage("Microsoft.StyleCop.CSharp.LayoutRules", "SA1507:CodeMustNotContainMultipleBlankLinesInARow",
    Justification = "Not related to layout.")]
  public partial class BalloonForm {

    /// <summary>
    /// Both fields start at their enum defaults, and the constructor does not call applyAlignment.
    /// Until a setter runs, arrow visibility therefore comes from the markup.
    /// </summary>
    private HorizontalAlign _horizontalBalloonAlignment;
    private VerticalAlignment _verticalBalloonAlignment;

    #region Contructors

    public BalloonForm() {
      InitializeComponent();
    }

    #endregion

    public HorizontalAlign HorizontalBalloonAlignment {
      get { return _horizontalBalloonAlignment; }
      set {
        _horizontalBalloonAlignment=value;
        applyAlignment();
      } 
    }
 
    public VerticalAlignment VerticalBalloonAlignment {
      get { return _verticalBalloonAlignment; }
      set {
        _verticalBalloonAlignment=value;
        applyAlignment();
      } 
    }

    private void applyAlignment() {
      // Top puts the balloon above its target, so the arrow goes on the bottom edge; any other
      // value puts it on the top edge.
      if ( VerticalBalloonAlignment == System.Windows.Forms.VisualStyles.VerticalAlignment.Top ) {
        TopArrowPath.Visibility=Visibility.Collapsed;
        BottomArrowPath.Visibility=Visibility.Visible;
        // A right-aligned arrow sits 45 units in from the right edge; for example, MaxWidth 300
        // gives a left margin of 255.
        BottomArrowPath.Margin=_horizontalBalloonAlignment == HorizontalAlign.Left ? new Thickness(20,-1.81,0,0) : new Thickness(MaxWidth-45,-1.81,0,0);
      }
      else {
        TopArrowPath.Visibility=Visibility.Visible;
        BottomArrowPath.Visibility=Visibility.Collapsed;
        TopArrowPath.Margin=_horizontalBalloonAlignment == HorizontalAlign.Left ? new Thickness(20,0,0,-1.51) : new Thickness(MaxWidth-45,0,0,-1.51);
      }
    }

    public string Value {
      get { return InformationText.Html; }
      set { InformationText.Html=value; }
    }

    public double VerticalOffset {
      get {
        if ( VerticalBalloonAlignment == System.Windows.Forms.VisualStyles.VerticalAlignment.Top ) {
          InformationText.Measure(new Size(MaxWidth-20,double.MaxValue));
          // Above the target the balloon moves up by the text height plus 30, so text 50 high
          // gives -80; below the target it is a fixed 15.
          return -(InformationText.DesiredSize.Height+30);
        }
        return 15;
      }
    }

    public double HorizontalOffset {
      get {
        if ( _horizontalBalloonAlignment == HorizontalAlign.Left ) {
          return -17;
        }
        // For example, MaxWidth 300 gives -253.
        return -(MaxWidth-47);
      }
    }

    public double DesiredHeight {
      get {
        InformationText.Measure(new Size(MaxWidth-20,double.MaxValue));
        // The height is 40 plus the text height, measured at the same width VerticalOffset uses.
        return 40+InformationText.DesiredSize.Height;
      }
    }

  }
}
