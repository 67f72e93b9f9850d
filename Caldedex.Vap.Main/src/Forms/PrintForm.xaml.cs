/*
 * Modal dialog that collects letter details and a choice of print sections, then reports the
 * result through DialogResult and read-only properties. On load it sets the title and today's
 * date, restores the other fields from Host.Current.Settings and then calls updateUI; on close it
 * writes those fields back. updateUI keeps the Print button and the cover-letter text box enabled
 * in step with the check boxes. SelectedOptions folds the six section boxes into PrintOptions
 * flags. The caller reads the properties after the dialog returns.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Zeta.EnterpriseLibrary.Common;
using Caldedex.Vap.Runtime.BLL.Print;
using Caldedex.Vap.Runtime.Windows.Helper;

namespace Caldedex.Vap.Main.Forms
{
    public partial class PrintForm :WindowBase
    {
        public PrintForm()
            : base()
        {
            InitializeComponent();
            WindowHelper.DisableMaximize(this);
            WindowHelper.DisableMinimize(this);
        }

        public PrintForm(Window owner)
            : base(owner)
        {
            InitializeComponent();
            WindowHelper.DisableMaximize(this);
            WindowHelper.DisableMinimize(this);
        } 
        #region Events

        private void printFormLoaded(object sender, RoutedEventArgs e)
        {
            this.Title = ResMan["Vap.Print.DialogHeaderText"];
            // The date comes from the clock on every load and is never persisted, so it always
            // starts as today, zero-padded day.month.year.
            TextBoxDate.Text = DateTime.Now.ToString("dd.MM.yyyy");
            this.restoreSettings();
            // Must run after restoreSettings so the enabled states match the check box values just
            // restored.
            updateUI();
            e.Handled = true;
        }

        private void printFormClosed(object sender, EventArgs e)
        {
            // Runs whichever way the window closes, by Print, Close or the window frame, so
            // entries are kept even when the dialog is cancelled.
            this.persistSettings();
        }

        private void buttonPrintClick(object sender, RoutedEventArgs e)
        {
            // True tells the caller to print using the properties below.
            this.DialogResult = true;
            this.Close();

        }

        private void buttonCloseClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void checkBoxChecked(object sender, RoutedEventArgs e)
        {
            updateUI();
        }

        private void checkBoxUnchecked(object sender, RoutedEventArgs e)
        {
            updateUI();
        }

        private void addressTextBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextBox tb = (TextBox) sender;
            // Swallows Return once the box has five or more lines, capping the line breaks Enter
            // can add; other keys and pasted text are not checked here.
            if (tb != null && e.Key == Key.Return && tb.LineCount >= 5)
            {
                    e.Handled = true;
            }
        }
        #endregion

        #region Private Methodes

        private void updateUI()
        {
            // Comparing with true treats an unchecked and an indeterminate (null) box alike as
            // off.
            this.TextBoxCoverLetter.IsEnabled = this.CheckBoxCoverLetter.IsChecked == true;

            // Print needs at least one of the six content sections checked; the cover-letter box
            // alone doesn't enable it.
            this.ButtonPrint.IsEnabled = 
                this.CheckBoxDimensionsAndConnections.IsChecked == true ||
                this.CheckBoxPerformanceDataAndOperatingLimits.IsChecked == true ||
                this.CheckBoxPhoto.IsChecked == true ||
                this.CheckBoxScopeOfSupplyAndAccessories.IsChecked == true ||
                this.CheckBoxTablePerformanceData.IsChecked == true ||
                this.CheckBoxTechnicalData.IsChecked == true;
                

        }
        #endregion

        #region Properties

        public string ReturnAddress
        {
            get { return TextBoxReturnAddress.Text; }
        }

        public string ShortSign
        {
            get { return TextBoxShortSign.Text; }
        }

        public string DirectDial
        {
            get { return TextBoxDirectDial.Text; }
        }

        public string ReceiverAddress
        {
            get { return TextBoxReceiverAddress.Text; }
        }

        public string Subject
        {
            get { return TextBoxSubject.Text; }
        }

        public string Date
        {
            get { return TextBoxDate.Text; }
        }

        public bool CoverLetter
        {
            get { return this.CheckBoxCoverLetter.IsChecked == true; }
        }

        public string CoverLetterText
        {
            get { return TextBoxCoverLetter.Text; }
        }

        public PrintOptions SelectedOptions
        {
            get
            {
                // Each checked box ORs in its flag; for example, Photo and Technical data checked
                // give ProductImage | TechnicalData, and with none checked the result stays None.
                // The performance-data-and-operating-limits box maps to
                // PrintOptions.PerformanceData.
                PrintOptions result = PrintOptions.None;

                if (CheckBoxDimensionsAndConnections.IsChecked == true)
                {
                    result = result | PrintOptions.DimensionsAndConnections;
                }
                if (CheckBoxPerformanceDataAndOperatingLimits.IsChecked == true)
                {
                    result = result | PrintOptions.PerformanceData;
                }
                if(CheckBoxPhoto.IsChecked == true)
                {
                    result = result | PrintOptions.ProductImage;
                }
                if(CheckBoxScopeOfSupplyAndAccessories.IsChecked == true)
                {
                    result = result | PrintOptions.ScopeOfSupplyAndAccessories;
                }
                if(CheckBoxTablePerformanceData.IsChecked == true)
                {
                    result = result | PrintOptions.TablePerformanceData;
                }
                if(CheckBoxTechnicalData.IsChecked == true)
                {
                    result = result | PrintOptions.TechnicalData;
                }
                return result;
            }
        }

        #endregion

        #region Load/Save Settings
        /// <summary>
        /// Keys follow PrintForm.&lt;control&gt;.&lt;property&gt;; text fields default to empty,
        /// the cover letter to off and the six sections to on, so a first run has every section
        /// selected.
        /// </summary>
        protected override void restoreSettings()
        {
            base.restoreSettings();
            HostSettings s = Host.Current.Settings;

            TextBoxReturnAddress.Text = s.GetValueOrDefault("PrintForm.TextBoxReturnAddress.Text", string.Empty);
            TextBoxShortSign.Text = s.GetValueOrDefault("PrintForm.TextBoxShortSign.Text", string.Empty);
            TextBoxDirectDial.Text = s.GetValueOrDefault("PrintForm.TextBoxDirectDial.Text", string.Empty);
            
            TextBoxCoverLetter.Text = s.GetValueOrDefault("PrintForm.TextBoxCoverLetter.Text", string.Empty);
            // Check states are stored as text and parsed back through ConvertHelper.ToBoolean.
            CheckBoxCoverLetter.IsChecked = ConvertHelper.ToBoolean(s.GetValueOrDefault("PrintForm.CheckBoxCoverLetter.IsChecked", "false"));

            TextBoxReceiverAddress.Text = s.GetValueOrDefault("PrintForm.TextBoxReceiverAddress.Text", string.Empty);
            TextBoxSubject.Text = s.GetValueOrDefault("PrintForm.TextBoxSubject.Text", string.Empty);

            CheckBoxDimensionsAndConnections.IsChecked = ConvertHelper.ToBoolean(s.GetValueOrDefault("PrintForm.CheckBoxDimensionsAndConnections.IsChecked", "true"));
            CheckBoxPerformanceDataAndOperatingLimits.IsChecked = ConvertHelper.ToBoolean(s.GetValueOrDefault("PrintForm.CheckBoxPerformanceDataAndOperatingLimits.IsChecked", "true"));
            CheckBoxPhoto.IsChecked = ConvertHelper.ToBoolean(s.GetValueOrDefault("PrintForm.CheckBoxPhoto.IsChecked", "true"));
            CheckBoxScopeOfSupplyAndAccessories.IsChecked = ConvertHelper.ToBoolean(s.GetValueOrDefault("PrintForm.CheckBoxScopeOfSupplyAndAccessories.IsChecked", "true"));
            CheckBoxTablePerformanceData.IsChecked = ConvertHelper.ToBoolean(s.GetValueOrDefault("PrintForm.CheckBoxTablePerformanceData.IsChecked", "true"));
            CheckBoxTechnicalData.IsChecked = ConvertHelper.ToBoolean(s.GetValueOrDefault("PrintForm.CheckBoxTechnicalData.IsChecked", "true"));


        }

        protected override void persistSettings()
        {
            base.persistSettings();
            HostSettings s = Host.Current.Settings;
            // Mirrors restoreSettings key by key; the date field is not saved.
            s.SetValue("PrintForm.TextBoxReturnAddress.Text", TextBoxReturnAddress.Text);
            s.SetValue("PrintForm.TextBoxShortSign.Text", TextBoxShortSign.Text);
            s.SetValue("PrintForm.TextBoxDirectDial.Text", TextBoxDirectDial.Text);

            s.SetValue("PrintForm.TextBoxCoverLetter.Text", TextBoxCoverLetter.Text);
            // GetValueOrDefault turns an indeterminate state into false before the bool is written
            // as text for restoreSettings to read back.
            s.SetValue("PrintForm.CheckBoxCoverLetter.IsChecked", CheckBoxCoverLetter.IsChecked.GetValueOrDefault().ToString());

            s.SetValue("PrintForm.TextBoxReceiverAddress.Text", TextBoxReceiverAddress.Text);
            s.SetValue("PrintForm.TextBoxSubject.Text", TextBoxSubject.Text);

            s.SetValue("PrintForm.CheckBoxDimensionsAndConnections.IsChecked", CheckBoxDimensionsAndConnections.IsChecked.GetValueOrDefault().ToString());
            s.SetValue("PrintForm.CheckBoxPerformanceDataAndOperatingLimits.IsChecked", CheckBoxPerformanceDataAndOperatingLimits.IsChecked.GetValueOrDefault().ToString());
            s.SetValue("PrintForm.CheckBoxPhoto.IsChecked", CheckBoxPhoto.IsChecked.GetValueOrDefault().ToString());
            s.SetValue("PrintForm.CheckBoxScopeOfSupplyAndAccessories.IsChecked", CheckBoxScopeOfSupplyAndAccessories.IsChecked.GetValueOrDefault().ToString());
            s.SetValue("PrintForm.CheckBoxTablePerformanceData.IsChecked", CheckBoxTablePerformanceData.IsChecked.GetValueOrDefault().ToString());
            s.SetValue("PrintForm.CheckBoxTechnicalData.IsChecked", CheckBoxTechnicalData.IsChecked.GetValueOrDefault().ToString());
        } 
        #endregion
    }
}
