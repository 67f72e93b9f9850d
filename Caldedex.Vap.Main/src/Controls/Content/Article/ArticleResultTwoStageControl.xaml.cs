/*
 * Shows one set of calculation results as formatted text and hands those strings and their unit
 * literals back through the IArticleResultControl properties. Load converts selected values for
 * display, formats them and keeps the results object. The culture-change handler registered in the
 * constructor calls Load again with that stored object, so the text is rebuilt when the culture
 * changes. Every property ending in 2 returns null, and each total returns the same text as its
 * first value.
 */
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Code.Interfaces;
using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Caldedex.Vap.Main.Controls.Content.Article
{
    /// <summary>
    /// Interaktionslogik für ArticleResultTwoStageControl.xaml
    /// </summary>
    public partial class ArticleResultTwoStageControl : UserControlBase, IArticleResultControl
    {
        #region Fields

        /// <summary>
        /// Last argument passed to Load, null included; it is kept so the culture-change handler
        /// can redraw the same values.
        /// </summary>
        private Calculation.CalculationResults _results;

        #endregion Fields

        #region Constructors

        public ArticleResultTwoStageControl()
        {
            InitializeComponent();

            // Registered once per instance; each time the event is raised, Load runs again with
            // the stored results.
            AppHost.Host.Current.Settings.CultureChanged += hostSettingsOnCultureChanged;
        }

        #endregion Constructors

        #region Properties

        public Visibility VisibilityCurrent
        {
            get
            {
                return LabelStromaufnahme.Visibility;
            }

            set
            {
                // Label and panel share one visibility, so setting this shows or hides both
                // Stromaufnahme elements at once, while the getter reads only the label.
                LabelStromaufnahme.Visibility = StackPanelStromaufnahme.Visibility = value;
            }
        }

        public Visibility VisibilityVerdichtungsendtemperatur
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the displayed, already formatted string rather than a number, so callers get
        /// whatever Load last wrote, including null after Load(null).
        /// </summary>
        public object Verdichterkälteleistung1
        {
            get
            {
                return TextBoxVerdichterkälteleistung.Text;
            }
        }

        /// <summary>
        /// This and every other property ending in 2 returns null, because Load fills only one
        /// field per quantity.
        /// </summary>
        public object Verdichterkälteleistung2
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the text box directly and so gives the same string as Verdichterkälteleistung1;
        /// the other totals reach the same result by returning their first property.
        /// </summary>
        public object VerdichterkälteleistungTotal
        {
            get
            {
                return TextBoxVerdichterkälteleistung.Text;
            }
        }

        /// <summary>
        /// Unit properties return the unit literal controls' Value whether or not Load has run.
        /// </summary>
        public object VerdichterkälteleistungUnit
        {
            get
            {
                return UnitLiteralVerdichterkälteleistung.Value;
            }
        }

        public object Verdampferkälteleistung1
        {
            get
            {
                return TextBoxVerdampferkälteleistung.Text;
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
                return Verdampferkälteleistung1;
            }
        }

        public object VerdampferkälteleistungUnit
        {
            get
            {
                return UnitLiteralVerdampferkälteleistung.Value;
            }
        }

        public object Leistungsaufname1
        {
            get
            {
                return TextBoxLeistungsaufname.Text;
            }
        }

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
                return Leistungsaufname1;
            }
        }

        public object LeistungsaufnameUnit
        {
            get
            {
                return UnitLiteralLeistungsaufname.Value;
            }
        }

        public object Stromaufnahme1
        {
            get
            {
                return TextBoxStromaufnahme.Text;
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
                return Stromaufnahme1;
            }
        }

        public object StromaufnahmeUnit
        {
            get
            {
                return UnitLiteralStromaufnahme.Value;
            }
        }

        public object Kaelteleistungszahl
        {
            get
            {
                return TextBoxKälteleistungszahl.Text;
            }
        }

        public object Verfluessigungsleistung
        {
            get
            {
                return TextBoxVerflüssigungsleistung.Text;
            }
        }

        public object VerfluessigungsleistungUnit
        {
            get
            {
                return UnitLiteralVerflüssigungsleistung.Value;
            }
        }

        public object Massenstrom
        {
            get
            {
                return TextBoxMassenstrom.Text;
            }
        }

        public object MassenstromUnit
        {
            get
            {
                return UnitLiteralMassenstrom.Value;
            }
        }

        public object TemperaturZwischenkühleraustritt
        {
            get
            {
                return TextBoxTemperaturZwischenkühleraustritt.Text;
            }
        }

        /// <summary>
        /// Always null, since Load fills no field for this value.
        /// </summary>
        public object Verdichtungsendtemperatur
        {
            get
            {
                return null;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Writes all eight text boxes on every call, so no value from earlier results is left
        /// behind.
        /// </summary>
        public void Load(Calculation.CalculationResults results)
        {
            _results = results;

            // Null clears every field instead of throwing, which also covers a culture change
            // before any results arrive.
            if (results == null)
            {
                TextBoxVerdampferkälteleistung.Text = TextBoxVerdichterkälteleistung.Text = TextBoxKälteleistungszahl.Text = TextBoxLeistungsaufname.Text = TextBoxVerflüssigungsleistung.Text =
                TextBoxMassenstrom.Text = TextBoxStromaufnahme.Text = TextBoxTemperaturZwischenkühleraustritt.Text = null;
            }
            else
            {
                // The three capacities use the RefrigerantCapacity conversion and are unboxed to
                // double so they can be compared with 999 below.
                var verdampferkälteleistung = (double)Calculation.Units.UnitConverter.ConvertForDisplay(Calculation.Units.UnitType.RefrigerantCapacity, results.Qo_Verdampfer1);
                var verdichterkälteleistung = (double)Calculation.Units.UnitConverter.ConvertForDisplay(Calculation.Units.UnitType.RefrigerantCapacity, results.Qo_Verdichter1);
                var verflüssigungsleistung = (double)Calculation.Units.UnitConverter.ConvertForDisplay(Calculation.Units.UnitType.RefrigerantCapacity, results.Qc);

                // Values above 999 drop their decimals: 1234.567 shows as 1,235 under en-US and
                // 12.3456 as 12.35. A negative value never passes the threshold, so -1500 gets N2
                // and shows as -1,500.00. Separators come from the current culture.
                TextBoxVerdampferkälteleistung.Text = verdampferkälteleistung.ToString(verdampferkälteleistung > 999 ? "N0" : "N2");
                TextBoxVerdichterkälteleistung.Text = verdichterkälteleistung.ToString(verdichterkälteleistung > 999 ? "N0" : "N2");
                TextBoxVerflüssigungsleistung.Text = verflüssigungsleistung.ToString(verflüssigungsleistung > 999 ? "N0" : "N2");
                // COP gets no unit conversion and always keeps two decimals.
                TextBoxKälteleistungszahl.Text = results.COP.ToString("N2");
                TextBoxLeistungsaufname.Text = ((double)Calculation.Units.UnitConverter.ConvertForDisplay(Calculation.Units.UnitType.DrivePower, results.Pel1)).ToString("N2");
                // m_comp is read from RawResults with three decimals and no display conversion,
                // unlike the values above; I1 below is also shown unconverted.
                TextBoxMassenstrom.Text = results.RawResults.m_comp.ToString("N3");
                TextBoxStromaufnahme.Text = results.I1.ToString("N2");
                // TFUA goes through the Temperature conversion before formatting.
                TextBoxTemperaturZwischenkühleraustritt.Text = ((double)Calculation.Units.UnitConverter.ConvertForDisplay(Calculation.Units.UnitType.Temperature, results.TFUA)).ToString("N2");
            }
        }

        private void hostSettingsOnCultureChanged(object sender, EventArgs e)
        {
            // Rebuilds every string with the formatting of the culture now in effect; with no
            // stored results it clears the fields.
            Load(_results);
        }

        #endregion Methods
    }
}
