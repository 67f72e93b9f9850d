/*
 * Shows the results of a CO2 calculation in a set of text boxes. Load stores the results, converts
 * the capacities and drive power to display units, formats every value as culture-dependent text,
 * and relabels the heat-rejection row according to the high-side pressure. The interface
 * properties read that formatted text back from the boxes, so they reflect the last Load. The
 * members ending in 2 return null. A culture change reruns Load with the stored results so that
 * formats and labels follow the new settings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Caldedex.Vap.Calculation.Formula;
using Caldedex.Vap.Calculation;
using Caldedex.Vap.Calculation.Provider;
using Caldedex.Vap.Calculation.Units;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Code.Interfaces;
using Caldedex.Vap.Main.Code.Localization;
using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;

namespace Caldedex.Vap.Main.Controls.Content.Article
{
    public partial class ArticleResultCo2TControl : UserControlBase, IArticleResultControl
    {
        #region Constructor

        public ArticleResultCo2TControl()
        {
            this.InitializeComponent();
            // The handler reloads the cached results whenever the host culture changes.
            AppHost.Host.Current.Settings.CultureChanged += hostSettingsOnCultureChanged;
        }

        private void hostSettingsOnCultureChanged(object sender, System.EventArgs e)
        {
            // If Load has not yet received results, _results is null and this call just clears the
            // boxes.
            Load(this._results);
        }

        #endregion

        /// <summary>
        /// Holds the last value passed to Load, so that a culture change can reformat it.
        /// </summary>
        CalculationResults _results;

        #region Implementation of IArticleResultControl

        public void Load(CalculationResults results)
        {
            // The value is stored before the null check so that a later culture change repeats the
            // clearing as well.
            this._results = results;

            if (results == null)
            {
                // Only the seven value boxes are cleared. The heat-rejection label keeps whatever
                // binding it last had.
                TextBoxKälteleistungszahl.Text = TextBoxLeistungsaufname.Text = TextBoxMassenstrom.Text = TextBoxStromaufnahme.Text =
                    TextBoxVerdampferkälteleistung.Text = TextBoxVerdichterkälteleistung.Text =
                    TextBoxVerflüssigungsleistung.Text = null;
                return;
            }

            // The values are converted before formatting, so the 999 threshold below applies to
            // the number the user sees.
            var qo = UnitConverter.ConvertForDisplay(UnitType.RefrigerantCapacity, results.Qo_Verdampfer1);
            var qoV = UnitConverter.ConvertForDisplay(UnitType.RefrigerantCapacity, results.Qo_Verdichter1);
            var qc = UnitConverter.ConvertForDisplay(UnitType.RefrigerantCapacity, results.Qc);

            // Values above 999 drop their decimals. For example, 1234.567 shows as 1,235 and
            // 12.346 shows as 12.35, with separators set by the current culture.
            TextBoxVerdampferkälteleistung.Text = qo.ToString(qo > 999 ? "N0" : "N2");
            TextBoxVerdichterkälteleistung.Text = qoV.ToString(qoV > 999 ? "N0" : "N2");
            TextBoxVerflüssigungsleistung.Text = qc.ToString(qc > 999 ? "N0" : "N2");

            TextBoxKälteleistungszahl.Text = results.COP.ToString("N2");
            TextBoxLeistungsaufname.Text = UnitConverter.ConvertForDisplay(UnitType.DrivePower, results.Pel1).ToString("N2");
            // The mass flow goes out without unit conversion, at three decimals. The COP and the
            // current are not converted either.
            TextBoxMassenstrom.Text = results.RawResults.m_comp.ToString("N3");
            TextBoxStromaufnahme.Text = results.I1.ToString("N2");

            // A high-side pressure PHD above the refrigerant's critical pressure selects the
            // Gaskühlerleistung text, and anything else selects Verflüssigungsleistung. Binding to
            // a localized value lets the label follow the language.
            if (results.PHD > CO2.pKrit(results.CapacityData.VapRefrigerant.Ashrae))
                TextBlockVerflüssigungsleistung.SetBinding(TextBlock.TextProperty,
                    new Binding("Value") { Source = new TextLocalizationValue("Vap.General.Gaskühlerleistung") });
            else
                TextBlockVerflüssigungsleistung.SetBinding(TextBlock.TextProperty,
                    new Binding("Value")
                    { Source = new TextLocalizationValue("Vap.General.Verflüssigungsleistung") });
        }

        public Visibility VisibilityCurrent
        {
            // The getter reads only the label, while the setter changes both the label and the
            // panel together.
            get { return LabelStromaufnahme.Visibility; }
            set { LabelStromaufnahme.Visibility = StackPanelStromaufnahme.Visibility = value; }
        }

        public Visibility VisibilityVerdichtungsendtemperatur
        {
            // This control has no such row, so the getter always reports Collapsed and assignments
            // are ignored.
            get { return Visibility.Collapsed; }
            set { }
        }

        /// <summary>
        /// Each value member returns the formatted string from its box, not a number. It is empty
        /// or null before Load or after a null Load.
        /// </summary>
        public object Verdichterkälteleistung1
        {
            get { return TextBoxVerdichterkälteleistung.Text; }
        }

        public object Verdichterkälteleistung2
        {
            get { return null; }
        }

        /// <summary>
        /// The total is the same text as the 1 member, since the 2 member is always null.
        /// </summary>
        public object VerdichterkälteleistungTotal
        {
            get { return TextBoxVerdichterkälteleistung.Text; }
        }

        public object VerdichterkälteleistungUnit
        {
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
            get { return TextBoxVerdampferkälteleistung.Text; }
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
            get { return TextBoxStromaufnahme.Text; }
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
            get { return UnitLiteralStromaufnahme.Value; }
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

        /// <summary>
        /// This control has no such value, so the member always returns null.
        /// </summary>
        public object TemperaturZwischenkühleraustritt
        {
            get { return null; }
        }

        public object Verdichtungsendtemperatur
        {
            get { return null; }
        }

        #endregion
    }
}
