/*
 * Lets the user enter one or two frequencies either by choosing from predefined lists or by typing
 * free values, with limits and list items shared by both entries. IsPredefinedSelection picks
 * which pair of controls is shown and which one the Frequency getters read. IsSingleValue hides
 * the second frequency and its unit. Both flags re-run updateUI when set, so the visible controls
 * always follow the latest pair of flag values, whatever order they are set in. MinValue, MaxValue
 * and ItemsSource each push one value into both frequency entries at once.
 */
using System.Collections.Generic;
using Caldedex.Vap.Main.Code.Base;
using Zeta.EnterpriseLibrary.Common;
using System.Collections;
using System.Windows;

namespace Caldedex.Vap.Main.Controls.Content
{
    /// <summary>
    /// Interaction logic for FrequencyControl.xaml
    /// </summary>
    public partial class FrequencyControl : UserControlBase
    {
        /// <summary>
        /// Setting the flag through its property runs updateUI, so the free-entry layout is applied
        /// right after the XAML loads; IsSingleValue is still false, so both value controls start
        /// visible.
        /// </summary>
        public FrequencyControl()
            : base()
        {
            this.InitializeComponent();
            this.IsPredefinedSelection = false;
        }

        #region public properties

        /// <summary>
        /// True shows the two selection boxes, false the free-entry value controls; the Frequency
        /// getters and setters check this flag on every call.
        /// </summary>
        public bool IsPredefinedSelection
        {
            get { return _isPredefinedSelection; }
            set
            {
                _isPredefinedSelection = value;
                updateUI();
            }
        }

        /// <summary>
        /// Gets/sets the information if only one value is set!
        /// </summary>
        public bool IsSingleValue
        {
            get { return _isSingleValue; }
            set
            {
                _isSingleValue = value;
                updateUI();
            }
        }

        /// <summary>
        /// Gets/sets the first frequency
        /// </summary>
        public double Frequency1
        {
            get
            {
                if (IsPredefinedSelection)
                    return ConvertHelper.ToDouble(SelectionFrequency1.SelectedValue, 50);

                return this.ValueControlFrequency1.Value;
            }
            set
            {
                // The value control is written in both modes, so switching from selection to free
                // entry keeps the last frequency; in selection mode the selection box receives it
                // as well.
                if (IsPredefinedSelection)
                    SelectionFrequency1.SelectedValue = value;

                this.ValueControlFrequency1.Value = value;
            }
        }

        public double Frequency2
        {
            get
            {
                if (IsPredefinedSelection)
                    return ConvertHelper.ToDouble(SelectionFrequency2.SelectedValue, 50);

                return this.ValueControlFrequency2.Value;
            }
            set
            {
                if (IsPredefinedSelection)
                    SelectionFrequency2.SelectedValue = value;

                this.ValueControlFrequency2.Value = value;
            }
        }

        /// <summary>
        /// Gets the Unit1
        /// </summary>
        public string Unit1 { get { return this.UnitLiteralFrequency1.Value; } }
        /// <summary>
        /// Gets the Unit2
        /// </summary>
        public string Unit2 { get { return this.UnitLiteralFrequency2.Value; } }

        /// <summary>
        /// Gets/Sets the minimum value
        /// </summary>
        public double MinValue
        {
            get { return this.ValueControlFrequency1.MinValue; }
            // The chained assignment gives all four controls the same limit, while the getter
            // reads only ValueControlFrequency1, which matches the others as long as limits are
            // set only through this property.
            set { ValueControlFrequency1.MinValue = ValueControlFrequency2.MinValue = this.SelectionFrequency1.MinValue = this.SelectionFrequency2.MinValue = value; }
        }

        /// <summary>
        /// Gets/Sets the maximum value
        /// </summary>
        public double MaxValue
        {
            get { return this.ValueControlFrequency1.MaxValue; }
            set { ValueControlFrequency1.MaxValue = ValueControlFrequency2.MaxValue = this.SelectionFrequency1.MaxValue = this.SelectionFrequency2.MaxValue = value; }
        }

        /// <summary>
        /// Gets/Sets the ItemsSource of the frequency selections
        /// </summary>
        public IEnumerable ItemsSource 
        {
            get { return this.SelectionFrequency1.ItemsSource; }
            set { this.SelectionFrequency1.ItemsSource = this.SelectionFrequency2.ItemsSource = value; }
        }
        #endregion

        #region private methods
        private void updateUI()
        {
            if (!IsPredefinedSelection)
            {
                this.SelectionFrequency1.Visibility = this.SelectionFrequency2.Visibility = Visibility.Collapsed;
                this.ValueControlFrequency1.Visibility = this.ValueControlFrequency2.Visibility = Visibility.Visible;
                // This overrides the Visible just set on ValueControlFrequency2: in free entry
                // with IsSingleValue true, only value control 1 and its unit stay, while value
                // control 2 and unit 2 collapse.
                this.UnitLiteralFrequency2.Visibility = this.ValueControlFrequency2.Visibility = IsSingleValue ? Visibility.Collapsed : Visibility.Visible;

                return;
            }

            this.SelectionFrequency1.Visibility = this.SelectionFrequency2.Visibility = Visibility.Visible;
            this.ValueControlFrequency1.Visibility = this.ValueControlFrequency2.Visibility = Visibility.Collapsed;
            this.UnitLiteralFrequency2.Visibility = this.SelectionFrequency2.Visibility = IsSingleValue ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Reset the limits in case of a unit change
        /// </summary>
        public void ResetLimits()
        {
            // Widens every limit to the full double range, so limits from the old unit no longer
            // restrict any of the four controls until new ones are set.
            MinValue = double.MinValue;
            MaxValue = double.MaxValue;
        }
        #endregion

        #region private membvars
        private bool _isSingleValue;
        private bool _isPredefinedSelection;
        #endregion
    }
}
