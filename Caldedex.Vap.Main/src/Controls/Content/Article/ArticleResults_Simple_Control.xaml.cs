/*
 * Shows one set of calculation results as formatted text and exposes that text and the unit labels
 * through read-only properties. Load converts each value to the display unit, formats it and
 * writes it into a text box. The getters then read those text boxes back, so they reflect whatever
 * Load last wrote. A culture change from the application settings re-runs Load with the results it
 * last stored.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using Caldedex.Vap.Calculation;
using Caldedex.Vap.Calculation.Provider;
using Caldedex.Vap.Calculation.Units;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Code.Interfaces;
using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;

namespace Caldedex.Vap.Main.Controls.Content.Article {
  public partial class ArticleResultSimpleControl : IArticleResultControl {

    /// <summary>
    /// Holds the last argument passed to Load, null included, so a culture change can redraw the
    /// same values.
    /// </summary>
    private CalculationResults _results;

    #region Constructors

    public ArticleResultSimpleControl() {
      InitializeComponent();
      // The subscription lives as long as the application settings, so every culture switch
      // reaches this instance and re-formats its values.
      AppHost.Host.Current.Settings.CultureChanged+=hostSettingsOnCultureChanged;
    }

    #endregion

    private void hostSettingsOnCultureChanged(object sender, EventArgs e) {
      // Re-running Load repeats every unit conversion and ToString call, so both the units and the
      // number formatting follow the new culture.
      Load(_results);
    }

    public void Load(CalculationResults results) {
      _results=results;
      if ( results == null ) {
        // A null result clears all eight text boxes in one chained assignment and skips every
        // conversion below.
        TextBoxVerdichtungsendtemperatur.Text=TextBoxVerdampferkälteleistung.Text=TextBoxVerdichterkälteleistung.Text=TextBoxVerflüssigungsleistung.Text=TextBoxKälteleistungszahl.Text=TextBoxLeistungsaufname.Text=TextBoxMassenstrom.Text=TextBoxStromaufnahme.Text=null;
        return;
      }
      var Q0=UnitConverter.ConvertForDisplay(UnitType.RefrigerantCapacity,results.Qo_Verdampfer1);
      var Q0DE=UnitConverter.ConvertForDisplay(UnitType.RefrigerantCapacity,results.Qo_Verdichter1);
      var QcDE=UnitConverter.ConvertForDisplay(UnitType.RefrigerantCapacity,results.Qc);
      // Capacities above 999 show no decimals and smaller ones show two. For example, 1234.567
      // becomes 1,235 and 12.3456 becomes 12.35, with separators set by the culture.
      TextBoxVerdampferkälteleistung.Text=Q0.ToString(Q0 > 999 ? "N0" : "N2");
      TextBoxVerdichterkälteleistung.Text=Q0DE.ToString(Q0DE > 999 ? "N0" : "N2");
      TextBoxVerflüssigungsleistung.Text=QcDE.ToString(QcDE > 999 ? "N0" : "N2");
      TextBoxKälteleistungszahl.Text=results.COP.ToString("N2");
      TextBoxLeistungsaufname.Text=UnitConverter.ConvertForDisplay(UnitType.DrivePower,results.Pel1).ToString("N2");
      // Mass flow and current go through no unit conversion, so they show the raw result numbers
      // with three and two decimals.
      TextBoxMassenstrom.Text=results.RawResults.m_comp.ToString("N3");
      TextBoxStromaufnahme.Text=results.I1.ToString("N2");
      TextBoxVerdichtungsendtemperatur.Text=UnitConverter.ConvertForDisplay(UnitType.Temperature,results.Tv2).ToString("N1");
    }

    /// <summary>
    /// The setter hides or shows the label and its panel together, while the getter reports only
    /// the label.
    /// </summary>
    public Visibility VisibilityCurrent {
      get {
        return LabelStromaufnahme.Visibility;
      }
      set {
        LabelStromaufnahme.Visibility=StackPanelStromaufnahme.Visibility=value;
      }
    }

    /// <summary>
    /// Label, value panel and info control switch together, and the getter reads only the label.
    /// </summary>
    public Visibility VisibilityVerdichtungsendtemperatur {
      get {
        return LabelVerdichtungsendtemperatur.Visibility;
      }
      set {
        LabelVerdichtungsendtemperatur.Visibility=StackPanelVerdichtungsendtemperatur.Visibility=InfoControlVerdichtungsendtemperatur.Visibility=value;
      }
    }

    public object Verdichterkälteleistung1 {
      get { return TextBoxVerdichterkälteleistung.Text; }
    }

    /// <summary>
    /// Each ...2 member returns null and each ...Total returns the same text as its ...1 member,
    /// because this control shows only a single value per quantity.
    /// </summary>
    public object Verdichterkälteleistung2 {
      get { return null; }
    }

    public object VerdichterkälteleistungTotal {
      get { return TextBoxVerdichterkälteleistung.Text; }
    }

    public object VerdichterkälteleistungUnit {
      get { return UnitLiteralVerdichterkälteleistung.Value; }
    }

    public object Verdampferkälteleistung1 {
      get { return TextBoxVerdampferkälteleistung.Text; }
    }

    public object Verdampferkälteleistung2 {
      get { return null; }
    }

    public object VerdampferkälteleistungTotal {
      get { return TextBoxVerdampferkälteleistung.Text; }
    }

    public object VerdampferkälteleistungUnit {
      get { return UnitLiteralVerdampferkälteleistung.Value; }
    }

    public object Leistungsaufname1 {
      get { return TextBoxLeistungsaufname.Text; }
    }

    public object Leistungsaufname2 {
      get { return null; }
    }

    public object LeistungsaufnameTotal {
      get { return Leistungsaufname1; }
    }

    public object LeistungsaufnameUnit {
      get { return UnitLiteralLeistungsaufname.Value; }
    }

    public object Stromaufnahme1 {
      get { return TextBoxStromaufnahme.Text; }
    }

    public object Stromaufnahme2 {
      get { return null; }
    }

    public object StromaufnahmeTotal {
      get { return Stromaufnahme1; }
    }

    public object StromaufnahmeUnit {
      get { return UnitLiteralStromaufnahme.Value; }
    }

    public object Kaelteleistungszahl {
      get { return TextBoxKälteleistungszahl.Text; }
    }

    public object Verfluessigungsleistung {
      get { return TextBoxVerflüssigungsleistung.Text; }
    }

    public object VerfluessigungsleistungUnit {
      get { return UnitLiteralVerflüssigungsleistung.Value; }
    }

    public object Massenstrom {
      get { return TextBoxMassenstrom.Text; }
    }

    public object MassenstromUnit {
      get { return UnitLiteralMassenstrom.Value; }
    }

    /// <summary>
    /// Always null, because this control has no field for this value.
    /// </summary>
    public object TemperaturZwischenkühleraustritt {
      get { return null; }
    }

    public object Verdichtungsendtemperatur {
      get { return TextBoxVerdichtungsendtemperatur.Text; }
    }

  }
}
