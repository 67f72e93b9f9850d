/*
 * Settings page for the UI language, the units for drive power, temperature, refrigerant capacity
 * and pressure, and the update check options. Initialization fills the language list and builds
 * the unit radio groups. Each Loaded event copies the host settings into the controls, and Save
 * copies them back. Radio buttons carry their unit name as a string Tag, and that string is what
 * gets stored and matched. Changing the language combo box writes the language at once, and host
 * culture changes are mirrored back into the combo box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Caldedex.Vap.Runtime.BLL.Collections;
using Caldedex.Vap.Calculation.Units;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Forms.Helper;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Helper;
using Caldedex.Vap.Runtime.Windows.Controls;
using Zeta.EnterpriseLibrary.Common;
using Zeta.EnterpriseLibrary.Tools;

namespace Caldedex.Vap.Main.Controls.Panels
{
	public partial class SettingsPanel : PanelBase
	{
		#region Con-/Destructors

		public SettingsPanel()
		{
			InitializeComponent();
			// Keeps the combo box in step when the culture is changed elsewhere. Nothing in this
			// class removes the handler, so the host settings keep a reference to this panel.
			Host.Current.Settings.CultureChanged += hostSettingsCultureChanged;
		}

		#endregion

		#region Eventhandler

		private void SettingsPanel_Initialized(object sender, EventArgs e)
		{
			initialize();
			updateUi();
		}

		private void updateUi()
		{
			// The advanced developer settings group is visible only in a development environment
			// and is collapsed otherwise.
			GroupBoxAdvancedDevSettings.Visibility = ApplicationHelper.IsDevelopmentEnvironment
														 ? Visibility.Visible
														 : Visibility.Collapsed;
		}

		private void settingsPanelLoaded(object sender, RoutedEventArgs e)
		{
			// Reloads on every Loaded event, so coming back to this panel overwrites unsaved edits
			// with the stored settings.
			loadSettings();
		}

		private void buttonSave_Click(object sender, RoutedEventArgs e)
		{
			using (new WaitCursor())
			{
				saveSettings();
			}
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
			using (new WaitCursor())
			{
				// Cancel leaves without saving by asking the container to switch to the "start"
				// view; no settings are written.
				raiseSwitchContentViewEvent("start", null);
			}
		}

		private void buttonThrowExceptionClick(object sender, RoutedEventArgs e)
		{
			using (var form = new ErrorForm(ParentWindow, new Exception("test")))
			{
				form.ShowDialog();
			}
		}

		private void buttonTestFormClick(object sender, RoutedEventArgs e)
		{
			var form = new TestForm();
			form.ShowDialog();
		}

		/// <summary>
		/// The selection handler is detached while the combo box is updated, so showing the new
		/// language does not write it back into the settings and raise another culture change.
		/// </summary>
		private void hostSettingsCultureChanged(object sender, EventArgs e)
		{
			ComboBoxLanguages.SelectionChanged -= comboBoxLanguagesSelectionChanged;
			ComboBoxLanguages.SelectedValue = Host.Current.Settings.UserLanguage;
			ComboBoxLanguages.SelectionChanged += comboBoxLanguagesSelectionChanged;
		}

		/// <summary>
		/// Mirrors the handler above: this panel's culture handler is detached while UserLanguage
		/// is set, so the resulting culture change does not reassign the combo box in the middle of
		/// a selection.
		/// </summary>
		private void comboBoxLanguagesSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			Host.Current.Settings.CultureChanged -= hostSettingsCultureChanged;
			// Passes "de" as the fallback value for the conversion, whereas saveSettings converts
			// without one.
			Host.Current.Settings.UserLanguage = ConvertHelper.ToString(ComboBoxLanguages.SelectedValue, "de");
			Host.Current.Settings.CultureChanged += hostSettingsCultureChanged;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Rebuilds the language list on each call but adds radio buttons only while a group is
		/// empty, so repeated calls do not duplicate them.
		/// </summary>
		private void initialize()
		{
			ComboBoxLanguages.Items.Clear();
			var languages = new LanguageStringCollection(Host.Current.Settings.CurrentUserLanguage, true);
			if (languages.Items != null && languages.Items.Length > 0)
			{
				ComboBoxLanguages.ItemsSource = LanguageStringListItem.GetItemsFromArray(languages.Items);
			}

			if (RadioButtonListKL.Children.Count <= 0)
			{
				// Tag holds the enum name from ToString and Content holds the display description.
				// Only the Tag is saved and matched, so the displayed text can change without
				// affecting stored settings.
				RadioButtonListKL.Children.Add(new RadioButton
				{
					Content = Unit.kWatt.GetEnumDescription(true),
					Tag = Unit.kWatt.ToString(),
					Margin = new Thickness(0,0,10,0),
					GroupName = "KL",
					Width = 50,
				});
				RadioButtonListKL.Children.Add(new RadioButton
				{
					Content = Unit.BTUh.GetEnumDescription(true),
					Tag = Unit.BTUh.ToString(),
					Margin = new Thickness(0, 0, 10, 0),
					GroupName = "KL",
					Width = 50,
				});

				RadioButtonListKL.Children.Add(new RadioButton
				{
					Content = Unit.ton.GetEnumDescription(true),
					Tag = Unit.ton.ToString(),
					Margin = new Thickness(0, 0, 10, 0),
					GroupName = "KL",
					Width = 50,
				});

				RadioButtonListKL.Children.Add(new RadioButton
				{
					Content = Unit.kcalh.GetEnumDescription(true),
					Tag = Unit.kcalh.ToString(),
					Margin = new Thickness(0, 0, 10, 0),
					GroupName = "KL",
					Width = 50,
				});
			}

			if (RadioButtonListAL.Children.Count <= 0)
			{
				RadioButtonListAL.Children.Add(new RadioButton
				{
					Content = Unit.kWatt.GetEnumDescription(true),
					Tag = Unit.kWatt.ToString(),
					Margin = new Thickness(0, 0, 10, 0),
					GroupName = "AL",
					Width = 50,
				});
				RadioButtonListAL.Children.Add(new RadioButton
				{
					Content = Unit.PS.GetEnumDescription(true),
					Tag = Unit.PS.ToString(),
					Margin = new Thickness(0, 0, 10, 0),
					GroupName = "AL",
					Width = 50,
				});

				RadioButtonListAL.Children.Add(new RadioButton
				{
					Content = Unit.hp.GetEnumDescription(true),
					Tag = Unit.hp.ToString(),
					Margin = new Thickness(0, 0, 10, 0),
					GroupName = "AL",
					Width = 50,
				});
			}

			if (RadioButtonListTemperature.Children.Count <= 0)
			{
				// Each temperature button shows two units, but its Tag stores only the first. The
				// saved value is therefore Celsius or Fahrenheit.
				RadioButtonListTemperature.Children.Add(new RadioButton
				{
					Content = string.Format("{0}/{1}", Unit.Celsius.GetEnumDescription(true), Unit.Kelvin.GetEnumDescription(true)),
					Tag = Unit.Celsius.ToString(),
					Margin = new Thickness(0, 0, 10, 0),
					GroupName = "Temperature",
					Width = 50,
				});
				RadioButtonListTemperature.Children.Add(new RadioButton
				{
					Content = string.Format("{0}/{1}", Unit.Fahrenheit.GetEnumDescription(true), Unit.Rankine.GetEnumDescription(true)),
					Tag = Unit.Fahrenheit.ToString(),
					Margin = new Thickness(0, 0, 10, 0),
					GroupName = "Temperature",
					Width = 50,
				});
			}

			if (RadioButtonListPressure.Children.Count <= 0)
			{
				RadioButtonListPressure.Children.Add(new RadioButton
				{
					Content = Unit.bar.GetEnumDescription(true),
					Tag = Unit.bar.ToString(),
					Margin = new Thickness(0, 0, 10, 0),
					GroupName = "Pressure",
					Width = 50,
				});
				RadioButtonListPressure.Children.Add(new RadioButton
				{
					Content = Unit.psi.GetEnumDescription(true),
					Tag = Unit.psi.ToString(),
					Margin = new Thickness(0, 0, 10, 0),
					GroupName = "Pressure",
					Width = 50,
				});
				RadioButtonListPressure.Children.Add(new RadioButton
				{
					Content = Unit.kPa.GetEnumDescription(true),
					Tag = Unit.kPa.ToString(),
					Margin = new Thickness(0, 0, 10, 0),
					GroupName = "Pressure",
					Width = 50,
				});
			}
		}

		/// <summary>
		/// Writes every control back to the host settings. A group with no checked button stores an
		/// empty string, and the interval text is converted to an integer by ConvertHelper.
		/// </summary>
		private void saveSettings()
		{
			Host host = Host.Current;

			host.Settings.UserLanguage = ConvertHelper.ToString(ComboBoxLanguages.SelectedValue);

			host.Settings.UserDrivePowerUnit = getSelectedRadioButtonValue(RadioButtonListAL);
			host.Settings.UserTemperatureUnit = getSelectedRadioButtonValue(RadioButtonListTemperature);
			host.Settings.UserRefrigerantCapacityUnit = getSelectedRadioButtonValue(RadioButtonListKL);
			host.Settings.UserPressureUnit = getSelectedRadioButtonValue(RadioButtonListPressure);
			// StackPanelUpdate is read with the same helper, so the update choice is stored as the
			// Tag string of its checked radio button.
			host.Settings.UserCheckForUpdate = getSelectedRadioButtonValue(StackPanelUpdate);
			host.Settings.UserCheckForUpdateInterval = ConvertHelper.ToInt32((object)TextEditUpdateIntervall.Text);
		}

		private void loadSettings()
		{
			Host host = Host.Current;

			ComboBoxLanguages.SelectedValue = host.Settings.UserLanguage;

			setSelectedRadioButtonValue(RadioButtonListAL, host.Settings.UserDrivePowerUnit);
			setSelectedRadioButtonValue(RadioButtonListTemperature, host.Settings.UserTemperatureUnit);
			setSelectedRadioButtonValue(RadioButtonListKL, host.Settings.UserRefrigerantCapacityUnit);
			setSelectedRadioButtonValue(RadioButtonListPressure, host.Settings.UserPressureUnit);

			setSelectedRadioButtonValue(StackPanelUpdate, host.Settings.UserCheckForUpdate);
			TextEditUpdateIntervall.Text = host.Settings.UserCheckForUpdateInterval.ToString();
		}

		/// <summary>
		/// Returns the Tag of the first checked radio button found among the panel's visual
		/// children. It returns an empty string when the panel is null, is empty or has no checked
		/// button. A checked button whose Tag is not a string yields null.
		/// </summary>
		private string getSelectedRadioButtonValue(StackPanel panel)
		{
			if (panel != null && panel.Children != null && panel.Children.Count > 0)
			{
				foreach (var child in this.GetVisualChildren<RadioButton>(panel))
				{
					if (child != null)
					{
						var radio = child as RadioButton;
						if (radio.IsChecked != null && radio.IsChecked.Value)
						{
							return radio.Tag as string;
						}
					}
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Checks each radio button whose Tag equals value. Buttons that share a GroupName uncheck
		/// each other, so the previous choice is cleared. A value that matches no Tag, such as an
		/// empty string, leaves the current selection as it was.
		/// </summary>
		private void setSelectedRadioButtonValue(StackPanel panel, string value)
		{
			if (panel != null && panel.Children != null && panel.Children.Count > 0)
			{
				foreach (var child in this.GetVisualChildren<RadioButton>(panel))
				{
					if (child != null)
					{
						var radio = child as RadioButton;
						if ((string)radio.Tag == value)
						{
							radio.IsChecked = true;
						}
					}
				}
			}
		}

		#endregion
	}
}
