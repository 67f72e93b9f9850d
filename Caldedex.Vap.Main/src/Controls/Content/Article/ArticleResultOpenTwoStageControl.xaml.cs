/*
 * Shows one set of calculation results as formatted text and exposes those texts through
 * IArticleResultControl. Load keeps the results, converts capacities, drive power and temperature
 * to display units, and writes them into the text boxes. When the host culture changes, Load runs
 * again on the stored results so the numbers are reformatted. The interface getters read back what
 * the last Load wrote, or the unit literals from the layout. The properties ending in 2, and
 * Verdichtungsendtemperatur, return null, while each Total property returns the same text as its
 * first value.
 */
using System.Windows;
using Caldedex.Vap.Calculation;
using Caldedex.Vap.Calculation.Provider;
using Caldedex.Vap.Calculation.Units;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Code.Interfaces;
using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;

namespace Caldedex.Vap.Main.Controls.Content.Article
{
    /// <summary>
    /// Interaction logic for ArticleResultOpenTwoStageControl.xaml
    /// </summary>
    public partial class ArticleResultOpenTwoStageControl : IArticleResultControl
    {
        /// <summary>
        /// Last results passed to Load, possibly null; the culture handler needs them to redisplay.
        /// </summary>
        private CalculationResults _results;

        public ArticleResultOpenTwoStageControl()
        {
            InitializeComponent();

            // The settings object raises this for every culture switch, and each switch triggers a
            // full reload of this control.
            AppHost.Host.Current.Settings.CultureChanged += hostSettingsOnCultureChanged;
        }

        private void hostSettingsOnCultureChanged(object sender, System.EventArgs e)
        {
            // If no results have been loaded yet, this is Load(null), which just clears the boxes.
            Load(_results);
        }

        public void Load(CalculationResults results)
        {
            _results = results;

            // Null results clear all eight text boxes through one chained assignment and skip
            // every conversion.
            if (results == null)
            {
                TextBoxKälteleistungszahl.Text = TextBoxLeistungsaufname.Text = TextBoxMassenstrom.Text = TextBoxTorque.Text = TextBoxVerdampferkälteleistung.Text = TextBoxVerdichterkälteleistung.Text = TextBoxVerflüssigungsleistung.Text = TextBoxTemperaturZwischenkühleraustritt.Text = null;
                return;
            }

            // Values are converted to the display unit before formatting, so the 999 threshold
            // below applies to the number the user actually sees.
            double verdampferLeistung = UnitConverter.ConvertForDisplay(UnitType.RefrigerantCapacity, results.Qo_Verdampfer1);
            double verdichteterLeistung = UnitConverter.ConvertForDisplay(UnitType.RefrigerantCapacity, results.Qo_Verdichter1);
            double verflüssigungsLeistung = UnitConverter.ConvertForDisplay(UnitType.RefrigerantCapacity, results.Qc);

            // Above 999 the value is shown without decimals, otherwise with two, for example
            // 1234.6 as "1,235" and 12.3 as "12.30" in en-US; N formats use the current culture's
            // separators.
            TextBoxVerdampferkälteleistung.Text = verdampferLeistung.ToString(verdampferLeistung > 999 ? "N0" : "N2");
            TextBoxVerdichterkälteleistung.Text = verdichteterLeistung.ToString(verdichteterLeistung > 999 ? "N0" : "N2");
            TextBoxVerflüssigungsleistung.Text = verflüssigungsLeistung.ToString(verflüssigungsLeistung > 999 ? "N0" : "N2");
            
            TextBoxKälteleistungszahl.Text = results.COP.ToString("N2");
            TextBoxLeistungsaufname.Text = UnitConverter.ConvertForDisplay(UnitType.DrivePower, results.Pel1).ToString("N2");
            // Mass flow comes straight from the raw results with three decimals and no unit
            // conversion, as does the torque value two lines below with two decimals.
            TextBoxMassenstrom.Text = results.RawResults.m_comp.ToString("N3");
            TextBoxTorque.Text = results.M.ToString("N2");
            TextBoxTemperaturZwischenkühleraustritt.Text = UnitConverter.ConvertForDisplay(UnitType.Temperature, results.TFUA).ToString("N2");
        }


        public Visibility VisibilityCurrent { get; set; }

        public Visibility VisibilityVerdichtungsendtemperatur { get; set; }

        #region Implementation of IArticleResultControl

        /// <summary>
        /// Interface values are the formatted strings from the text boxes, not numbers, so they are
        /// only meaningful after Load has run.
        /// </summary>
        public object Verdichterkälteleistung1
        {
            get { return TextBoxVerdichterkälteleistung.Text; }
        }

        /// <summary>
        /// This control holds a single value set, so every second-stage value is null.
        /// </summary>
        public object Verdichterkälteleistung2
        {
            get { return null; }
        }

        /// <summary>
        /// The total is the same text as the single value.
        /// </summary>
        public object VerdichterkälteleistungTotal
        {
            get { return TextBoxVerdichterkälteleistung.Text; }
        }

        public object VerdichterkälteleistungUnit
        {
            // Unit text is taken from the unit literal element defined in the layout.
            get { return UnitLiteralVerdichterkälteleistung.Value; }
        }

        public object Verdampferkälteleistung1
        {
            get { return TextBoxVerdampferkälteleistung.Text; }
        }

        public object Verdampferkälteleistung2
        {
            get { return null; }
        }

        public object VerdampferkälteleistungTotal
        {
            get { return Verdampferkälteleistung1; }
        }

        public object VerdampferkälteleistungUnit
        {
            get { return UnitLiteralVerdampferkälteleistung.Value; }
        }

        public object Leistungsaufname1
        {
            get { return TextBoxLeistungsaufname.Text; }
        }

        public object Leistungsaufname2
        {
            get { return null; }
        }

        public object LeistungsaufnameTotal
        {
            get { return Leistungsaufname1; }
        }

        public object LeistungsaufnameUnit
        {
            get { return UnitLiteralLeistungsaufname.Value; }
        }

        public object Stromaufnahme1
        {
            get { return TextBoxTorque.Text; }
        }

        public object Stromaufnahme2
        {
            get { return null; }
        }

        public object StromaufnahmeTotal
        {
            get { return Stromaufnahme1; }
        }

        public object StromaufnahmeUnit
        {
            get { return UnitLiteralTorque.Value; }
        }

        public object Kaelteleistungszahl
        {
            get { return TextBoxKälteleistungszahl.Text; }
        }

        public object Verfluessigungsleistung
        {
            get { return TextBoxVerflüssigungsleistung.Text; }
        }

        public object VerfluessigungsleistungUnit
        {
            get { return UnitLiteralVerflüssigungsleistung.Value; }
        }

        public object Massenstrom
        {
            get { return TextBoxMassenstrom.Text; }
        }

        public object MassenstromUnit
        {
            get { return UnitLiteralMassenstrom.Value; }
        }


        public object TemperaturZwischenkühleraustritt
        {
            get { return TextBoxTemperaturZwischenkühleraustritt.Text; }
        }

        public object Verdichtungsendtemperatur
        {
            get { return null; }
        }

        #endregion
    }
}
