/*
 * Shows a performance table in a data grid, framed by a vertical and a horizontal axis title and
 * ten column headings. Rows come from ItemsSource straight into the grid, while the headings come
 * from HeaderItemsSource, a double array whose first ten entries are converted for display and
 * written into TextBlockColHead1 to TextBlockColHead10. Setting the header array refreshes the
 * headings at once; the grid rows and the axis titles change independently of it. double.MinValue
 * marks a column whose heading stays empty.
 */
using System;
using System.Collections.Generic;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Code.Interfaces;
using System.Windows.Controls;
using Caldedex.Vap.Calculation.Units;

namespace Caldedex.Vap.Main.Controls.Content
{
    /// <summary>
    /// Interaction logic for PerformanceDataControl.xaml
    /// </summary>
    public partial class PerformanceDataControl : UserControlBase, IPerformanceDataControl
    {

        #region "Construction and Destruction"

        /// <summary>
        /// Consturctor
        /// </summary>
        public PerformanceDataControl()
            : base()
        {
            this.InitializeComponent();
        }
        #endregion

        #region Eventhandler

        private void dataGridTechnicalDataSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
        }
        #endregion"EventHandler"

        #region "Properties"

        /// <summary>
        /// Gets/sets the itemssource of the dataGridPerformanceData grid
        /// </summary>
        public System.Collections.IEnumerable ItemsSource
        {
            get { return this.dataGridPerformanceData.ItemsSource; }
            // Only the grid rows change here; the ten headings change only through
            // HeaderItemsSource.
            set { this.dataGridPerformanceData.ItemsSource = value; }
        }

        /// <summary>
        /// has no meaning for this control
        /// </summary>
        public System.Collections.IEnumerable ItemsSourceExt { get { return null; } set { } }

        /// <summary>
        /// Gets/Sets the content of HeaderItems
        /// </summary>
        public double[] HeaderItemsSource
        {
            get
            {
                return _headerItemsSource;
            }
            set
            {
                // Keeps the caller's array reference and refreshes the headings immediately;
                // editing its elements afterwards shows nothing until the property is set again.
                _headerItemsSource = value;
                applyHeaderValues();
            }
        }

        /// <summary>
        /// Gets/Sets the content of Yaxis
        /// </summary>
        public string VerticalAxisTitle
        {
            get
            {
                return TextBlockVerticalAxisTitle.Text;
            }
            set
            {
                TextBlockVerticalAxisTitle.Text = value;
            }
        }
        /// <summary>
        /// Gets/Sets the content of Xaxis
        /// Right bottom corner over the table
        /// </summary>
        public string HorizontalAxisTitle
        {
            get
            {
                return TextBlockHorizontalAxisTitle.Text;
            }
            set
            {
                TextBlockHorizontalAxisTitle.Text = value;
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Needs a non-null array with at least ten entries, or indexing throws; entries past the
        /// tenth are ignored.
        /// </summary>
        private void applyHeaderValues()
        {
            // A double.MinValue entry leaves the heading blank; any other value goes through
            // ConvertTemperatureForDisplay and N0 formatting, so a converted 1234.6 shows as
            // "1,235" under an English culture, with no decimals and group separators.
            TextBlockColHead1.Text = _headerItemsSource[0] == double.MinValue ? string.Empty
                                   : UnitConverter.ConvertTemperatureForDisplay(_headerItemsSource[0]).ToString("N0");
            TextBlockColHead2.Text = _headerItemsSource[1] == double.MinValue ? string.Empty
                                   : UnitConverter.ConvertTemperatureForDisplay(_headerItemsSource[1]).ToString("N0");
            TextBlockColHead3.Text = _headerItemsSource[2] == double.MinValue ? string.Empty
                                   : UnitConverter.ConvertTemperatureForDisplay(_headerItemsSource[2]).ToString("N0");
            TextBlockColHead4.Text = _headerItemsSource[3] == double.MinValue ? string.Empty
                                   : UnitConverter.ConvertTemperatureForDisplay(_headerItemsSource[3]).ToString("N0");
            TextBlockColHead5.Text = _headerItemsSource[4] == double.MinValue ? string.Empty
                                   : UnitConverter.ConvertTemperatureForDisplay(_headerItemsSource[4]).ToString("N0");
            TextBlockColHead6.Text = _headerItemsSource[5] == double.MinValue ? string.Empty
                                   : UnitConverter.ConvertTemperatureForDisplay(_headerItemsSource[5]).ToString("N0");
            TextBlockColHead7.Text = _headerItemsSource[6] == double.MinValue ? string.Empty
                                   : UnitConverter.ConvertTemperatureForDisplay(_headerItemsSource[6]).ToString("N0");
            TextBlockColHead8.Text = _headerItemsSource[7] == double.MinValue ? string.Empty
                                   : UnitConverter.ConvertTemperatureForDisplay(_headerItemsSource[7]).ToString("N0");
            TextBlockColHead9.Text = _headerItemsSource[8] == double.MinValue ? string.Empty
                                   : UnitConverter.ConvertTemperatureForDisplay(_headerItemsSource[8]).ToString("N0");
            TextBlockColHead10.Text = _headerItemsSource[9] == double.MinValue ? string.Empty
                                    : UnitConverter.ConvertTemperatureForDisplay(_headerItemsSource[9]).ToString("N0");
        }
        #endregion

        #region "Private Membervariables"
        
        /// <summary>
        /// Stays null until HeaderItemsSource is first set, so applyHeaderValues runs only after a
        /// real array exists.
        /// </summary>
        private double[] _headerItemsSource = null;
        #endregion

    }
}
