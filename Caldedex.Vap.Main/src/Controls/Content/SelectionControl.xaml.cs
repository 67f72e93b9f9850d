/*
 * Wraps a combo box, re-raises its selection changes as a bubbling SelectedIndexChanged routed
 * event, and filters its items against MinValue and MaxValue. The ItemsSource, SelectedItem and
 * SelectedValue setters detach the internal handler while they change the selection, so these
 * programmatic changes raise no event. Setting MinValue or MaxValue filters the combo box's
 * current items and replaces its source with the ones kept. Widening a bound later does not
 * restore removed items, because filtering starts from the current source; assigning ItemsSource
 * again does. double.MinValue and double.MaxValue stand for an open bound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Code.Interfaces;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;
using Zeta.EnterpriseLibrary.Common;

namespace Caldedex.Vap.Main.Controls.Content
{
    /// <summary>
    /// Interaction logic for SelectionControl.xaml
    /// </summary>
    public partial class SelectionControl
    {
        /// <summary>
        /// Registered as bubbling, so parent elements can handle selection changes from inside this
        /// control.
        /// </summary>
        public static readonly RoutedEvent SelectedIndexChangedEvent =
            EventManager.RegisterRoutedEvent("SelectedIndexChanged", RoutingStrategy.Bubble, typeof (RoutedEventHandler),
                                             typeof (SelectionControl));

        /// <summary>
        /// Both start at the double extremes, which checkCorrectSelectionRange treats as no limit.
        /// </summary>
        private double _minValue;
        private double _maxValue;


        /// <summary>
        /// CLR wrapper so the routed event can be subscribed to like an ordinary event.
        /// </summary>
        public event RoutedEventHandler SelectedIndexChanged
        {
            add { AddHandler(SelectedIndexChangedEvent, value); }
            remove { RemoveHandler(SelectedIndexChangedEvent, value); }
        }


        public SelectionControl()
        {
            InitializeComponent();
            _minValue = double.MinValue;
            _maxValue = double.MaxValue;
        }

		/// <summary>
		/// Runs only while attached; the setters below detach it around their own changes.
		/// </summary>
		private void comboBoxEditSelectionSelectionChanged(object sender, RoutedEventArgs e)
		{
			invokeSelectedIndexChanged(e);
		}

		/// <summary>
		/// The combo box's original event arguments are not forwarded; a fresh RoutedEventArgs for
		/// this control's event is raised instead.
		/// </summary>
		private void invokeSelectedIndexChanged(EventArgs e)
        {
            var newEventArgs = new RoutedEventArgs(SelectedIndexChangedEvent);
            RaiseEvent(newEventArgs);
        }

        private void checkCorrectSelectionRange()
        {
            // With no source there is nothing to filter.
            if (comboBoxEditSelection.ItemsSource == null)
            {
                return;
            }

            var newVals = new List<object>();
            foreach (var itemSouce in comboBoxEditSelection.ItemsSource)
            {
                // Numbers are compared directly, FrequencyVoltagePair items by Frequency, and any
                // other item is kept. Bounds are inclusive: Min 50 and Max 60 keep 50, 60 and "x"
                // from 40, 50, 60, "x".
                if (ConvertHelper.IsDouble(itemSouce))
                {
                    var dVal = ConvertHelper.ToDouble(itemSouce);

                    // A bound sitting at the double extreme counts as unset, so the comparison on
                    // that side is skipped.
                    if ((MinValue <= double.MinValue || dVal >= MinValue) &&
                        (MaxValue >= double.MaxValue || dVal <= MaxValue))
                    {
                        newVals.Add(itemSouce);
                    }
                }
                else if (itemSouce is FrequencyVoltagePair)
                {
                    var val = itemSouce as FrequencyVoltagePair;

                    if ((MinValue <= double.MinValue || val.Frequency >= MinValue) &&
                        (MaxValue >= double.MaxValue || val.Frequency <= MaxValue))
                    {
                        newVals.Add(itemSouce);
                    }
                }
                else
                {
                    newVals.Add(itemSouce);
                }
            }

            // This writes to the combo box directly, not through the ItemsSource property, so the
            // handler stays attached and SelectedIndex is not reset to 0.
            comboBoxEditSelection.ItemsSource = newVals.ToArray();
        }

        public ItemCollection Items
        {
            get { return comboBoxEditSelection.Items; }
        }

        public IEnumerable ItemsSource
        {
            get { return comboBoxEditSelection.ItemsSource; }
            set
            {
				// Detaching first keeps the new source and the move to the first item from raising
				// SelectedIndexChanged.
				comboBoxEditSelection.SelectionChanged -= comboBoxEditSelectionSelectionChanged;
                comboBoxEditSelection.ItemsSource = value;
                comboBoxEditSelection.SelectedIndex = 0;
				comboBoxEditSelection.SelectionChanged += comboBoxEditSelectionSelectionChanged;
            }
        }

        public object DefaultValue { get; set; }

        public string DisplayMember
        {
            get { return comboBoxEditSelection.DisplayMemberPath; }
            set { comboBoxEditSelection.DisplayMemberPath = value; }
        }

        /// <summary>
        /// Each assignment filters at once, so setting MinValue then MaxValue filters twice, each
        /// time from the already reduced items.
        /// </summary>
        public double MinValue
        {
            get { return _minValue; }
            set
            {
                _minValue = value;
                checkCorrectSelectionRange();
            }
        }

        public double MaxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                checkCorrectSelectionRange();
            }
        }

        public object SelectedItem
        {
            get { return comboBoxEditSelection.SelectedItem; }
            set
            {
				comboBoxEditSelection.SelectionChanged -= comboBoxEditSelectionSelectionChanged;
                comboBoxEditSelection.SelectedItem = value;
                // A non-null value not found among the items falls back to the first item; null
                // clears the selection.
                if (value != null && comboBoxEditSelection.SelectedItem == null)
                {
                    comboBoxEditSelection.SelectedIndex = 0;
                }
				comboBoxEditSelection.SelectionChanged += comboBoxEditSelectionSelectionChanged;
            }
        }

        public object SelectedValue
        {
            get { return comboBoxEditSelection.SelectedValue; }
            set
            {
				comboBoxEditSelection.SelectionChanged -= comboBoxEditSelectionSelectionChanged;
                comboBoxEditSelection.SelectedValue = value;
                // Matches the value against the SelectedValuePath set through ValueMember, with
                // the same first-item fallback for a value not found.
                if (value != null && comboBoxEditSelection.SelectedValue == null)
                {
                    comboBoxEditSelection.SelectedIndex = 0;
                }
				comboBoxEditSelection.SelectionChanged += comboBoxEditSelectionSelectionChanged;
            }
        }

        public string Text
        {
            // Uses the selected item's ToString, not DisplayMember, and gives an empty string when
            // nothing is selected.
            get { return SelectedItem == null ? string.Empty : SelectedItem.ToString(); }
        }

        public string ValueMember
        {
            get { return comboBoxEditSelection.SelectedValuePath; }
            set { comboBoxEditSelection.SelectedValuePath = value; }
        }
    }
}
