/*
 * A WPF user control that shows calculation results as formatted text in boxes suffixed 1, 2 and
 * total, and hands those texts and their unit labels out through the IArticleResultControl
 * getters. Load stores the results, converts capacities, drive power and temperature with
 * UnitConverter.ConvertForDisplay, and writes the strings into named text boxes; passing null
 * clears them. A culture change on the host settings runs Load again with the stored results, so
 * the text is rebuilt. The interface getters read the text boxes back, so they return whatever
 * Load last wrote.
 */
using Caldedex.Vap.Calculation;
using Caldedex.Vap.Calculation.Provider;
using Caldedex.Vap.Calculation.Units;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Code.Interfaces;
using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Caldedex.Vap.Main.Controls.Content.Article
{
	public partial class ArticleResultDuplexControl : UserControlBase, IArticleResultControl
	{
		/// <summary>
		/// Last results passed to Load, kept so the culture handler can redraw; it is null until
		/// Load runs.
		/// </summary>
		private CalculationResults _results;

		public ArticleResultDuplexControl()
		{
			InitializeComponent();

			// Registered for each instance; the handler reloads whatever results are stored when
			// the event fires.
			AppHost.Host.Current.Settings.CultureChanged += hostSettingsOnCultureChanged;
		}

		private void hostSettingsOnCultureChanged(object sender, EventArgs e)
		{
			// If Load has not run yet, _results is null and this call clears every box.
			Load(_results);
		}

		public void Load(CalculationResults results)
		{
			// Stored before the null check, so a later culture change re-applies a cleared state
			// as well.
			_results = results;

			if (results == null)
			{
				// The chained assignment clears the same sixteen boxes that the non-null path
				// fills below.
				TextBoxKälteleistungszahl.Text =
				TextBoxLeistungsaufname1.Text =
				TextBoxLeistungsaufname2.Text =
				TextBoxLeistungsaufname.Text =
				TextBoxMassenstrom.Text =
				TextBoxStromaufnahme1.Text =
				TextBoxStromaufnahme2.Text =
				TextBoxStromaufnahme.Text =
				TextBoxVerdampferkälteleistung1.Text =
				TextBoxVerdampferkälteleistung2.Text =
				TextBoxVerdampferkälteleistung.Text =
				TextBoxVerdichterkälteleistung1.Text =
				TextBoxVerdichterkälteleistung2.Text =
				TextBoxVerdichterkälteleistung.Text =
				TextBoxVerflüssigungsleistung.Text =
				TextBoxVerdichtungsendtemperatur.Text = null;
				return;
			}

			// Capacities are converted first, so the precision choice below tests the displayed
			// value, not the raw one.
			double valueVerdampfer1 = UnitConverter.ConvertForDisplay(UnitType.RefrigerantCapacity, results.Qo_Verdampfer1);
			double valueVerdampfer2 = UnitConverter.ConvertForDisplay(UnitType.RefrigerantCapacity, results.Qo_Verdampfer2);
			double valueVerdampferTotal = UnitConverter.ConvertForDisplay(UnitType.RefrigerantCapacity, results.Qo_VerdampferTotal);

			double valueVerdichter1 = UnitConverter.ConvertForDisplay(UnitType.RefrigerantCapacity, results.Qo_Verdichter1);
			double valueVerdichter2 = UnitConverter.ConvertForDisplay(UnitType.RefrigerantCapacity, results.Qo_Verdichter2);
			double valueVerdichterTotal = UnitConverter.ConvertForDisplay(UnitType.RefrigerantCapacity, results.Qo_VerdichterTotal);

			double valueVerfluessigungsleistung = UnitConverter.ConvertForDisplay(UnitType.RefrigerantCapacity, results.Qc);

			// Values above 999 lose their decimals: in en-US, 1234.567 shows as "1,235" and 999.0
			// shows as "999.00".
			TextBoxVerdampferkälteleistung1.Text = valueVerdampfer1.ToString(valueVerdampfer1 > 999 ? "N0" : "N2");
			TextBoxVerdichterkälteleistung1.Text = valueVerdichter1.ToString(valueVerdichter1 > 999 ? "N0" : "N2");
			TextBoxVerdampferkälteleistung2.Text = valueVerdampfer2.ToString(valueVerdampfer2 > 999 ? "N0" : "N2");
			TextBoxVerdichterkälteleistung2.Text = valueVerdichter2.ToString(valueVerdichter2 > 999 ? "N0" : "N2");
			TextBoxVerdampferkälteleistung.Text = valueVerdampferTotal.ToString(valueVerdampferTotal > 999 ? "N0" : "N2");
			TextBoxVerdichterkälteleistung.Text = valueVerdichterTotal.ToString(valueVerdichterTotal > 999 ? "N0" : "N2");
			TextBoxVerflüssigungsleistung.Text = valueVerfluessigungsleistung.ToString(valueVerfluessigungsleistung > 999 ? "N0" : "N2");
			// The performance figure is shown without unit conversion, with two decimals.
			TextBoxKälteleistungszahl.Text = results.COP.ToString("N2");
			TextBoxLeistungsaufname1.Text = UnitConverter.ConvertForDisplay(UnitType.DrivePower, results.Pel1).ToString("N2");
			TextBoxLeistungsaufname2.Text = UnitConverter.ConvertForDisplay(UnitType.DrivePower, results.Pel2).ToString("N2");
			// Pel1 and Pel2 are added before conversion, so the total is converted once rather
			// than built from two rounded strings.
			TextBoxLeistungsaufname.Text = UnitConverter.ConvertForDisplay(UnitType.DrivePower, results.Pel1 + results.Pel2).ToString("N2");
			// Mass flow is read from the raw results and shown unconverted, with three decimals.
			TextBoxMassenstrom.Text = results.RawResults.m_comp.ToString("N3");
			// Currents get no unit conversion; the total in the third box is the plain sum of I1
			// and I2.
			TextBoxStromaufnahme1.Text = results.I1.ToString("N2");
			TextBoxStromaufnahme2.Text = results.I2.ToString("N2");
			TextBoxStromaufnahme.Text = (results.I1 + results.I2).ToString("N2");
			// The temperature is converted for display and shown with one decimal.
			TextBoxVerdichtungsendtemperatur.Text = UnitConverter.ConvertForDisplay(UnitType.Temperature, results.Tv2).ToString("N1");
		}

		/// <summary>
		/// The setter gives one value to six elements; the getter reads only the label, so it
		/// matches the group only while visibility changes go through this setter.
		/// </summary>
		public Visibility VisibilityCurrent
		{
			set
			{
				LabelStromaufnahme.Visibility =
				TextBoxStromaufnahme1.Visibility =
				TextBoxStromaufnahmeAdd.Visibility =
				TextBoxStromaufnahme2.Visibility =
				TextBoxStromaufnahmeResult.Visibility =
				StackPanelStromaufnahme.Visibility = value;
			}

			get
			{
				return LabelStromaufnahme.Visibility;
			}
		}

		/// <summary>
		/// Same pattern for the final-temperature label, panel and info control; the getter again
		/// reads only the label.
		/// </summary>
		public Visibility VisibilityVerdichtungsendtemperatur
		{
			set
			{
				LabelVerdichtungsendtemperatur.Visibility =
				StackPanelVerdichtungsendtemperatur.Visibility =
				InfoControlVerdichtungsendtemperatur.Visibility = value;
			}

			get
			{
				return LabelVerdichtungsendtemperatur.Visibility;
			}
		}

		#region IArticleResultControl

		/// <summary>
		/// These getters return display strings, not numbers, so callers get formatted text, or
		/// null after Load(null).
		/// </summary>
		public object Verdichterkälteleistung1
		{
			get { return TextBoxVerdichterkälteleistung1.Text; }
		}

		public object Verdichterkälteleistung2
		{
			get { return TextBoxVerdichterkälteleistung2.Text; }
		}

		public object VerdichterkälteleistungTotal
		{
			get { return TextBoxVerdichterkälteleistung.Text; }
		}

		/// <summary>
		/// Unit getters return the Value of the unit literal elements defined in the markup.
		/// </summary>
		public object VerdichterkälteleistungUnit
		{
			get { return UnitLiteralVerdichterkälteleistung.Value; }
		}

		public object Verdampferkälteleistung1
		{
			get { return TextBoxVerdampferkälteleistung1.Text; }
		}

		public object Verdampferkälteleistung2
		{
			get { return TextBoxVerdampferkälteleistung2.Text; }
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
			get { return TextBoxLeistungsaufname1.Text; }
		}

		public object Leistungsaufname2
		{
			get { return TextBoxLeistungsaufname2.Text; }
		}

		public object LeistungsaufnameTotal
		{
			get { return TextBoxLeistungsaufname.Text; }
		}

		public object LeistungsaufnameUnit
		{
			get { return UnitLiteralLeistungsaufname.Value; }
		}

		public object Stromaufnahme1
		{
			get { return TextBoxStromaufnahme1.Text; }
		}

		public object Stromaufnahme2
		{
			get { return TextBoxStromaufnahme2.Text; }
		}

		public object StromaufnahmeTotal
		{
			get { return TextBoxStromaufnahme.Text; }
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
		/// Always null; this control has no box for this value.
		/// </summary>
		public object TemperaturZwischenkühleraustritt
		{
			get { return null; }
		}

		/// <summary>
		/// Returns the temperature text formatted in Load, with one decimal.
		/// </summary>
		public object Verdichtungsendtemperatur
		{
			get { return TextBoxVerdichtungsendtemperatur.Text; }
		}

		#endregion
	}
}
