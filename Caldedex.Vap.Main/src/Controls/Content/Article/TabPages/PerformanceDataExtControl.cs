/*
 * Shows two performance-data grids side by side, with axis titles and a row of ten temperature
 * column headings. Callers fill the grids through ItemsSource and ItemsSourceExt, which pass
 * straight through to the two DataGrids, and set the axis titles directly on their text blocks.
 * Assigning HeaderItemsSource is the only way the headings get filled. Its setter stores the array
 * and immediately calls applyHeaderValues, which converts each of the first ten values for display
 * and writes it into its own heading text block.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Caldedex.Vap.Calculation.Units;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Code.Interfaces;
using Zeta.EnterpriseLibrary.Tools;

namespace Caldedex.Vap.Main.Controls.Content.Article.TabPages
{
    public partial class PerformanceDataExtControl : UserControlBase, IPerformanceDataControl
    {
        #region Fields

        /// <summary>
        /// Temperatures in calculation units, one per heading column; double.MinValue in a slot
        /// marks that column as having no heading.
        /// </summary>
        private double[] _headerItemsSource;

        #endregion

        #region Ctor

        public PerformanceDataExtControl()
        {
            InitializeComponent();
        }

        private void dataGridTechnicalDataSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {

        }

        #endregion

        #region Properties

        public IEnumerable ItemsSource
        {
            get { return dataGridPerformanceDataSubcritical.ItemsSource; }
            set { dataGridPerformanceDataSubcritical.ItemsSource = value; }
        }

        public IEnumerable ItemsSourceExt
        {
            get { return dataGridPerformanceDataTranscritical.ItemsSource; }
            set { dataGridPerformanceDataTranscritical.ItemsSource = value; }
        }

        /// <summary>
        /// Setting null, or an array with fewer than ten elements, makes applyHeaderValues throw,
        /// because it indexes slots 0 to 9 without checks; elements past index 9 are ignored. The
        /// getter returns the stored array, not the displayed text.
        /// </summary>
        public double[] HeaderItemsSource
        {
            get { return _headerItemsSource; }
            set
            {
                _headerItemsSource = value;
                applyHeaderValues();
            }
        }

        public string VerticalAxisTitle
        {
            get { return TextBlockVerticalAxisTitle.Text; }
            set { TextBlockVerticalAxisTitle.Text = value; }
        }

        public string HorizontalAxisTitle
        {
            get { return TextBlockHorizontalAxisTitle.Text; }
            set { TextBlockHorizontalAxisTitle.Text = value; }
        }
        #endregion

        #region Methods

        private void applyHeaderValues()
        {
            // The second vertical title carries the current temperature unit description, so it is
            // refreshed on every header assignment rather than once at construction.
            TextBlockVerticalAxisTitle2.Text =
                string.Format("tga [{0}]",
                              UnitHelper.GetUnitByUnitType(UnitType.Temperature).GetEnumDescription());

            // Each heading follows the same pattern: the double.MinValue sentinel gives an empty
            // heading, otherwise the value is converted to the display temperature unit and
            // formatted with "N0", meaning no decimals plus the current culture's group
            // separators, so a converted 1234.6 shows as "1,235" under en-US.
            TextBlockColHead1.Text =
                ((_headerItemsSource[0] == double.MinValue) ? string.Empty :
                    UnitConverter.ConvertTemperatureForDisplay(_headerItemsSource[0]).ToString("N0"));

            TextBlockColHead2.Text =
                ((_headerItemsSource[1] == double.MinValue) ? string.Empty :
                    UnitConverter.ConvertTemperatureForDisplay(_headerItemsSource[1]).ToString("N0"));

            TextBlockColHead3.Text =
                ((_headerItemsSource[2] == double.MinValue) ? string.Empty :
                    UnitConverter.ConvertTemperatureForDisplay(_headerItemsSource[2]).ToString("N0"));

            TextBlockColHead4.Text =
                ((_headerItemsSource[3] == double.MinValue) ? string.Empty :
                    UnitConverter.ConvertTemperatureForDisplay(_headerItemsSource[3]).ToString("N0"));

            TextBlockColHead5.Text =
                ((_headerItemsSource[4] == double.MinValue) ? string.Empty :
                    UnitConverter.ConvertTemperatureForDisplay(_headerItemsSource[4]).ToString("N0"));

            TextBlockColHead6.Text =
                ((_headerItemsSource[5] == double.MinValue) ? string.Empty :
                    UnitConverter.ConvertTemperatureForDisplay(_headerItemsSource[5]).ToString("N0"));

            TextBlockColHead7.Text =
                ((_headerItemsSource[6] == double.MinValue) ? string.Empty :
                    UnitConverter.ConvertTemperatureForDisplay(_headerItemsSource[6]).ToString("N0"));

            TextBlockColHead8.Text =
                ((_headerItemsSource[7] == double.MinValue) ? string.Empty :
                    UnitConverter.ConvertTemperatureForDisplay(_headerItemsSource[7]).ToString("N0"));

            TextBlockColHead9.Text =
                ((_headerItemsSource[8] == double.MinValue) ? string.Empty :
                    UnitConverter.ConvertTemperatureForDisplay(_headerItemsSource[8]).ToString("N0"));

            TextBlockColHead10.Text =
                ((_headerItemsSource[9] == double.MinValue) ? string.Empty :
                    UnitConverter.ConvertTemperatureForDisplay(_headerItemsSource[9]).ToString("N0"));
        }
        #endregion
    }
}
