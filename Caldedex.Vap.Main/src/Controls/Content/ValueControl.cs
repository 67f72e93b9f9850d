/*
 * Wraps a DevExpress SpinEdit so that callers read and write values in calculation units while the
 * editor shows them in the display unit of the configured UnitType. setValue converts outward for
 * the editor and getValue converts back; MinValue, MaxValue and Value all pass through them, and
 * in design mode both return their input unchanged. Programmatic writes are clamped to the bounds
 * with the change handler switched off. User edits are checked against the bounds in
 * spinEditValueChanged and reported through the bubbling ValueChanged routed event. The editor's
 * mask culture follows the thread culture and is refreshed on host culture changes.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Caldedex.Vap.Calculation.Units;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Runtime.BLL.Helper;
using Zeta.EnterpriseLibrary.Common;

namespace Caldedex.Vap.Main.Controls.Content
{
    public partial class ValueControl : UserControlBase
    {
        /// <summary>
        /// While false, spinEditValueChanged ignores editor changes; Value and ClearValue clear it
        /// around their own writes so programmatic updates raise no ValueChanged.
        /// </summary>
        private bool _handleValueChangedEvent;

        #region ctor
        public ValueControl()
        {
            _handleValueChangedEvent = true;
            InitializeComponent();
            // Decimal extremes mean the editor has no bound; the MinValue and MaxValue setters
            // restore them when given double.MinValue or double.MaxValue.
            SpinEditValue.MinValue = decimal.MinValue;
            SpinEditValue.MaxValue = decimal.MaxValue;

            // Outside design mode the control subscribes to host culture changes and applies the
            // current culture at once; the designer skips both and turns event handling off.
            if (ApplicationHelper.IsDesignMode)
            {
                EnableValueChangedEvent = false;
                _handleValueChangedEvent = false;
            }
            else
            {
                EnableValueChangedEvent = true;
                Runtime.BLL.Base.AppHost.Host.Current.Settings.CultureChanged += hostSettingsOnCultureChanged;
                setCulture();
            }
        }
        #endregion

        #region Events

        #region RoutedEvents

        /// <summary>
        /// Identifies the ValueChanged routed event.
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            "ValueChanged", RoutingStrategy.Bubble, typeof (RoutedEventHandler), typeof (ValueControl));

        /// <summary>
        /// Occurs when the value has been changed.
        /// </summary>
        public event RoutedEventHandler ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }
        #endregion

        #region Declared events

        private void valueControlInitialized(object sender, EventArgs e)
        {
            // Starts the control at the double.MinValue sentinel; the Value setter suppresses the
            // change handler, so no ValueChanged is raised for it.
            Value = double.MinValue;
        }

        private void valueControlLoaded(object sender, RoutedEventArgs e)
        {

        }

        private void spinEditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (_handleValueChangedEvent)
            {
                // Out-of-range input is not blocked here: ValueChanged is still raised for it and
                // the correction is only queued, so the corrected write later runs this handler
                // again and raises a second ValueChanged.
                validateCorrectNewValue(e);

                raiseValueChangedEvent();

                e.Handled = true;
            }
        }

        private void hostSettingsOnCultureChanged(object sender, EventArgs eventArgs)
        {
            setCulture();
        }


        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Formats the editor's display-unit decimal with the current Mask, without converting back
        /// to calculation units.
        /// </summary>
        public string DisplayValueRaw
        {
            get { return ValueRaw.ToString(Mask); }
        }

        /// <summary>
        /// Separate from _handleValueChangedEvent: it gates only raising ValueChanged, so user
        /// edits are still range-checked when it is false.
        /// </summary>
        public bool EnableValueChangedEvent { get; set; }
        public double DefaultValue { get; set; }

        public string Mask
        {
            get { return SpinEditValue.Mask; }
            set { SpinEditValue.Mask = value; }
        }

        public double MinValue
        {
            get
            {
                return SpinEditValue.MinValue != null
                           ? getValue(SpinEditValue.MinValue.Value)
                           : double.MinValue;
            }
            set
            {
                // double.MinValue removes the lower bound; any other value is converted to display
                // units for the editor, and the current value is clamped to it at once.
                if (value == double.MinValue)
                {
                    SpinEditValue.MinValue = decimal.MinValue;
                }
                else
                {
                    SpinEditValue.MinValue = (setValue(value)).ToDecimal();
                    validateCorrectCurrentValueWithMinValue();
                }
            }
        }

        public double MaxValue
        {
            get
            {
                return SpinEditValue.MaxValue != null
                           ? getValue(SpinEditValue.MaxValue.Value)
                           : double.MaxValue;
            }
            set
            {
                if (value == double.MaxValue)
                {
                    SpinEditValue.MaxValue = decimal.MaxValue;
                }
                else
                {
                    SpinEditValue.MaxValue = (setValue(value)).ToDecimal();
                    validateCorrectCurrentValueWithMaxValue();
                }
            }
        }
        public bool ReadOnly
        {
            get { return SpinEditValue.IsReadOnly; }
            set
            {
                // Read-only also allows null input and hides the spin buttons and tab stop, so
                // keyboard navigation skips a read-only control.
                SpinEditValue.IsReadOnly = SpinEditValue.AllowNullInput = value;
                SpinEditValue.ShowEditorButtons = SpinEditValue.IsTabStop = !value;
            }
        }
        private UnitType _type;

        /// <summary>
        /// The number format follows the unit type (its decimal places); a Mask set afterwards
        /// replaces it.
        /// </summary>
        public UnitType Type
        {
            get { return _type; }
            set
            {
                _type = value;
                if (!ApplicationHelper.IsDesignMode)
                {
                    Mask = UnitHelper.GetNumberFormat(value, Runtime.BLL.Base.AppHost.Host.Current.Settings);
                }
            }
        }

        public double Value
        {
            get { return getValue(SpinEditValue.Value); }
            set
            {
                // The handler stays off during both the write and the clamp; clamping writes
                // re-enter this setter.
                _handleValueChangedEvent = false;
                SpinEditValue.Value = (setValue(value)).ToDecimal();
                validateCorrectCurrentValue();
                _handleValueChangedEvent = true;
            }
        }



        public decimal ValueRaw
        {
            get { return SpinEditValue.Value; }
        }

        public bool HasValue
        {
            // The decimal extremes count as no value, so HasValue is false when the editor holds
            // either of them.
            get { return ValueRaw > decimal.MinValue && ValueRaw < decimal.MaxValue; }
        }

        /// <summary>
        /// new hides UserControl.IsEnabled, so only calls made through a ValueControl reference
        /// reach the editor; disabling also permits null input.
        /// </summary>
        public new bool IsEnabled
        {
            get { return SpinEditValue.IsEnabled; }
            set
            {
                SpinEditValue.IsEnabled = value;
                SpinEditValue.AllowNullInput = !value;
            }
        }
        #endregion

        private double setValue(double input)
        {
            return ApplicationHelper.IsDesignMode
                       ? input
                       : UnitConverter.ConvertForDisplay(Type, input);
        }
        private double getValue(object input)
        {
            return ApplicationHelper.IsDesignMode
                       ? input.ToDouble()
                       : UnitConverter.ConvertForCalculation(Type, input.ToDouble());
        }

        private void raiseValueChangedEvent()
        {
            if (EnableValueChangedEvent)
            {
                var eventArgs = new RoutedEventArgs(ValueChangedEvent);
                RaiseEvent(eventArgs);
            }
        }

        private void validateCorrectNewValue(DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // e.NewValue is in display units, so it is converted before it is compared with
            // MinValue and MaxValue, which are in calculation units. Example: with bounds 0 to 100
            // and a typed value converting to 120, the editor is later set to the display form of
            // 100.
            var v = UnitConverter.ConvertForCalculation(Type, e.NewValue.ToDouble());
            if (v < MinValue)
            {
                // BeginInvoke defers the write until the current change notification has finished,
                // instead of changing EditValue from inside its own change handler.
                Dispatcher.BeginInvoke((Action)(() => ((DevExpress.Xpf.Editors.SpinEdit)e.OriginalSource).EditValue = UnitConverter.ConvertForDisplay(Type, MinValue)));
            }
            if (v > MaxValue)
            {
                Dispatcher.BeginInvoke((Action)(() => ((DevExpress.Xpf.Editors.SpinEdit)e.OriginalSource).EditValue = UnitConverter.ConvertForDisplay(Type, MaxValue)));
            }
        }
        private void validateCorrectCurrentValue()
        {
            validateCorrectCurrentValueWithMaxValue();

            validateCorrectCurrentValueWithMinValue();
        }

        private void validateCorrectCurrentValueWithMaxValue()
        {
            if (Value > MaxValue) Value = MaxValue;
        }

        private void validateCorrectCurrentValueWithMinValue()
        {
            if (Value < MinValue) Value = MinValue;
        }

        private void setCulture()
        {
            // Called from the constructor and on every host culture change, so mask formatting and
            // parsing follow the thread culture of that moment.
            SpinEditValue.MaskCulture = Thread.CurrentThread.CurrentCulture;
        }

        #region Methods

        public void ClearValue()
        {
            // Clearing runs with the handler off, so ClearValue raises no ValueChanged.
            _handleValueChangedEvent = false;
            SpinEditValue.EditValue = null;
            SpinEditValue.Clear();
            _handleValueChangedEvent = true;
        }
        #endregion
    }
}
