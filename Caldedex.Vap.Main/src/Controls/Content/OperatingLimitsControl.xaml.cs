/*
 * A WPF user control that shows an operating-limit picture with an info text and up to three
 * legend texts. Each text setter stores the passed object in its TextBlock's Tag, which the getter
 * reads back, and binds the TextBlock's Text to ValuePlainText of a new TextLocalizationMlValue
 * built from the object's multilanguage value. The Image setter converts a Bitmap for display, and
 * the Show flags toggle each legend's panel.
 */
#region Using Directives

using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Caldedex.Vap.Runtime.DAL.Objects.Misc;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Code.Helper;
using Caldedex.Vap.Main.Code.Localization;

#endregion

namespace Caldedex.Vap.Main.Controls.Content {
	public partial class OperatingLimitsControl : UserControlBase {
		/// <summary>
		/// Keeps the Bitmap last given to Image, since the image element holds only the converted
		/// source.
		/// </summary>
		private Bitmap _image;

		public OperatingLimitsControl() {
            InitializeComponent();
        }

	    public TextResource InfoText {
	        get { return TextBlockOperatingLimitsInfoText.Tag as TextResource; }
	        set {
	            TextBlockOperatingLimitsInfoText.Tag = value;
                // Each assignment replaces the earlier binding with one to a fresh localization
                // wrapper, so the shown text follows the new resource.
                TextBlockOperatingLimitsInfoText.SetBinding(TextBlock.TextProperty, new Binding("ValuePlainText") { Source = new TextLocalizationMlValue(value.TextMl) });
	        }
	    }

		/// <summary>
		/// Gets or sets the first limit legend text.
		/// </summary>
		/// <value>
		/// The limit legend text1.
		/// </value>
		public LegendText LimitLegendText1 {
			get { return TextBlockLimitLegend1.Tag as LegendText; }
			set {
				TextBlockLimitLegend1.Tag = value;
                TextBlockLimitLegend1.SetBinding(TextBlock.TextProperty, new Binding("ValuePlainText") { Source = new TextLocalizationMlValue(value.ValueMl) });
			}
		}

		/// <summary>
		/// Gets or sets the second limit legend text.
		/// </summary>
		/// <value>
		/// The limit legend text2.
		/// </value>
		public LegendText LimitLegendText2 {
			get { return TextBlockLimitLegend2.Tag as LegendText; }
			set {
				TextBlockLimitLegend2.Tag = value;
                TextBlockLimitLegend2.SetBinding(TextBlock.TextProperty, new Binding("ValuePlainText") { Source = new TextLocalizationMlValue(value.ValueMl) });
			}
		}

		/// <summary>
		/// Gets or sets the thired limit legend text.
		/// </summary>
		/// <value>
		/// The limit legend text3.
		/// </value>
		public LegendText LimitLegendText3 {
			get { return TextBlockLimitLegend3.Tag as LegendText; }
			set {
				TextBlockLimitLegend3.Tag = value;
                TextBlockLimitLegend3.SetBinding(TextBlock.TextProperty, new Binding("ValuePlainText") { Source = new TextLocalizationMlValue(value.ValueMl) });
			}
		}

		public Bitmap Image {
			get { return _image; }
			set {
				// Null clears the Source value rather than storing null, so a style or default
				// value can apply again; Width and Height keep their last values.
				if (value == null) {
					_image = null;
					ImageOperationLimit.ClearValue(System.Windows.Controls.Image.SourceProperty);
					return;
				}
				_image = value;
				ImageOperationLimit.Source = value.GetBitmapSource();
				// The element's Width and Height are taken from the bitmap's Width and Height.
				ImageOperationLimit.Width = value.Width;
				ImageOperationLimit.Height = value.Height;
			}
		}

		public bool ShowLimitLegend1 {
			// Only Visible reads as true; the setter uses Collapsed, so a hidden legend takes no
			// layout space.
			get { return StackPanelLimitLegend1.Visibility == Visibility.Visible; }
			set { StackPanelLimitLegend1.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
		}

		public bool ShowLimitLegend2 {
			get { return StackPanelLimitLegend2.Visibility == Visibility.Visible; }
			set { StackPanelLimitLegend2.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
		}

		public bool ShowLimitLegend3 {
			get { return StackPanelLimitLegend3.Visibility == Visibility.Visible; }
			set { StackPanelLimitLegend3.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
		}
	}
}
