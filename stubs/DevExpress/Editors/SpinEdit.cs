// Plain WPF stand-in for DevExpress SpinEdit, written from the callers in this tree; not the vendor's code.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// Numeric editor: a text box with spin buttons (Themes/Generic.xaml).
    /// EditValue is the edited value, Value its decimal form (0 while EditValue is null). Every
    /// change of EditValue, from code or from the user, raises EditValueChanged at once, after
    /// Value has been updated. Typed text is taken over on Enter or when the focus leaves;
    /// the spin buttons and the Up / Down keys step by 1 within MinValue and MaxValue.
    /// Values set from code are not clamped: the caller checks them against MinValue / MaxValue.
    /// The text shows Value formatted with Mask (a .NET number format such as "N1") in MaskCulture.
    /// </summary>
    public class SpinEdit : TextEdit
    {
        #region Dependency properties

        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
            "EditValue", typeof(object), typeof(SpinEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, onEditValueChanged));

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(decimal), typeof(SpinEdit),
            new FrameworkPropertyMetadata(0m, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, onValueChanged));

        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register(
            "MinValue", typeof(decimal?), typeof(SpinEdit), new PropertyMetadata(null));

        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register(
            "MaxValue", typeof(decimal?), typeof(SpinEdit), new PropertyMetadata(null));

        public static readonly DependencyProperty MaskProperty = DependencyProperty.Register(
            "Mask", typeof(string), typeof(SpinEdit), new PropertyMetadata(string.Empty, onFormatChanged));

        public static readonly DependencyProperty MaskCultureProperty = DependencyProperty.Register(
            "MaskCulture", typeof(CultureInfo), typeof(SpinEdit), new PropertyMetadata(null, onFormatChanged));

        public static readonly DependencyProperty AllowNullInputProperty = DependencyProperty.Register(
            "AllowNullInput", typeof(bool), typeof(SpinEdit), new PropertyMetadata(false));

        public static readonly DependencyProperty ShowEditorButtonsProperty = DependencyProperty.Register(
            "ShowEditorButtons", typeof(bool), typeof(SpinEdit), new PropertyMetadata(true));

        public static readonly RoutedEvent EditValueChangedEvent = EventManager.RegisterRoutedEvent(
            "EditValueChanged", RoutingStrategy.Bubble, typeof(EditValueChangedEventHandler), typeof(SpinEdit));

        #endregion

        /// <summary>
        /// True while Value is written from EditValue, so that write does not go back to EditValue.
        /// </summary>
        private bool _updatingValue;

        /// <summary>
        /// The text last written by the editor; typed text is only taken over when it differs.
        /// </summary>
        private string _shownText = string.Empty;

        /// <summary>
        /// The step of the spin buttons and the Up / Down keys.
        /// </summary>
        private const decimal Step = 1m;

        private ButtonBase _spinUpButton;
        private ButtonBase _spinDownButton;

        static SpinEdit()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SpinEdit), new FrameworkPropertyMetadata(typeof(SpinEdit)));
        }

        #region Properties

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        public decimal Value
        {
            get { return (decimal)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public decimal? MinValue
        {
            get { return (decimal?)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public decimal? MaxValue
        {
            get { return (decimal?)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public string Mask
        {
            get { return (string)GetValue(MaskProperty); }
            set { SetValue(MaskProperty, value); }
        }

        /// <summary>
        /// Culture of the shown and typed numbers; the current culture while null.
        /// </summary>
        public CultureInfo MaskCulture
        {
            get { return (CultureInfo)GetValue(MaskCultureProperty); }
            set { SetValue(MaskCultureProperty, value); }
        }

        /// <summary>
        /// Whether an emptied text sets EditValue to null; otherwise the old value is shown again.
        /// </summary>
        public bool AllowNullInput
        {
            get { return (bool)GetValue(AllowNullInputProperty); }
            set { SetValue(AllowNullInputProperty, value); }
        }

        public bool ShowEditorButtons
        {
            get { return (bool)GetValue(ShowEditorButtonsProperty); }
            set { SetValue(ShowEditorButtonsProperty, value); }
        }

        public event EditValueChangedEventHandler EditValueChanged
        {
            add { AddHandler(EditValueChangedEvent, value); }
            remove { RemoveHandler(EditValueChangedEvent, value); }
        }

        private CultureInfo culture
        {
            get { return MaskCulture ?? CultureInfo.CurrentCulture; }
        }

        #endregion

        #region Property callbacks

        private static void onEditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var edit = (SpinEdit)d;
            edit._updatingValue = true;
            try
            {
                edit.Value = edit.toDecimal(e.NewValue);
            }
            finally
            {
                edit._updatingValue = false;
            }

            edit.showValue();
            edit.RaiseEvent(new EditValueChangedEventArgs(EditValueChangedEvent, e.NewValue));
        }

        private static void onValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var edit = (SpinEdit)d;
            if (!edit._updatingValue)
            {
                edit.EditValue = e.NewValue;
            }
        }

        private static void onFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SpinEdit)d).showValue();
        }

        #endregion

        #region Overrides

        public override void OnApplyTemplate()
        {
            if (_spinUpButton != null)
            {
                _spinUpButton.Click -= spinUpButtonClick;
            }
            if (_spinDownButton != null)
            {
                _spinDownButton.Click -= spinDownButtonClick;
            }

            base.OnApplyTemplate();

            _spinUpButton = GetTemplateChild("PART_SpinUp") as ButtonBase;
            _spinDownButton = GetTemplateChild("PART_SpinDown") as ButtonBase;
            if (_spinUpButton != null)
            {
                _spinUpButton.Click += spinUpButtonClick;
            }
            if (_spinDownButton != null)
            {
                _spinDownButton.Click += spinDownButtonClick;
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    commitText();
                    e.Handled = true;
                    break;
                case Key.Up:
                    spin(Step);
                    e.Handled = true;
                    break;
                case Key.Down:
                    spin(-Step);
                    e.Handled = true;
                    break;
            }

            base.OnPreviewKeyDown(e);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            commitText();
            base.OnLostKeyboardFocus(e);
        }

        #endregion

        private void spinUpButtonClick(object sender, RoutedEventArgs e)
        {
            spin(Step);
        }

        private void spinDownButtonClick(object sender, RoutedEventArgs e)
        {
            spin(-Step);
        }

        /// <summary>
        /// Steps the value by delta, kept within MinValue and MaxValue.
        /// </summary>
        private void spin(decimal delta)
        {
            if (IsReadOnly || !IsEnabled)
            {
                return;
            }

            commitText();

            decimal value = Value;
            if (delta > 0)
            {
                value = value > decimal.MaxValue - delta ? decimal.MaxValue : value + delta;
            }
            else
            {
                value = value < decimal.MinValue - delta ? decimal.MinValue : value + delta;
            }

            if (MaxValue.HasValue && value > MaxValue.Value)
            {
                value = MaxValue.Value;
            }
            if (MinValue.HasValue && value < MinValue.Value)
            {
                value = MinValue.Value;
            }

            EditValue = value;
        }

        /// <summary>
        /// Takes over typed text: a number becomes the new EditValue, an empty text null (when
        /// AllowNullInput), anything else brings back the text of the current value.
        /// </summary>
        private void commitText()
        {
            string text = Text ?? string.Empty;
            if (IsReadOnly || text == _shownText)
            {
                return;
            }

            decimal parsed;
            if (text.Trim().Length == 0)
            {
                if (AllowNullInput)
                {
                    EditValue = null;
                }
            }
            else if (decimal.TryParse(text.Trim(), NumberStyles.Number, culture, out parsed))
            {
                EditValue = parsed;
            }

            showValue();
        }

        private void showValue()
        {
            _shownText = EditValue == null ? string.Empty : Value.ToString(Mask, culture);
            Text = _shownText;
        }

        /// <summary>
        /// Decimal form of an edit value; numbers beyond the decimal range give its limits.
        /// </summary>
        private decimal toDecimal(object value)
        {
            if (value == null)
            {
                return 0m;
            }
            if (value is decimal)
            {
                return (decimal)value;
            }
            if (value is string)
            {
                return decimal.Parse((string)value, NumberStyles.Number, culture);
            }
            if (value is double || value is float)
            {
                double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                if (d >= (double)decimal.MaxValue)
                {
                    return decimal.MaxValue;
                }
                if (d <= (double)decimal.MinValue)
                {
                    return decimal.MinValue;
                }
            }

            return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }
    }
}
