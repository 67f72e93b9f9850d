/*
 * Shows one set of refrigeration calculation results as formatted text and exposes those texts and
 * their unit labels through the IArticleResultControl properties. Load converts each value for
 * display, writes it into its text box and keeps the results object. The host's culture-change
 * event calls Load again with that stored object, so every string is rebuilt. Most getters read
 * the text boxes back, so callers receive the formatted display strings rather than numbers. The
 * values ending in 2 are always null, and each total repeats the single first value.
 */
namespace Caldedex.Vap.Main.Controls.Content.Article
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Caldedex.Vap.Calculation;
    using Caldedex.Vap.Calculation.Provider;
    using Caldedex.Vap.Calculation.Units;
    using Caldedex.Vap.Main.Code.Base;
    using Caldedex.Vap.Main.Code.Interfaces;
    using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;

    public partial class ArticleResultOpenControl : UserControlBase, IArticleResultControl
    {
        #region Fields

        /// <summary>
        /// Last results passed to Load, possibly null; it is kept only so the culture-change
        /// handler can render them again.
        /// </summary>
        private CalculationResults _results;

        #endregion

        #region Constructors and Destructors

        public ArticleResultOpenControl()
        {
            this.InitializeComponent();
            // Subscribes to the application-wide settings so that a culture switch re-runs Load on
            // this control.
            AppHost.Host.Current.Settings.CultureChanged += this.hostSettingsOnCultureChanged;
        }

        #endregion

        #region Public Properties

        public object Kaelteleistungszahl
        {
            get
            {
                // Returns the COP string exactly as Load formatted it, with two decimals in the
                // current culture, not a number.
                return this.TextBoxKälteleistungszahl.Text;
            }
        }

        public object Leistungsaufname1
        {
            get
            {
                return this.TextBoxLeistungsaufname.Text;
            }
        }

        /// <summary>
        /// This control shows a single stage, so every second-stage value is null.
        /// </summary>
        public object Leistungsaufname2
        {
            get
            {
                return null;
            }
        }

        public object LeistungsaufnameTotal
        {
            get
            {
                // The total is the first-stage text, because no second value is added to it.
                return this.Leistungsaufname1;
            }
        }

        public object LeistungsaufnameUnit
        {
            get
            {
                return this.UnitLiteralLeistungsaufname.Value;
            }
        }

        public object Massenstrom
        {
            get
            {
                return this.TextBoxMassenstrom.Text;
            }
        }

        public object MassenstromUnit
        {
            get
            {
                return this.UnitLiteralMassenstrom.Value;
            }
        }

        public object Stromaufnahme1
        {
            get
            {
                // Reads the torque text box, which Load fills from results.M with no unit
                // conversion.
                return this.TextBoxTorque.Text;
            }
        }

        public object Stromaufnahme2
        {
            get
            {
                return null;
            }
        }

        public object StromaufnahmeTotal
        {
            get
            {
                return this.Stromaufnahme1;
            }
        }

        public object StromaufnahmeUnit
        {
            get
            {
                // Unit label that belongs to the torque field.
                return this.UnitLiteralTorque.Value;
            }
        }

        public object TemperaturZwischenkühleraustritt
        {
            get
            {
                return null;
            }
        }

        public object Verdampferkälteleistung1
        {
            get
            {
                return this.TextBoxVerdampferkälteleistung.Text;
            }
        }

        public object Verdampferkälteleistung2
        {
            get
            {
                return null;
            }
        }

        public object VerdampferkälteleistungTotal
        {
            get
            {
                return this.Verdampferkälteleistung1;
            }
        }

        public object VerdampferkälteleistungUnit
        {
            get
            {
                return this.UnitLiteralVerdampferkälteleistung.Value;
            }
        }

        public object Verdichterkälteleistung1
        {
            get
            {
                return this.TextBoxVerdichterkälteleistung.Text;
            }
        }

        public object Verdichterkälteleistung2
        {
            get
            {
                return null;
            }
        }

        public object VerdichterkälteleistungTotal
        {
            get
            {
                // Reads the text box directly, which gives the same string as
                // Verdichterkälteleistung1.
                return this.TextBoxVerdichterkälteleistung.Text;
            }
        }

        public object VerdichterkälteleistungUnit
        {
            get
            {
                return this.UnitLiteralVerdichterkälteleistung.Value;
            }
        }

        public object Verdichtungsendtemperatur
        {
            get
            {
                return this.TextBoxVerdichtungsendtemperatur.Text;
            }
        }

        /// <summary>
        /// A plain stored value; nothing in this class applies it to an element.
        /// </summary>
        public Visibility VisibilityCurrent { get; set; }

        public Visibility VisibilityVerdichtungsendtemperatur
        {
            get
            {
                // Only the label is read; the setter keeps the label, panel and info control
                // equal, so the label stands for all three.
                return this.LabelVerdichtungsendtemperatur.Visibility;
            }

            set
            { this.LabelVerdichtungsendtemperatur.Visibility =
                  this.StackPanelVerdichtungsendtemperatur.Visibility =
                  this.InfoControlVerdichtungsendtemperatur.Visibility = value;
            }
        }

        public object Verfluessigungsleistung
        {
            get
            {
                return this.TextBoxVerflüssigungsleistung.Text;
            }
        }

        public object VerfluessigungsleistungUnit
        {
            get
            {
                return this.UnitLiteralVerflüssigungsleistung.Value;
            }
        }

        #endregion

        #region Public Methods and Operators

        public void Load(CalculationResults results)
        {
            // Stored before the null check, so a later culture change reproduces the cleared state
            // as well.
            this._results = results;

            if (results == null)
            {
                // Null results blank all eight text boxes; the unit properties are left unchanged.
                this.TextBoxVerdampferkälteleistung.Text =
                    this.TextBoxVerdichterkälteleistung.Text =
                    this.TextBoxVerflüssigungsleistung.Text =
                    this.TextBoxKälteleistungszahl.Text =
                    this.TextBoxLeistungsaufname.Text =
                    this.TextBoxMassenstrom.Text =
                    this.TextBoxTorque.Text =
                    this.TextBoxVerdichtungsendtemperatur.Text
                        = null;
            }
            else
            {
                // All three capacities go through the same RefrigerantCapacity conversion, so they
                // share one display unit.
                var verdampferkälteleistung = UnitConverter.ConvertForDisplay(UnitType.RefrigerantCapacity, results.Qo_Verdampfer1);
                var verdichterkälteleistung = UnitConverter.ConvertForDisplay(UnitType.RefrigerantCapacity, results.Qo_Verdichter1);
                var verflüssigungsleistung = UnitConverter.ConvertForDisplay(UnitType.RefrigerantCapacity, results.Qc);

                // Large capacities drop their decimals: a converted 1234.567 becomes "1,235" with
                // N0, while 999 or less keeps two decimals, so 42.1 shows as "42.10". The
                // separators follow the current culture.
                this.TextBoxVerdampferkälteleistung.Text
                    = verdampferkälteleistung.ToString(verdampferkälteleistung > 999 ? "N0" : "N2");
                this.TextBoxVerdichterkälteleistung.Text
                    = verdichterkälteleistung.ToString(verdichterkälteleistung > 999 ? "N0" : "N2");
                this.TextBoxVerflüssigungsleistung.Text
                    = verflüssigungsleistung.ToString(verflüssigungsleistung > 999 ? "N0" : "N2");

                this.TextBoxKälteleistungszahl.Text = results.COP.ToString("N2");
                this.TextBoxLeistungsaufname.Text = UnitConverter.ConvertForDisplay(UnitType.DrivePower, results.Pel1)
                    .ToString("N2");
                // The mass flow is read raw from RawResults, without unit conversion, and shown
                // with three decimals.
                this.TextBoxMassenstrom.Text = results.RawResults.m_comp.ToString("N3");
                this.TextBoxTorque.Text = results.M.ToString("N2");

                // Tv2 is converted to the display temperature unit and shown with one decimal.
                this.TextBoxVerdichtungsendtemperatur.Text = UnitConverter.ConvertForDisplay(UnitType.Temperature, results.Tv2).ToString("N1");
            }
        }

        #endregion

        #region Methods

        private void hostSettingsOnCultureChanged(object sender, EventArgs eventArgs)
        {
            // Reloads from the stored results so values and number formats are rebuilt; if they
            // are null, the boxes are cleared again.
            this.Load(this._results);
        }

        #endregion
    }
}
