using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Caldedex.Vap.Runtime.DAL.Objects.Misc;
using Caldedex.Vap.Calculation.Drawing;
using Caldedex.Vap.Calculation.Exceptions;
using Caldedex.Vap.Calculation.Formula;
using CalculationHelper = Caldedex.Vap.Calculation.CalculationManager;
using Caldedex.Vap.Calculation;
using Caldedex.Vap.Calculation.Provider;
using Caldedex.Vap.Calculation.Specifications;
using Caldedex.Vap.Calculation.Units;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Code.Controls;
using Caldedex.Vap.Main.Code.Data;
using Caldedex.Vap.Main.Code.Interfaces;
using Caldedex.Vap.Main.Code.ListItems;
using Caldedex.Vap.Main.Code.Localization;
using Caldedex.Vap.Main.Code.Print;
using Caldedex.Vap.Main.Forms;
using Caldedex.Vap.Main.Controls.Content.Article.TabPages;
using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;
using Caldedex.Vap.Runtime.BLL.Exceptions;
using Caldedex.Vap.Runtime.BLL.Helper;
using Caldedex.Vap.Runtime.Windows.Controls;
using Zeta.EnterpriseLibrary.Common;
using Zeta.EnterpriseLibrary.Common.IO;

namespace Caldedex.Vap.Main.Controls.Content.Article
{
    public partial class ArticleControl : ArticleBaseControl
    {
        #region Execption Handling

        /// <summary>
        /// Runs once when the control is initialized and gives the technical-data footnote list a
        /// one-item placeholder source before any article has been loaded.
        /// </summary>
        void ArticleControl_Initialized(object sender, System.EventArgs e)
        {
            TechnicalData.ItemsSourceFootnotes = new string[] { "Dummy" };
        }

        /// <summary>
        /// Loaded can fire more than once for the same control instance, for example when it is
        /// added to the visual tree again. registerEvents handles that by unsubscribing before it
        /// subscribes.
        /// </summary>
        void ArticleControl_Loaded(object sender, RoutedEventArgs e)
        {
            registerEvents();
        }

        /// <summary>
        /// Detaches both handlers that registerEvents attaches. The culture event belongs to the
        /// application-wide settings object, so without this step the settings would keep a
        /// reference to the control and keep calling it after it has left the screen.
        /// </summary>
        void ArticleControl_Unloaded(object sender, RoutedEventArgs e)
        {
            TabControlDetails.SelectionChanged -= tabControlDetails_SelectionChanged;
            AppHost.Host.Current.Settings.CultureChanged -= hostSettings_CultureChanged;
        }


        #endregion

        #region Event Handling

        /// <summary>
        /// Raises the navigation-back event under a wait cursor. The cursor is restored when the
        /// using block disposes it, even if a handler throws.
        /// </summary>
        void hyperlinkBack_Click(object sender, RoutedEventArgs e)
        {
            using (new WaitCursor())
            {
                RaiseNavBackEvent();
            }
        }
        /// <summary>
        /// Opens the alternative-article form with the current inputs from collectPredefinedValues,
        /// so the other article starts from the same refrigerant and operating point.
        /// </summary>
        void hyperlinkAltCompressor_Click(object sender, RoutedEventArgs e)
        {
            using (var altArticle = new AltArticleForm(currentArticle, collectPredefinedValues()))
            {
                altArticle.Show();
            }
        }
        /// <summary>
        /// The print dialog is modal, and ShowDialog returns only after it closes. DialogResult is
        /// a nullable bool, and printing starts only when it holds true. Closing the window (null)
        /// or cancelling (false) prints nothing.
        /// </summary>
        void hyperlinkPrint_Click(object sender, RoutedEventArgs e)
        {
            using (var printOptions = new PrintForm(ParentWindow))
            {
                printOptions.ShowDialog();

                if (printOptions.DialogResult.HasValue)
                {
                    if (printOptions.DialogResult.Value)
                    {
                        using (var pw = new PrintWorker())
                        {
                            // getPrintArgs takes a snapshot of field values, result strings and a
                            // copy of the limits diagram at this moment, so edits made while
                            // printing do not reach this print job.
                            pw.PrintArticleAsync(ParentWindow, getPrintArgs(printOptions));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The voltage is refreshed first because getCalculationParameters reads the voltage field.
        /// On the mobile variant the voltage depends on the chosen frequency, so calculating first
        /// would pair the new frequency with the old voltage.
        /// </summary>
        void selectionControl_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            using (new WaitCursor())
            {
                updateVoltageField();
                fillCalculatedFields();
                updateUI();
            }
            // Marks the routed event as handled so it does not bubble on to parent controls that
            // might react again.
            e.Handled = true;
        }
        /// <summary>
        /// The 100% dto2h option changes the calculation parameters (IsDto2h100P) and also, through
        /// updateUI, whether the dto2h field can be edited. Both steps therefore run.
        /// </summary>
        void checkEditDto2h_Checked(object sender, RoutedEventArgs e)
        {
            using (new WaitCursor())
            {
                fillCalculatedFields();
                updateUI();
            }
            e.Handled = true;
        }

        /// <summary>
        /// While the box is checked, preCalculate overwrites the pressure field with CO2.pHD_opt of
        /// tga and to, and updateUI makes the pressure field read-only. Unchecking gives the
        /// pressure back to the user.
        /// </summary>
        void checkEditOptimalPhd_Checked(object sender, RoutedEventArgs e)
        {
            using (new WaitCursor())
            {
                fillCalculatedFields();
                updateUI();
            }
            e.Handled = true;
        }

        /// <summary>
        /// Tab pages are filled only when they are selected, so switching tabs builds the new page
        /// from the current values instead of keeping every page up to date.
        /// </summary>
        void tabControlDetails_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            using (new WaitCursor())
            {
                fillTabControlDetailsContent();
            }
            e.Handled = true;
        }

        /// <summary>
        /// Warnings are built from localized resource strings, so they are rebuilt in the new
        /// culture. The tender text is HTML with localized labels and is rebuilt only while its tab
        /// is showing; other tabs refresh the next time they are selected.
        /// </summary>
        void hostSettings_CultureChanged(object sender, EventArgs e)
        {
            validateParameters();

            if (TabControlDetails.SelectedIndex == (int)TabControlDetailsIndex.TenderText)
            {
                fillTenderText();
            }
        }
        /// <summary>
        /// A new refrigerant changes the capacity data, the certificates and the title suffix.
        /// _capacityData is cleared before the recalculation so nothing derived from the previous
        /// refrigerant is used again.
        /// </summary>
        void selectionRefrigerant_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            using (new WaitCursor())
            {
                _capacityData = null;
                fillCalculatedFields();
                fillCertificates();
                updateTitle();
                updateUI();
            }
            e.Handled = true;
        }
        /// <summary>
        /// Shared handler for the numeric inputs. Any change leads to a full recalculation and a UI
        /// refresh under a wait cursor.
        /// </summary>
        void ValueControl_ValueChanged(object sender, RoutedEventArgs e)
        {
            using (new WaitCursor())
            {
                fillCalculatedFields();
                updateUI();
            }
            e.Handled = true;
        }
        /// <summary>
        /// Outside a transcritical calculation the pressure and tc describe the same state, so tc
        /// follows the pressure through CO2.t for the selected refrigerant. In transcritical mode
        /// tc is left alone. This handler also runs when code writes the pressure field, for
        /// instance after a calculation or in preCalculate.
        /// </summary>
        void ValueControlPressure_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (IsTranscriticalCalculation == false)
            {
                ValueControlTc.Value = CO2.t(selectedRefrigerantAshrae, ValueControlPressure.Value);
            }
        }

        /// <summary>
        /// Rebuilds only the performance grid from the current to, tc and tga range controls, after
        /// the user has edited the axis ranges.
        /// </summary>
        void hyperlinkRefreshAxis_Click(object sender, RoutedEventArgs e)
        {
            using (new WaitCursor())
            {
                fillPerformanceDataControl();
            }
            e.Handled = true;
        }
        #endregion

        #region Load Methods

        /// <summary>
        /// Steps run in dependency order. The content controls must exist before anything reads
        /// resultControl. The refrigerant list must be filled before defaults select from it.
        /// Predefined values override defaults. The voltage is set before fillCalculatedFields
        /// reads it into the calculation parameters. setDefaultValues selects the default
        /// refrigerant when needed before it reads capacity data.
        /// </summary>
        public void Load(Caldedex.Vap.Runtime.DAL.Objects.Article.Article article, PredefinedValueCollection param)
        {
            base.Load(article);

            loadContentControls();
            fillControls();
            setDefaultValues();
            // Runs after setDefaultValues, so any key present in param overrides the default. Keys
            // missing from param keep the default or the value carried over from the previous
            // article.
            setPredefinedValues(param);
            // Limits come after the predefined values because the tc minimum depends on the to
            // value and the tv1 and dto2h limits depend on each other's current values.
            setApplicationLimits();

            updateVoltageField();
            updateTitle();
            fillCalculatedFields();
            // Fills only the currently selected tab. The other tabs are filled when the user
            // selects them.
            fillTabControlDetailsContent();
            updateUI();
        }
        /// <summary>
        /// Same sequence as the overload that takes predefined values, but without applying them.
        /// Defaults, or the values kept from the previous article, stay in place.
        /// </summary>
        public override void Load(Caldedex.Vap.Runtime.DAL.Objects.Article.Article article)
        {
            base.Load(article);

            loadContentControls();
            fillControls();
            setDefaultValues();
            setApplicationLimits();

            updateVoltageField();
            updateTitle();
            fillCalculatedFields();
            fillTabControlDetailsContent();
            updateUI();
        }
        /// <summary>
        /// Removing each handler before adding it keeps exactly one subscription per event, even
        /// when Loaded fires repeatedly. Removing a handler that is not attached does nothing.
        /// </summary>
        private void registerEvents()
        {
            TabControlDetails.SelectionChanged -= tabControlDetails_SelectionChanged;
            AppHost.Host.Current.Settings.CultureChanged -= hostSettings_CultureChanged;
            TabControlDetails.SelectionChanged += tabControlDetails_SelectionChanged;
            AppHost.Host.Current.Settings.CultureChanged += hostSettings_CultureChanged;
        }

        /// <summary>
        /// Recreates the two article-specific child controls and sets their labels. Both panels are
        /// cleared first, so exactly one child sits at index 0. resultControl, updateResultPanel
        /// and fillPerformanceDataControl all depend on that position.
        /// </summary>
        private void loadContentControls()
        {
            dockPanelPerformanceData.Children.Clear();
            
            IPerformanceDataControl performanceDataControl;

            // Transcritical articles get the extended grid, which also has the tga rows that
            // fillPerformanceDataControl produces for them.
            if (IsTranscriticalCompressor)
            {
                performanceDataControl = new PerformanceDataExtControl();
            }
            else
            {
                performanceDataControl = new PerformanceDataControl();
            }

            // Axis titles show the description of the temperature unit currently chosen in the
            // settings, in brackets after the axis symbol, so the grid headers match the units of
            // the input fields.
            performanceDataControl.HorizontalAxisTitle = string.Format("to [{0}]", Zeta.EnterpriseLibrary.Tools.StringHelper.GetEnumDescription(UnitHelper.GetUnitByUnitType(UnitType.Temperature)));

            // ShaL and ShgL articles put tle on the vertical axis instead of tc, which matches the
            // tle field that updateUI shows for them.
            if (currentArticle.IsShaLArticle || currentArticle.IsShgLArticle)
            {
                performanceDataControl.VerticalAxisTitle = string.Format("tle [{0}]", Zeta.EnterpriseLibrary.Tools.StringHelper.GetEnumDescription(UnitHelper.GetUnitByUnitType(UnitType.Temperature)));
            }
            else
            {
                performanceDataControl.VerticalAxisTitle = string.Format("tc [{0}]", Zeta.EnterpriseLibrary.Tools.StringHelper.GetEnumDescription(UnitHelper.GetUnitByUnitType(UnitType.Temperature)));
            }

            dockPanelPerformanceData.Children.Add((UIElement)performanceDataControl);

            dockPanelResult.Children.Clear();

            // The checks run in this order and the first match wins. A duplex article gets the
            // duplex control whatever its other flags are. A transcritical article that is also
            // two-stage or open gets the two-stage or open control rather than the CO2 one.
            if (IsDuplexCompressor)
            {
                dockPanelResult.Children.Add(new ArticleResultDuplexControl());
            }
            else if (IsTwoStageCompressor && !IsOpenCompressor)
            {
                dockPanelResult.Children.Add(new ArticleResultTwoStageControl());
            }
            else if (IsTwoStageCompressor && IsOpenCompressor)
            {
                dockPanelResult.Children.Add(new ArticleResultOpenTwoStageControl());
            }
            else if (IsOpenCompressor)
            {
                dockPanelResult.Children.Add(new ArticleResultOpenControl());
            }
            else if (IsTranscriticalCompressor)
            {
                dockPanelResult.Children.Add(new ArticleResultCo2TControl());
            }
            else
            {
                dockPanelResult.Children.Add(new ArticleResultSimpleControl());
            }

            // A duplex article has two frequency inputs. Frequencies are limited to the predefined
            // list whenever enableVariableFrequency is false.
            FrequencyControl.IsSingleValue = !IsDuplexCompressor;
            FrequencyControl.IsPredefinedSelection = !enableVariableFrequency;

            // Chooses the frequency label. The early returns skip the remaining choices, so
            // exactly one label binding is applied per call. On the mobile variant an open
            // compressor also hides the voltage panel, while other articles show it.
            if (AppHost.Host.Current.Settings.IsMobileVersion)
            {
                if (IsOpenCompressor)
                {
                    TextBlockFrequency.SetBinding(TextBlock.TextProperty, new Binding("Value")
                    {
                        Source = new TextLocalizationValue("Vap.General.RotationSpeed")
                    });
                    StackPanelVoltage.Visibility = Visibility.Collapsed;

                    return;
                }

                TextBlockFrequency.SetBinding(TextBlock.TextProperty, new Binding("Value")
                {
                    Source = new TextLocalizationValue("Vap.General.FrequencyVoltage")
                });
                StackPanelVoltage.Visibility = Visibility.Visible;
            }
            else
            {
                // Binds the info text for these two refrigerants only. updateUI later decides
                // whether the text is visible, and binds it again for a wider set of cases.
                if ((selectedRefrigerantAshrae == "R410A") || (selectedRefrigerantAshrae == "R744"))
                {
                    TextBlockResultInfo.SetBinding(TextBlock.TextProperty, new Binding("Value")
                    {
                        Source = new TextLocalizationValue("Vap.Info.CO2withR410A")
                    });
                }
                if (IsDuplexCompressor)
                {
                    TextBlockFrequency.SetBinding(TextBlock.TextProperty, new Binding("Value")
                    {
                        Source = new TextLocalizationValue("Vap.General.FrequencyDuplex")
                    });

                    return;
                }

                if (IsOpenCompressor)
                {
                    TextBlockFrequency.SetBinding(TextBlock.TextProperty, new Binding("Value")
                    {
                        Source = new TextLocalizationValue("Vap.General.RotationSpeed")
                    });

                    return;
                }

                TextBlockFrequency.SetBinding(TextBlock.TextProperty, new Binding("Value")
                {
                    Source = new TextLocalizationValue("Vap.General.Frequency")
                });
            }
        }


        /// <summary>
        /// Fills the lists that depend on the article and the selected refrigerant, then the
        /// headline subtitle.
        /// </summary>
        private void fillControls()
        {
            fillRefrigerantControl();
            fillFrequencyControl();
            fillCertificates();

            // The two suction-gas modes are added only once, because the control is reused across
            // loads and the list does not depend on the article. Their tags are the values
            // IsSuctionGasTemp compares against and the values setDefaultValues and
            // setPredefinedValues select.
            if (SelectionTv1.Items.Count <= 0)
            {
                SelectionTv1.ItemsSource = new TextLocalizationValue[]
                { 
                    new TextLocalizationValue("Vap.General.SuctionGasTemperature") { Tag = "tv1" }, 
                    new TextLocalizationValue("Vap.General.SuctionGasOverheat") { Tag = "dtv1h" }
                };
            }

            // Open compressors show no subtitle. Other articles show Description2, with Greek
            // characters replaced, trimmed in normal mode.
            if (IsOpenCompressor)
            {
                StackPanelHeadlineSubTitle.Visibility = Visibility.Collapsed;
            }
            else
            {
                StackPanelHeadlineSubTitle.Visibility = Visibility.Visible;
                TextBlockHeadlineSubTitle.Text = StringHelper.Trim(StringHelper.TrimMode.Normal, ApplicationHelper.ReplaceGreekChars(currentArticle.Description2));
            }
        }
        /// <summary>
        /// Reloads the article's refrigerants and tries to keep the refrigerant that was selected
        /// before. When the user switches articles, their choice survives as long as the new
        /// article offers it.
        /// </summary>
        private void fillRefrigerantControl()
        {
            // CO2 and R744 entries are requested only for articles that are neither FK nor CO2
            // articles. The flag is passed on to the list builder.
            var showCO2AndR744 = (!currentArticle.IsFKArticle && !currentArticle.IsCO2Article);
            var currentRefrigerant = selectedRefrigerantAshrae;

            SelectionRefrigerant.ItemsSource = Caldedex.Vap.Main.Code.ListItems.RefrigerantListItem.GetItemsFromArray(
                AppHost.Host.Current.DboManager.GetDistinctVapRefrigerantsByArticleID(currentArticle.EffectiveVapArticle.ID),
                showCO2AndR744);

            // Selecting the previous value again and reading it back shows whether the new list
            // contains it. If the selection reads back differently, the article's default
            // refrigerant is chosen instead. With no previous refrigerant this block is skipped.
            if (!string.IsNullOrWhiteSpace(currentRefrigerant))
            {
                selectedRefrigerantAshrae = currentRefrigerant;

                if (selectedRefrigerantAshrae != currentRefrigerant)
                {
                    // no current refrigerant found
                    selectedRefrigerantAshrae = Defaults.GetAshrea(currentArticle);
                }
            }
        }
        /// <summary>
        /// Same keep-or-default pattern as fillRefrigerantControl, applied to the first frequency.
        /// Limits are reset before the new items are set, and setApplicationLimits applies the
        /// article's limits afterwards.
        /// </summary>
        private void fillFrequencyControl()
        {
            var currentFrequency1Value = selectedFrequency1;

            FrequencyControl.ResetLimits();

            if (AppHost.Host.Current.Settings.IsMobileVersion)
            {
                // The mobile variant offers the common frequency and voltage pairs. The other
                // variant offers only 50 and 60, each paired with 400, the same 400 that
                // updateVoltageField writes for it.
                FrequencyControl.ItemsSource = FrequencyVoltagePair.CommonPairs;
            }
            else
            {
                FrequencyControl.ItemsSource = new FrequencyVoltagePair[]
                {
                    new FrequencyVoltagePair(50, 400),
                    new FrequencyVoltagePair(60, 400)
                };
            }

            selectedFrequency1 = currentFrequency1Value;

            // If the previous frequency is not available among the new items, the value reads back
            // differently and the article's default frequency is used.
            if (selectedFrequency1 != currentFrequency1Value)
            {
                selectedFrequency1 = Defaults.GetFrequency(currentArticle);
            }
        }

        /// <summary>
        /// Sets the performance-data axis ranges on every load. The article's default operating
        /// point is set only when needToLoadDefaults is true. currentCapacityData is null without a
        /// selected refrigerant, so the refrigerant default has to be chosen first.
        /// </summary>
        private void setDefaultValues()
        {
            if (needToLoadDefaults)
            {
                selectedRefrigerantAshrae = Defaults.GetAshrea(currentArticle);
            }

            // Range bounds are the smallest and largest subcritical axis positions stored with the
            // capacity data, with a step of 5. For example, to positions -30, -20, -10 and 0 give
            // a range from -30 to 0.
            RangePerformanceDataTo.ValueFrom = (double)CalculationHelper.GetSmallestAxisValue(currentCapacityData.CapacityDataSubcriticalAxisGroup.T0AxisPositions);
            RangePerformanceDataTo.ValueTo = (double)CalculationHelper.GetLargestAxisValue(currentCapacityData.CapacityDataSubcriticalAxisGroup.T0AxisPositions);
            RangePerformanceDataTo.ValueStep = 5;

            RangePerformanceDataTc.ValueFrom = (double)CalculationHelper.GetSmallestAxisValue(currentCapacityData.CapacityDataSubcriticalAxisGroup.TcAxisPositions);
            RangePerformanceDataTc.ValueTo = (double)CalculationHelper.GetLargestAxisValue(currentCapacityData.CapacityDataSubcriticalAxisGroup.TcAxisPositions);
            RangePerformanceDataTc.ValueStep = 5;

            // Only transcritical articles have a tga range. Its bounds come from the tc axis
            // positions of the transcritical axis group.
            if (IsTranscriticalCompressor)
            {
                RangePerformanceDataTga.ValueFrom = (double)CalculationHelper.GetSmallestAxisValue(currentCapacityData.CapacityDataTranscriticalAxisGroup.TcAxisPositions);
                RangePerformanceDataTga.ValueTo = (double)CalculationHelper.GetLargestAxisValue(currentCapacityData.CapacityDataTranscriticalAxisGroup.TcAxisPositions);
                RangePerformanceDataTga.ValueStep = 5;
            }

            if (needToLoadDefaults == false)
            {
                // since the user changed refrigerant or something like this return, we do nothing
                return;
            }

            // Each default is read from the article. The same frequency default goes into both
            // frequency inputs, so the second input is also set for single-frequency articles.
            ValueControlTo.Value = Defaults.GetTo(currentArticle);
            ValueControlTc.Value = Defaults.GetTc(currentArticle);
            ValueControlPressure.Value = Defaults.GetPhd(currentArticle);
            ValueControlTga.Value = Defaults.GetTga(currentArticle);
            ValueControlTle.Value = Defaults.GetTle(currentArticle);
            ValueControlDtc2u.Value = Defaults.GetDtc2u(currentArticle);

            FrequencyControl.Frequency1 = Defaults.GetFrequency(currentArticle);
            FrequencyControl.Frequency2 = Defaults.GetFrequency(currentArticle);

            ValueControlRotationSpeed.Value = Defaults.GetRotationSpeed(currentArticle);
            ValueControlDto2h.Value = Defaults.GetDto2h(currentArticle);

            // The suction-gas mode follows the flag in the capacity data: tv1 when it is set,
            // dtv1h otherwise.
            SelectionTv1.SelectedValue = currentCapacityData.SuctionGasFlag ? "tv1" : "dtv1h";
            // The type comes first, so the value is taken in the unit of its mode.
            ValueControlTv1.Type = currentCapacityData.SuctionGasFlag ? UnitType.Temperature : UnitType.TemperatureOffset;
            ValueControlTv1.Value = currentCapacityData.SuctionGasValue;

            // Records that defaults were loaded. Later loads then keep the user's values unless
            // needToLoadDefaults detects the switch to a transcritical article.
            _everSetDefaultValues = true;
        }

        /// <summary>
        /// True on the first load. After that it is true only when moving from a non-transcritical
        /// article to a transcritical one, where the stored pressure defaults are needed.
        /// previousArticle is read only after the first load.
        /// </summary>
        private bool needToLoadDefaults
        {
            get
            {
                // if previous article was not transcritical, and present one is transcritical
                // again load defaults
                if (_everSetDefaultValues)
                { 
                    // we already loaded from file once, now
                    // filter, check what article was loaded before and what is shown now
                    if (!previousArticle.IsCO2TArticle && currentArticle.IsCO2TArticle)
                    {
                        // if previous article was not transrcitical but the current one is loaded
                        // the default values from file, e.g. for phd are taken
                        return true;
                    }

                    // for other scenarios we don't need to load the defaults again, since
                    // user settings are much more important
                    return false;

                }

                // else always load defaults
                return true;
            }
        }

        #endregion

        #region Set Predefined Values


        /// <summary>
        /// Applies values handed over by another view, keyed by the names collectPredefinedValues
        /// writes. The order matters: isoptPhd comes first so phd and tga know whether the pressure
        /// is derived, refrigerant comes before tc so CO2.pHD uses the new refrigerant, and to
        /// comes before tga so CO2.pHD_opt uses the new to. Missing keys leave their fields
        /// untouched.
        /// </summary>
        private void setPredefinedValues(PredefinedValueCollection predefinedValueCollection)
        {
            //
            // these properties are constricted, sometimes the deendencies are not resolved (i.e. tga vs. tc vs. pHd vs. isoptPhd)
            //

            bool optimalPhdIsChecked = false;

            if (predefinedValueCollection.ContainsKey("isoptPhd"))
            {
                optimalPhdIsChecked = ConvertHelper.ToBoolean(predefinedValueCollection["isoptPhd"], false);
                CheckEditOptimalPhd.IsChecked = optimalPhdIsChecked;
            }

            if (predefinedValueCollection.ContainsKey("refrigerant"))
            {
                // Clears _capacityData before the refrigerant changes, as the refrigerant
                // selection handler does.
                _capacityData = null;
                SelectionRefrigerant.SelectedValue = ConvertHelper.ToString(predefinedValueCollection["refrigerant"]);
            }

            if (predefinedValueCollection.ContainsKey("to"))
            {
                ValueControlTo.Value = ConvertHelper.ToDouble(predefinedValueCollection["to"]);
            }

            // tc also sets the pressure through CO2.pHD for the selected refrigerant. A later phd
            // key, applied only while optimal pressure is off, overwrites that derived pressure.
            if (predefinedValueCollection.ContainsKey("tc"))
            {
                ValueControlTc.Value = ConvertHelper.ToDouble(predefinedValueCollection["tc"]);
                ValueControlPressure.Value = CO2.pHD(selectedRefrigerantAshrae, ValueControlTc.Value);
            }

            if (predefinedValueCollection.ContainsKey("tle"))
            {
                ValueControlTle.Value = ConvertHelper.ToDouble(predefinedValueCollection["tle"]);
            }

            if (predefinedValueCollection.ContainsKey("phd"))
            { 
                // With optimal pressure checked, an explicit phd is ignored. The pressure is then
                // derived from tga below, and again in preCalculate.
                if (optimalPhdIsChecked == false)
                {
                    ValueControlPressure.Value = ConvertHelper.ToDouble(predefinedValueCollection["phd"]);
                }
            }

            if (predefinedValueCollection.ContainsKey("tga"))
            {
                ValueControlTga.Value = ConvertHelper.ToDouble(predefinedValueCollection["tga"]);

                // Example: isoptPhd true, to -5 and tga 35 set the pressure to CO2.pHD_opt(35,
                // -5). Because to was applied above, the new to is used here.
                if (optimalPhdIsChecked == true)
                {
                    ValueControlPressure.Value = CO2.pHD_opt(ValueControlTga.Value, ValueControlTo.Value);
                }
            }

            if (predefinedValueCollection.ContainsKey("tv1"))
            {
                // tv1 is transfered when pressing the alt article button
                ValueControlTv1.Type = UnitType.Temperature;
                ValueControlTv1.Value = ConvertHelper.ToDouble(predefinedValueCollection["tv1"]);
                SelectionTv1.SelectedValue = "tv1";
            }

            // If both tv1 and dtv1h are present, dtv1h is applied last and wins, which leaves
            // overheat mode selected.
            if (predefinedValueCollection.ContainsKey("dtv1h"))
            {
                // dtv1h is transfered when pressing the alt article button
                ValueControlTv1.Type = UnitType.TemperatureOffset;
                ValueControlTv1.Value = ConvertHelper.ToDouble(predefinedValueCollection["dtv1h"]);
                SelectionTv1.SelectedValue = "dtv1h";
            }

            if (predefinedValueCollection.ContainsKey("dtc2u"))
            {
                ValueControlDtc2u.Value = ConvertHelper.ToDouble(predefinedValueCollection["dtc2u"]);
            }

            // An explicit dto2h turns the 100% option off so that the given value is used.
            // collectPredefinedValues leaves dto2h out when that option is on.
            if (predefinedValueCollection.ContainsKey("dto2h"))
            {
                ValueControlDto2h.Value = ConvertHelper.ToDouble(predefinedValueCollection["dto2h"]);
                CheckEditDto2h.IsChecked = false;
            }

            if (predefinedValueCollection.ContainsKey("fq1"))
            {
                // The second frequency takes fq2, or fq1 where fq2 is missing (the search panel
                // sends fq1 only).
                selectedFrequency1 = ConvertHelper.ToDouble(predefinedValueCollection["fq1"]);
                // Example: {fq1: 50} sets both frequencies to 50, while {fq1: 50, fq2: 60} sets 50
                // and 60.
                selectedFrequency2 = ConvertHelper.ToDouble(predefinedValueCollection[predefinedValueCollection.ContainsKey("fq2") ? "fq2" : "fq1"]);
            }

            // rs is sent for open compressors. For them collectPredefinedValues writes rs instead
            // of fq1 and fq2.
            if (predefinedValueCollection.ContainsKey("rs"))
            {
                selectedRotationSpeed = ConvertHelper.ToDouble(predefinedValueCollection["rs"]);
            }
        }

        #endregion

        #region Calculate Fields

        /// <summary>
        /// Pushes the article's application limits into the input fields and the matching range
        /// controls. Several limits depend on other field values (the tc minimum on to, tv1 and
        /// dto2h on each other), so this runs on every recalculation, after those values are set.
        /// </summary>
        private void setApplicationLimits()
        {
            if (string.IsNullOrWhiteSpace(selectedRefrigerantAshrae) == false)
            {
                // The chained assignment gives the input field and its range control the same
                // bounds.
                ValueControlTo.MinValue = RangePerformanceDataTo.MinValue = Limits.GetMinTo(currentArticle, selectedRefrigerantAshrae);
                ValueControlTo.MaxValue = RangePerformanceDataTo.MaxValue = Limits.GetMaxTo(currentArticle, selectedRefrigerantAshrae);

                // tc limits are rounded for the input field but kept exact for the range control.
                // For example, 62.4 becomes 62 for the field, and because Math.Round rounds halves
                // to even, 62.5 also becomes 62.
                ValueControlTc.MinValue = Math.Round(RangePerformanceDataTc.MinValue = Limits.GetMinTc(currentArticle, selectedRefrigerantAshrae, ValueControlTo.Value));
                ValueControlTc.MaxValue = Math.Round(RangePerformanceDataTc.MaxValue = Limits.GetMaxTc(currentArticle, selectedRefrigerantAshrae));

                ValueControlPressure.MinValue = Limits.GetMinPc(currentArticle, selectedRefrigerantAshrae);
                ValueControlPressure.MaxValue = Limits.GetMaxPc(currentArticle, selectedRefrigerantAshrae);
            }

            // Only transcritical articles get tga limits, shared by the tga field and the tga
            // range.
            if (IsTranscriticalCompressor)
            {
                ValueControlTga.MinValue = RangePerformanceDataTga.MinValue = Limits.GetMinTga(currentArticle);
                ValueControlTga.MaxValue = RangePerformanceDataTga.MaxValue = Limits.GetMaxTga(currentArticle);
            }
            // For ShaL and ShgL articles tc is an output: updateUI makes it read-only and
            // fillControlsFromResult fills it from results.Tc. Its limits are therefore opened to
            // ±999, and tle gets limits instead, computed from the full current calculation
            // parameters.
            if (currentArticle.IsShaLArticle || currentArticle.IsShgLArticle)
            {
                ValueControlTc.MinValue = -999;
                ValueControlTc.MaxValue = 999;
                ValueControlTle.MinValue = Limits.GetMinTle(currentArticle, getCalculationParameters());
                ValueControlTle.MaxValue = Limits.GetMaxTle(currentArticle, getCalculationParameters());
            }

            ValueControlDtc2u.MinValue = Limits.GetMinDtc2u(currentArticle);
            ValueControlDtc2u.MaxValue = Limits.GetMaxDtc2u(currentArticle);

            FrequencyControl.MinValue = Limits.GetMinFq(currentArticle);
            FrequencyControl.MaxValue = Limits.GetMaxFq(currentArticle);

            ValueControlRotationSpeed.MinValue = Limits.GetMinRs(currentArticle);
            ValueControlRotationSpeed.MaxValue = Limits.GetMaxRs(currentArticle);

            ValueControlDto2h.MinValue = Limits.GetMinDto2h(currentArticle);

            // In temperature mode the tv1 minimum depends on to and on dto2h, which counts as 0
            // when the 100% option is on. The dto2h maximum depends on the overheat tv1 - to; for
            // example, tv1 20 and to -10 pass 30.
            if (IsSuctionGasTemp)
            {
                // Tv1
                ValueControlTv1.MinValue = Limits.GetMinTv1(currentArticle, ValueControlTo.Value, (CheckEditDto2h.IsChecked ?? false) ? 0 : ValueControlDto2h.Value);
                ValueControlDto2h.MaxValue = Limits.GetMaxDto2h(currentArticle, ValueControlTv1.Value - ValueControlTo.Value);
                ValueControlTv1.MaxValue = Limits.GetMaxTv1(currentArticle);
            }
            else
            {
                // dTv1h
                ValueControlTv1.MinValue = Limits.GetMinDtv1(currentArticle);
                // In overheat mode the tv1 maximum depends on to, and the tv1 value itself is the
                // overheat passed for the dto2h maximum.
                ValueControlTv1.MaxValue = Limits.GetMaxDtv1(currentArticle, ValueControlTo.Value);

                // While the 100% option is on, the dto2h maximum is left as it is, since the field
                // is disabled and its value is not used.
                if (CheckEditDto2h.IsChecked != true)
                {
                    ValueControlDto2h.MaxValue = Limits.GetMaxDto2h(currentArticle, ValueControlTv1.Value);
                }
            }

            // The max EFC field uses the same frequency limits as the frequency input.
            if (enableMaxEfcFrequency)
            {
                ValueControlMaxEfcFrequency.MinValue = Limits.GetMinFq(currentArticle);
                ValueControlMaxEfcFrequency.MaxValue = Limits.GetMaxFq(currentArticle);
            }
        }

        /// <summary>
        /// Central recalculation path for every input change. validateForm throws before anything
        /// else runs when no refrigerant is selected. Limits come before preCalculate and calculate
        /// so those steps read current values. validateParameters runs after calculate because it
        /// reads the power value from the result control. Only a tab that shows calculated data is
        /// refreshed.
        /// </summary>
        private void fillCalculatedFields()
        {
            validateForm();
            setApplicationLimits();
            preCalculate();
            calculate();
            validateParameters();
            updateResultPanel();

            if (TabControlDetails.SelectedIndex == (int)TabControlDetailsIndex.PerformanceData)
            {
                fillPerformanceDataControl();
            }
            if (TabControlDetails.SelectedIndex == (int)TabControlDetailsIndex.TenderText)
            {
                fillTenderText();
            }
        }

        /// <summary>
        /// The ValidationException is not caught here, and the event handlers in this class do not
        /// catch it either, so it reaches their caller.
        /// </summary>
        private void validateForm()
        {
            if (string.IsNullOrWhiteSpace(selectedRefrigerantAshrae))
            {
                throw new ValidationException(ResMan["Vap.Validation.SelectRefrigerant"]);
            }
        }
        /// <summary>
        /// Rebuilds the warning list shown above the results. For transcritical articles the point
        /// is checked in pressure coordinates: po comes from CO2.po, and pc comes from the pressure
        /// field in a transcritical calculation and from CO2.pHD otherwise. The new list replaces
        /// the old one, and updateUI shows it only when it has items.
        /// </summary>
        private void validateParameters()
        {
            List<string> errorMessages = new List<string>();

            double po = ValueControlTo.Value;
            double pc = ValueControlTc.Value;

            if (IsTranscriticalCompressor == true)
            {
                po = CO2.po(selectedRefrigerantAshrae, po);
                pc = IsTranscriticalCalculation ? ValueControlPressure.Value : CO2.pHD(selectedRefrigerantAshrae, pc);
            }

            // prepare data
            double smallestT0 = CalculationHelper.GetSmallestT0(currentCapacityData);
            // The T0 and Tc bounds from the capacity data drive the two range checks further down.
            double largestT0 = CalculationHelper.GetLargestT0(currentCapacityData);

            double smallestTc = CalculationHelper.GetSmallestTc(currentCapacityData);
            double largestTc = CalculationHelper.GetLargestTc(currentCapacityData);

            // The point is tested against the primary application-limit polygon and against two
            // secondary ones.
            bool isPointInsidePrimaryApplicationLimits = CalculationHelper.IsPointInsidePolygon(po, pc, currentCapacityData.ValidApplicationLimits);
            bool isPointInsideSecondaryApplicationLimits1 = CalculationHelper.IsPointInsidePolygon(po, pc, currentCapacityData.ValidApplicationLimits1);
            bool isPointInsideSecondaryApplicationLimits2 = CalculationHelper.IsPointInsidePolygon(po, pc, currentCapacityData.ValidApplicationLimits2);

            // How the three tests combine: outside all three gives only the general limits
            // warning. Outside the primary but inside the first secondary gives legend text 2.
            // Outside the primary and the first but inside the second gives legend text 3. A
            // legend text is added only when its ID is positive, with asterisks trimmed from both
            // ends.
            if (isPointInsidePrimaryApplicationLimits == false && isPointInsideSecondaryApplicationLimits1 == false && isPointInsideSecondaryApplicationLimits2 == false)
            {
                errorMessages.Add(ResMan["Vap.Product.WarnOperationLimits"]);
            }
            if (isPointInsidePrimaryApplicationLimits == false)
            {
                if (isPointInsideSecondaryApplicationLimits1 == true)
                {
                    if (currentCapacityData.LegendTextID2 > 0)
                    {
                        errorMessages.Add(currentCapacityData.LegendText2.Text.Trim(new char[] { '*' }));
                    }
                }
            }
            if (isPointInsidePrimaryApplicationLimits == false && isPointInsideSecondaryApplicationLimits1 == false)
            {
                if (isPointInsideSecondaryApplicationLimits2 == true)
                {
                    if (currentCapacityData.LegendTextID3 > 0)
                    {
                        errorMessages.Add(currentCapacityData.LegendText3.Text.Trim(new char[] { '*' }));
                    }
                }
            }

            // validate to
            if (po < smallestT0 || po > largestT0)
            {
                errorMessages.Add(string.Format(ResMan["Vap.General.CheckTemplate"], ResMan["Vap.General.EvaporationTemperature"]));
            }

            // validate tc
            if (pc < smallestTc || pc > largestTc)
            {
                // The same check is labelled high pressure in a transcritical calculation, where
                // pc holds the pressure field.
                if (IsTranscriticalCalculation)
                {
                    errorMessages.Add(string.Format(ResMan["Vap.General.CheckTemplate"], ResMan["Vap.General.HighPressure"]));
                }
                else
                {
                    errorMessages.Add(string.Format(ResMan["Vap.General.CheckTemplate"], ResMan["Vap.General.CondensingTemperature"]));
                }
            }

            // validate leistungsaufname
            if (currentArticle.Pmax50 > 0 && !AppHost.Host.Current.Settings.IsMobileVersion)
            {
                if (ConvertHelper.ToDouble(resultControl.Leistungsaufname1) >= currentArticle.Pmax50)
                {
                    errorMessages.Add(ResMan["Vap.Product.WarnMaxDrivingPower"]);
                }
            }

            // The max EFC value is rounded before the comparison. For example, a maximum of 69.6
            // rounds to 70, so 70 passes and 71 warns. For a duplex article either frequency above
            // it adds the warning, and only once.
            if (enableMaxEfcFrequency == true)
            {
                // validate max efc frequency
                if (IsDuplexCompressor)
                {
                    if (selectedFrequency1 > Math.Round(ValueControlMaxEfcFrequency.Value) ||
                        selectedFrequency2 > Math.Round(ValueControlMaxEfcFrequency.Value))
                    {
                        errorMessages.Add(ResMan["Vap.Validation.MaxEfcFrequency"]);
                    }
                }
                else
                {
                    if (selectedFrequency1 > Math.Round(ValueControlMaxEfcFrequency.Value))
                    {
                        errorMessages.Add(ResMan["Vap.Validation.MaxEfcFrequency"]);
                    }
                }
            }

            ArticleWarning.ItemsSource = errorMessages;
        }

        /// <summary>
        /// Acts only in a transcritical calculation with optimal pressure checked, replacing the
        /// pressure with CO2.pHD_opt of tga and to. IsTranscriticalCalculation reads the pressure
        /// field, so after this write it is evaluated again. If the optimal pressure is no longer
        /// above CO2.pKrit, the view switches to a subcritical point: tc is taken from tga, the
        /// pressure comes from CO2.pHD, and the optimal option is cleared.
        /// </summary>
        private void preCalculate()
        {
            if (IsTranscriticalCalculation)
            {
                if (CheckEditOptimalPhd.IsChecked == true)
                {
                    ValueControlPressure.Value = CO2.pHD_opt(ValueControlTga.Value, ValueControlTo.Value);

                    // calculate Tc
                    if (!IsTranscriticalCalculation)
                    {
                        ValueControlTc.Value = ValueControlTga.Value;
                        ValueControlPressure.Value = CO2.pHD(selectedRefrigerantAshrae, ValueControlTc.Value);
                        CheckEditOptimalPhd.IsChecked = false;
                    }
                }
            }
        }
        /// <summary>
        /// Collects the current field values into one parameter set, used by calculate and by the
        /// tle limits. The motor frequency and motor voltage take the first frequency and the first
        /// voltage.
        /// </summary>
        private CalculationParameters getCalculationParameters()
        {
            var po = ValueControlTo.Value;
            var pc = ValueControlTc.Value;
            var tv1 = ValueControlTv1.Value;
            var dtc2u = ValueControlDtc2u.Value;
            var dto2h = ValueControlDto2h.Value;
            var pHD = ValueControlPressure.Value;
            var tga = ValueControlTga.Value;
            var tle = ValueControlTle.Value;

            return new CalculationParameters()
            {
                AppHost = AppHost.Host.Current,
                Compressor = currentArticle,
                CapacityData = currentCapacityData,
                Motor = currentArticle.DefaultVapMotor,
                RefrigerantAshrae = selectedRefrigerantAshrae,
                Frequency1 = selectedFrequency1,
                Frequency2 = selectedFrequency2,
                FrequencyMotor = selectedFrequency1,
                RotationSpeed = selectedRotationSpeed,
                Voltage1 = selectedVoltage1,
                VoltageMotor = selectedVoltage1,
                To = po,
                Tc = pc,
                Tle = tle,
                Phd = pHD,
                Tg2 = tga,
                Tv1 = tv1,
                Dtc2u = dtc2u,
                Dto2h = dto2h,
                IsDto2h100P = CheckEditDto2h.IsChecked ?? false,
                IsSuctionGasTemp = IsSuctionGasTemp
            };
        }
        private void calculate()
        {
            // Gets a provider for the article type, calculates with the current parameters and
            // fills the result controls. The provider is disposed when the using block ends, on
            // the early return as well.
            using (var provider = CalculationManager.GetCalculationProvider(currentArticle, AppHost.Host.Current))
            {
                // No provider for this compressor type: nothing is calculated, the result fields
                // and the operating-limits image stay empty.
                if (provider == null)
                {
                    resultControl.Load(null);
                    OperatingLimits.Image = null;
                    return;
                }

                var p = getCalculationParameters();

                var results = provider.Calculate(p);

                fillControlsFromResult(results);
            }
        }

        /// <summary>
        /// The operating point of the results, in the axes of the operating-limits diagram.
        /// </summary>
        private static List<OperatingLimitsImage.PositionMarker> operatingPointMarkers(CalculationResults results)
        {
            // A single red cross at the result's current x and y axis positions.
            return new List<OperatingLimitsImage.PositionMarker>
            {
                new OperatingLimitsImage.PositionMarker
                {
                    YAxisPos = results.OperatingLimitCurrentYAxisPosition,
                    XAxisPos = results.OperatingLimitCurrentXAxisPosition,
                    Type = OperatingLimitsImage.PositionMarkerType.Cross,
                    Color = System.Drawing.Color.Red
                }
            };
        }

        /// <summary>
        /// Writes the results back into the view. po is always shown. For a transcritical article
        /// with optimal pressure outside every limit polygon, the result panel is emptied.
        /// Otherwise the results load and the computed pressure is written back, which triggers
        /// ValueControlPressure_ValueChanged.
        /// </summary>
        private void fillControlsFromResult(CalculationResults results)
        {
            ValueControlPo.Value = results.Po;

            if (checkOptimalHighPressureInsideApplicationLimits())
            {
                resultControl.Load(results);
                ValueControlPressure.Value = results.PHD;
                // tc is cleared in a transcritical calculation, where updateUI also disables its
                // field.
                if (IsTranscriticalCalculation)
                {
                    ValueControlTc.ClearValue();
                }
            }
            else
            {
                resultControl.Load(null);
            }

            // ShaL and ShgL articles take tc from the result, to match their read-only tc field.
            if (currentArticle.IsShaLArticle || currentArticle.IsShgLArticle)
            {
                ValueControlTc.Value = results.Tc;
            }

            if (enableMaxEfcFrequency)
            {
                ValueControlMaxEfcFrequency.Value = results.FEFC;
            }
            
            // The image is reset before rendering, so a render that throws leaves no diagram from
            // the previous point.
            OperatingLimits.Image = null;

            // Transcritical diagrams use the pV2 and p0 axes, all other articles use tc and t0.
            // Both mark the operating point with the cross from operatingPointMarkers and use the
            // current temperature and pressure units.
            if (IsTranscriticalCompressor)
            {
                OperatingLimits.Image = Caldedex.Vap.Calculation.Drawing.OperatingLimitsImage.Render(
                    null,
                    results.CapacityData,
                    results.CapacityData.VapRefrigerant.Ashrae,
                    Caldedex.Vap.Calculation.Drawing.OperatingLimitsImage.AxisType.pV2,
                    Caldedex.Vap.Calculation.Drawing.OperatingLimitsImage.AxisType.p0,
                    operatingPointMarkers(results),
                    UnitHelper.GetUnitByUnitType(UnitType.Temperature),
                    UnitHelper.GetUnitByUnitType(UnitType.Pressure));
            }
            else
            {
                OperatingLimits.Image = Caldedex.Vap.Calculation.Drawing.OperatingLimitsImage.Render(
                    null,
                    results.CapacityData,
                    results.CapacityData.VapRefrigerant.Ashrae,
                    Caldedex.Vap.Calculation.Drawing.OperatingLimitsImage.AxisType.tc,
                    Caldedex.Vap.Calculation.Drawing.OperatingLimitsImage.AxisType.t0,
                    operatingPointMarkers(results),
                    UnitHelper.GetUnitByUnitType(UnitType.Temperature),
                    UnitHelper.GetUnitByUnitType(UnitType.Pressure));
            }

            // Each of the three legends is shown only when its text ID is positive, and its text
            // is then taken from the capacity data.
            if (currentCapacityData.LegendTextID1 > 0)
            {
                OperatingLimits.ShowLimitLegend1 = true;
                OperatingLimits.LimitLegendText1 = currentCapacityData.LegendText1;
            }
            else
            {
                OperatingLimits.ShowLimitLegend1 = false;
            }

            if (currentCapacityData.LegendTextID2 > 0)
            {
                OperatingLimits.ShowLimitLegend2 = true;
                OperatingLimits.LimitLegendText2 = currentCapacityData.LegendText2;
            }
            else
            {
                OperatingLimits.ShowLimitLegend2 = false;
            }

            if (currentCapacityData.LegendTextID3 > 0)
            {
                OperatingLimits.ShowLimitLegend3 = true;
                OperatingLimits.LimitLegendText3 = currentCapacityData.LegendText3;
            }
            else
            {
                OperatingLimits.ShowLimitLegend3 = false;
            }

            // InfoText is assigned only when the capacity data has that resource. Otherwise the
            // text already on the control is kept.
            if (currentCapacityData.HasInformationText1TextResource)
            {
                OperatingLimits.InfoText = currentCapacityData.InformationText1TextResource;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Fills only the selected tab. The shared footnote list is cleared first because each tab
        /// fills it with its own notes. With no tab selected, the first tab is selected.
        /// </summary>
        private void fillTabControlDetailsContent()
        {
            Footnotes.Clear();

            if (TabControlDetails.SelectedIndex < 0)
            {
                TabControlDetails.SelectedIndex = 0;
            }

            if (TabControlDetails.SelectedIndex == (int)TabControlDetailsIndex.TechnicalData)
            {
                fillTechnicalDataControl();
                return;
            }

            if (TabControlDetails.SelectedIndex == (int)TabControlDetailsIndex.PerformanceData)
            {
                fillPerformanceDataControl();
                return;
            }

            if (TabControlDetails.SelectedIndex == (int)TabControlDetailsIndex.ScopeOfSupplyAndAccessories)
            {
                fillScopeOfSupplyAndAccessoriesControl();
                return;
            }

            if (TabControlDetails.SelectedIndex == (int)TabControlDetailsIndex.DimensionsAndConnections)
            {
                fillDimensionsAndConnectionsControl();
                return;
            }

            if (TabControlDetails.SelectedIndex == (int)TabControlDetailsIndex.ProductPhoto)
            {
                fillProductPhoto();
                return;
            }

            if (TabControlDetails.SelectedIndex == (int)TabControlDetailsIndex.TenderText)
            {
                fillTenderText();
                return;
            }
        }

        /// <summary>
        /// Numbers footnotes in order of first appearance, starting at 1. A footnote that appears
        /// again keeps the number it already has, so rows with footnotes X, none, Y, X are numbered
        /// 1, none, 2, 1. Rows with HasFootnote but no positive FootnoteID get index -1.
        /// </summary>
        private void fillTechnicalDataControl()
        {
            List<FootnoteTextBlock> footnotes = new List<FootnoteTextBlock>();

            var technicalDataValues = currentArticle.TechnicalDataValues;

            if (technicalDataValues != null)
            {
                int footnote_idx = footnotes.Count + 1;
                int fn;

                foreach (var technicalValue in technicalDataValues)
                {
                    fn = -1;
                    if (technicalValue.FootnoteID > 0)
                    {
                        // check if we can find footnode textblock, if so the index is available (set is done below)
                        if (footnotes.Contains(technicalValue.Footnote))
                        {
                            // Finds the equal footnote already in the list and takes the index
                            // assigned to it.
                            foreach (var footnotetextblock in footnotes)
                            {
                                // added fix, wehen checking if contains did not work for some reason
                                // this posted workaround:
                                // http://stackoverflow.com/questions/236042/how-do-you-use-linq-to-query-object-properties-with-generic-lists
                                // see also: http://msdn.microsoft.com/de-de/library/bb339118.aspx  
                                if (footnotetextblock.Equals(technicalValue.Footnote))
                                {
                                    fn = footnotetextblock.Index;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // is not yet present in footnotes collection
                            FootnoteTextBlock ftb = technicalValue.Footnote;

                            ftb.Index = footnote_idx;
                            footnotes.Add(ftb);

                            // fn value to set in technicalValue afterwards
                            fn = footnote_idx;
                            footnote_idx = footnote_idx + 1;
                        }
                    }

                    // Writes the final number onto the row's footnote so the row shows the same
                    // index as the footnote list.
                    if (technicalValue.HasFootnote) technicalValue.Footnote.Index = fn;
                }
            }
            
            // The list items are built after the indexes are set, so the indexes are already in
            // place when the items are created.
            TechnicalData.ItemsSource = TechnicalDataListItem.GetItemsFromArray(technicalDataValues);

            Footnotes.ItemSource = FootnoteListItem.GetItemsFromArray(footnotes.ToArray());
        }

        /// <summary>
        /// Numbers footnotes as fillTechnicalDataControl does, but one list covers both shipment
        /// volumes and accessories. Accessories continue after the last shipment number, and a
        /// footnote used in both keeps its first number. For example, two shipment footnotes take 1
        /// and 2, and a new accessory footnote takes 3.
        /// </summary>
        private void fillScopeOfSupplyAndAccessoriesControl()
        {
            // add footnote markers
            List<FootnoteTextBlock> footnotes = new List<FootnoteTextBlock>();

            var article_shipmentVolume = currentArticle.ShipmentVolumes;

            if (article_shipmentVolume != null)
            {
                int footnote_idx = footnotes.Count + 1;
                int fn;

                foreach (var mysv in article_shipmentVolume)
                {
                    fn = -1;
                    if (mysv.FootnoteID > 0)
                    {
                        // check if we can find footnode textblock, if so the index is available (set is done below)
                        if (footnotes.Contains(mysv.Footnote))
                        {
                            foreach (var footnotetextblock in footnotes)
                            {
                                // added fix, wehen checking if contains did not work for some reason
                                // this posted workaround:
                                // http://stackoverflow.com/questions/236042/how-do-you-use-linq-to-query-object-properties-with-generic-lists
                                // see also: http://msdn.microsoft.com/de-de/library/bb339118.aspx  
                                if (footnotetextblock.Equals(mysv.Footnote))
                                {
                                    fn = footnotetextblock.Index;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // is not yet present in footnotes collection
                            FootnoteTextBlock ftb = mysv.Footnote;

                            ftb.Index = footnote_idx;
                            footnotes.Add(ftb);

                            // fn value to set in technicalValue afterwards
                            fn = footnote_idx;
                            footnote_idx = footnote_idx + 1;
                        }
                    }

                    if (mysv.HasFootnote) mysv.Footnote.Index = fn;
                }
            }

            ScopeOfSupplyAndAccessoriesControl.ItemsSourceScopeOfSupply = ShipmentVolumeListItem.GetItemsFromArray(article_shipmentVolume);

            var accessories = currentArticle.Accessories;

            if (accessories != null)
            {
                // The counter starts again at the current list count plus one, which continues the
                // numbering of the shipment volumes.
                int footnote_idx = footnotes.Count + 1;
                int fn;

                foreach (var myac in accessories)
                {
                    fn = -1;
                    if (myac.FootnoteID > 0)
                    {
                        // check if we can find footnode textblock, if so the index is available (set is done below)
                        if (footnotes.Contains(myac.Footnote))
                        {
                            foreach (var footnotetextblock in footnotes)
                            {
                                // added fix, wehen checking if contains did not work for some reason
                                // this posted workaround:
                                // http://stackoverflow.com/questions/236042/how-do-you-use-linq-to-query-object-properties-with-generic-lists
                                // see also: http://msdn.microsoft.com/de-de/library/bb339118.aspx 
                                if (footnotetextblock.Equals(myac.Footnote))
                                {
                                    fn = footnotetextblock.Index;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // is not yet present in footnotes collection
                            FootnoteTextBlock ftb = myac.Footnote;

                            ftb.Index = footnote_idx;
                            footnotes.Add(ftb);

                            // fn value to set in technicalValue afterwards
                            fn = footnote_idx;
                            footnote_idx = footnote_idx + 1;
                        }
                    }

                    if (myac.HasFootnote) myac.Footnote.Index = fn;
                }
            }
            
            ScopeOfSupplyAndAccessoriesControl.ItemsSourceAccessory = AccessoryListItem.GetItemsFromArray(accessories);
            
            Footnotes.ItemSource = FootnoteListItem.GetItemsFromArray(footnotes.ToArray());
        }

        /// <summary>
        /// Builds the performance tables from one parameter set per grid point. Each tc value
        /// becomes a row with one parameter set per to value, so 4 tc values and 5 to values give 4
        /// rows of 5 sets. For transcritical articles each tga value adds a row to the extended
        /// table.
        /// </summary>
        private void fillPerformanceDataControl()
        {
            List<PerformanceDataListItemBase> performancDataListItems = new List<PerformanceDataListItemBase>();
            List<PerformanceDataListItemBase> performancDataExtListItems = new List<PerformanceDataListItemBase>();

            // tv1, dtc2u and dto2h are read once from their fields and are the same at every grid
            // point.
            double tv1 = ValueControlTv1.Value;
            double dtc2u = ValueControlDtc2u.Value;
            double dto2h = ValueControlDto2h.Value;

            double[] poValues = RangePerformanceDataTo.Values;
            double[] pcValues = RangePerformanceDataTc.Values;

            foreach (double pc in pcValues)
            {
                List<CalculationParameters> parameters = new List<CalculationParameters>();

                foreach (double po in poValues)
                {
                    // Only to and tc vary from cell to cell. tle takes the row's tc value, so ShaL
                    // and ShgL rows, whose vertical axis is tle, vary tle instead.
                    CalculationParameters p = new CalculationParameters()
                    {
                        AppHost = AppHost.Host.Current,
                        Compressor = currentArticle,
                        CapacityData = currentCapacityData,
                        Motor = currentArticle.DefaultVapMotor,
                        RefrigerantAshrae = selectedRefrigerantAshrae,
                        Frequency1 = selectedFrequency1,
                        Frequency2 = selectedFrequency2,
                        FrequencyMotor = selectedFrequency1,
                        RotationSpeed = selectedRotationSpeed,
                        Voltage1 = selectedVoltage1,
                        VoltageMotor = selectedVoltage1,
                        To = po,
                        Tc = pc,
                        Tle = pc,
                        Tv1 = tv1,
                        Dtc2u = dtc2u,
                        Dto2h = dto2h,
                        IsDto2h100P = CheckEditDto2h.IsChecked ?? false,
                        IsSuctionGasTemp = IsSuctionGasTemp
                    };

                    parameters.Add(p);
                }

                // getPerformanceDataListItemObject picks the row type from the article type.
                performancDataListItems.Add(getPerformanceDataListItemObject(parameters.ToArray()));

                parameters.Clear();
            }

            if (IsTranscriticalCompressor)
            {
                double[] tgaValues = RangePerformanceDataTga.Values;

                foreach (double tga in tgaValues)
                {
                    List<CalculationParameters> parameters = new List<CalculationParameters>();

                    foreach (double po in poValues)
                    {
                        // Transcritical rows set tga instead of tc and tle and vary only to within
                        // a row.
                        CalculationParameters p = new CalculationParameters()
                        {
                            AppHost = AppHost.Host.Current,
                            Compressor = currentArticle,
                            CapacityData = currentCapacityData,
                            Motor = currentArticle.DefaultVapMotor,
                            RefrigerantAshrae = selectedRefrigerantAshrae,
                            Frequency1 = selectedFrequency1,
                            Frequency2 = selectedFrequency2,
                            FrequencyMotor = selectedFrequency1,
                            RotationSpeed = selectedFrequency1,
                            Voltage1 = selectedVoltage1,
                            VoltageMotor = selectedVoltage1,
                            To = po,
                            Tg2 = tga,
                            Tv1 = tv1,
                            Dtc2u = dtc2u,
                            Dto2h = dto2h,
                            IsDto2h100P = CheckEditDto2h.IsChecked ?? false,
                            IsSuctionGasTemp = IsSuctionGasTemp
                        };

                        parameters.Add(p);
                    }

                    performancDataExtListItems.Add(getExtPerformanceDataListItemObject(parameters.ToArray()));

                    parameters.Clear();
                }
            }

            {
                // The grid control that loadContentControls added is the panel's first child. If
                // it is not an IPerformanceDataControl, nothing is shown. The column headers are
                // the to values.
                IPerformanceDataControl performanceDataControl = dockPanelPerformanceData.Children[0] as IPerformanceDataControl;

                if (performanceDataControl != null)
                {
                    performanceDataControl.ItemsSource = performancDataListItems.ToArray();
                    performanceDataControl.ItemsSourceExt = performancDataExtListItems.ToArray();
                    performanceDataControl.HeaderItemsSource = poValues;
                }
            }
        }

        /// <summary>
        /// Numbers footnotes for the interface values as fillTechnicalDataControl does, then looks
        /// for the drawing. The drawing comes from the second entry of the construction image file
        /// names, joined with the construction images path. It is loaded only when that file
        /// exists; otherwise the image shown before stays.
        /// </summary>
        private void fillDimensionsAndConnectionsControl()
        {
            // add footnote markers
            List<FootnoteTextBlock> footnotes = new List<FootnoteTextBlock>();
            
            var interfaceValues = currentArticle.InterfaceValues;

            if (interfaceValues != null)
            {
                int footnote_idx = footnotes.Count + 1;
                int fn;

                foreach (var myiv in interfaceValues)
                {
                    fn = -1;
                    if (myiv.FootnoteID > 0)
                    {
                        // check if we can find footnode textblock, if so the index is available (set is done below)
                        if (footnotes.Contains(myiv.Footnote))
                        {
                            foreach (var footnotetextblock in footnotes)
                            {
                                // added fix, wehen checking if contains did not work for some reason
                                // this posted workaround:
                                // http://stackoverflow.com/questions/236042/how-do-you-use-linq-to-query-object-properties-with-generic-lists
                                // see also: http://msdn.microsoft.com/de-de/library/bb339118.aspx 
                                if (footnotetextblock.Equals(myiv.Footnote))
                                {
                                    fn = footnotetextblock.Index;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // is not yet present in footnotes collection
                            FootnoteTextBlock ftb = myiv.Footnote;

                            ftb.Index = footnote_idx;
                            footnotes.Add(ftb);

                            // fn value to set in technicalValue afterwards
                            fn = footnote_idx;
                            footnote_idx = footnote_idx + 1;
                        }
                    }
                    if (myiv.HasFootnote) myiv.Footnote.Index = fn;
                }
            }

            DimensionsAndConnections.ItemsSource = InterfaceListItem.GetItemsFromArray(interfaceValues);
            
            Footnotes.ItemSource = FootnoteListItem.GetItemsFromArray(footnotes.ToArray());

            if (currentArticle.WebConstructionMeasurementImageFilenames != null && 
                string.IsNullOrWhiteSpace(currentArticle.WebConstructionMeasurementImageFilenames[1]) == false)
            {
                string tryFile = PathHelper.Combine(AppHost.Host.Current.Settings.ArticleConstructionImagesPath, currentArticle.WebConstructionMeasurementImageFilenames[1]);

                if (File.Exists(tryFile))
                {
                    DimensionsAndConnections.Image = new System.Drawing.Bitmap(tryFile);
                }
            }
        }

        /// <summary>
        /// Raises the certificates event with the certification types for this article and the
        /// selected refrigerant. It runs again whenever the refrigerant changes.
        /// </summary>
        private void fillCertificates()
        {
            raiseFillCertificatesEvent(CertificationTypeListItem.GetItemsFromArray(
                AppHost.Host.Current.DboManager.GetCertificationTypesByArticleIDAndRefrigerantAshrae(currentArticle.ID, selectedRefrigerantAshrae)));
        }

        /// <summary>
        /// Loads the large product image from the images folder when the file exists. A missing
        /// file leaves the image as it was.
        /// </summary>
        private void fillProductPhoto()
        {
            string tryFile = PathHelper.Combine(AppHost.Host.Current.Settings.ArticleImagesPath, currentArticle.WebImageLargeFilename);

            if (File.Exists(tryFile))
            {
                ProductPhoto.Image = new System.Drawing.Bitmap(tryFile);
            }
        }

        /// <summary>
        /// Builds the tender text as one HTML string: proposal text, results table, operating
        /// parameters, technical data, scope of supply, accessories and notes. One footnote list
        /// spans technical data, scope of supply and accessories, so numbering runs across them,
        /// and a note numbered 1 in technical data is shown as 1 again in accessories. Result
        /// values are the result control's display strings from the last calculation.
        /// </summary>
        private void fillTenderText()
        {
            var sb = new StringBuilder();

            sb.AppendFormat("<p>{0}</p>", currentArticle.DisplayProposalText);

            List<FootnoteTextBlock> footnotes = new List<FootnoteTextBlock>();

            sb.AppendFormat("<h4>{0}</h4>", ResMan["Vap.Product.TechnicalData"]);
            // The title uses HeadlineTitle's text, which updateTitle sets with the
            // refrigerant-dependent suffix.
            sb.AppendFormat("<b>CALDEDEX<br/>{0}</b>", HeadlineTitle.Text);
            sb.Append("<table cellpadding=0 border=0>");
            // Duplex articles get one column per quantity, one row per compressor and a sum row.
            // The current column is added only when the result control shows current, which
            // updateResultPanel ties to frequencies of 50 or 60.
            if (IsDuplexCompressor)
            {
                sb.Append(@"
                    <colgroup>
                        <col width=100 />
                        <col width=60 />
                        <col width=60 />
                        <col width=60 />
                        <col width=60 />
                        <col width=60 />
                        <col width=60 />
                    </colgroup>");

                sb.AppendFormat("<tr><td align=left width=100></td><td>f</td><td>Q<sub>o</sub></td><td>Q<sub>o</sub>'</td><td>P</td>");

                if (resultControl.VisibilityCurrent == Visibility.Visible)
                {
                    sb.Append("<td>I</td>");
                }
                sb.Append("</tr>");

                sb.AppendFormat("<tr><td align=left width=100>{0} 1</td><td>{1} Hz</td><td>{2} {3}</td><td>{4} {5}</td><td>{6} {7}</td>",
                    ResMan["Vap.General.Compressor"],
                    selectedFrequency1,
                    resultControl.Verdichterkälteleistung1,
                    resultControl.VerdichterkälteleistungUnit,
                    resultControl.Verdampferkälteleistung1,
                    resultControl.VerdampferkälteleistungUnit,
                    resultControl.Leistungsaufname1,
                    resultControl.LeistungsaufnameUnit);

                if (resultControl.VisibilityCurrent == Visibility.Visible)
                {
                    sb.AppendFormat("<td>{0} {1}</td>", resultControl.Stromaufnahme1, resultControl.StromaufnahmeUnit);
                }

                sb.Append("</tr>");

                sb.AppendFormat("<tr><td align=left width=100>{0} 2</td><td>{1} Hz</td><td>{2} {3}</td><td>{4} {5}</td><td>{6} {7}</td>",
                    ResMan["Vap.General.Compressor"],
                    selectedFrequency2,
                    resultControl.Verdichterkälteleistung2,
                    resultControl.VerdichterkälteleistungUnit,
                    resultControl.Verdampferkälteleistung2,
                    resultControl.VerdampferkälteleistungUnit,
                    resultControl.Leistungsaufname2,
                    resultControl.LeistungsaufnameUnit);

                if (resultControl.VisibilityCurrent == Visibility.Visible)
                {
                    sb.AppendFormat("<td>{0} {1}</td>", resultControl.Stromaufnahme2, resultControl.StromaufnahmeUnit);
                }

                sb.Append("</tr>");

                sb.AppendFormat("<tr><td align=left width=100>{0}</td><td></td><td>{1} {2}</td><td>{3} {4}</td><td>{5} {6}</td>",
                    ResMan["Vap.Product.Sum"],
                    resultControl.VerdichterkälteleistungTotal,
                    resultControl.VerdichterkälteleistungUnit,
                    resultControl.VerdampferkälteleistungTotal,
                    resultControl.VerdampferkälteleistungUnit,
                    resultControl.LeistungsaufnameTotal,
                    resultControl.LeistungsaufnameUnit);

                if (resultControl.VisibilityCurrent == Visibility.Visible)
                {
                    sb.AppendFormat("<td>{0} {1}</td>", resultControl.StromaufnahmeTotal, resultControl.StromaufnahmeUnit);
                }
                sb.Append("</tr>");

            }
            else
            {
                // A single compressor lists its totals, one quantity per row.
                sb.Append("<colgroup><col width=250></colgroup>");

                sb.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>",
                    ResMan["Vap.General.Verdichterkälteleistung"],
                    resultControl.VerdichterkälteleistungTotal,
                    resultControl.VerdichterkälteleistungUnit);

                // Open compressors show drive power instead of power input.
                if (IsOpenCompressor)
                {
                    sb.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>",
                        ResMan["Vap.General.DrivePower"],
                        resultControl.LeistungsaufnameTotal,
                        resultControl.LeistungsaufnameUnit);
                }
                else
                {
                    sb.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>",
                        ResMan["Vap.General.Leistungsaufname"],
                        resultControl.LeistungsaufnameTotal,
                        resultControl.LeistungsaufnameUnit);
                }

                // For open compressors the torque row shows the result control's Stromaufnahme1
                // value and unit. Other articles show current only when the result control makes
                // it visible.
                if (IsOpenCompressor)
                {
                    sb.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>",
                        ResMan["Vap.General.Torque"],
                        resultControl.Stromaufnahme1, 
                        resultControl.StromaufnahmeUnit);
                }
                else
                {
                    if (resultControl.VisibilityCurrent == Visibility.Visible)
                    {
                        sb.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>",
                            ResMan["Vap.General.Stromaufnahme"],
                            resultControl.StromaufnahmeTotal, 
                            resultControl.StromaufnahmeUnit);
                    }
                }

                sb.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>",
                    ResMan["Vap.General.Massenstrom"],
                    resultControl.Massenstrom, 
                    resultControl.MassenstromUnit);

            }
            sb.Append("</table>");

            sb.AppendFormat("<br/>{0}:", ResMan["Vap.TenderText.OperationParams"]);
            sb.Append("<table cellpadding=0 border=0>");
            sb.Append("<colgroup><col width=250></colgroup>");

            sb.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1}</td></tr>",
                ResMan["Vap.General.Refrigerant"],
                SelectionRefrigerant.Text);

            sb.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>",
                ResMan["Vap.General.EvaporationTemperature"],
                ValueControlTo.DisplayValueRaw,
                UnitLiteralTo.Value);

            // Transcritical calculations list high pressure and tga. Every other case lists tc.
            if (IsTranscriticalCompressor && IsTranscriticalCalculation)
            {
                sb.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>",
                    ResMan["Vap.General.HighPressure"],
                    ValueControlPressure.DisplayValueRaw,
                    UnitLiteralPressure.Value);

                sb.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>",
                    ResMan["Vap.General.Gaskühleraustrittstemp"],
                    ValueControlTga.DisplayValueRaw,
                    UnitLiteralTga.Value);
            }
            else
            {
                sb.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>",
                    ResMan["Vap.General.CondensingTemperature"],
                    ValueControlTc.DisplayValueRaw,
                    UnitLiteralTc.Value);
            }

            // Open compressors show rotation speed and other single compressors the frequency.
            // Duplex articles show no frequency here because their frequencies are already in the
            // results table.
            if (IsOpenCompressor)
            {
                sb.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} 1/min</td></tr>",
                    ResMan["Vap.General.RotationSpeed"],
                    selectedRotationSpeed);
            }
            else
            {
                if (!IsDuplexCompressor)
                {
                    sb.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} Hz</td></tr>",
                        ResMan["Vap.General.Frequency"],
                        selectedFrequency1);
                }
            }

            sb.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>",
                IsSuctionGasTemp ? ResMan["Vap.General.SuctionGasTemperature"] : ResMan["Vap.General.SuctionGasOverheat"],
                ValueControlTv1.DisplayValueRaw,
                UnitLiteralTv1.Value);

            sb.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>",
                ResMan["Vap.General.Subcooling"],
                ValueControlDtc2u.DisplayValueRaw,
                UnitLiteralDtc2u.Value);

            sb.Append("</table>");

            // A technical data row gets a superscript note number only when a footnote was
            // numbered for it, that is when fn is above 0.
            if (currentArticle.TechnicalDataValues != null)
            {
                sb.Append("<table cellpadding=0 border=0>");
                sb.Append("<colgroup><col width=250></colgroup>");

                int footnote_idx = footnotes.Count + 1;
                int fn;
                foreach (var tdv in currentArticle.TechnicalDataValues)
                {
                    fn = -1;
                    if (tdv.FootnoteID > 0)
                    {
                        if (footnotes.Contains(tdv.Footnote))
                        {
                            foreach (var footnotetextblock in footnotes)
                            {
                                // added fix, wehen checking if contains did not work for some reason
                                // this posted workaround:
                                // http://stackoverflow.com/questions/236042/how-do-you-use-linq-to-query-object-properties-with-generic-lists
                                // see also: http://msdn.microsoft.com/de-de/library/bb339118.aspx  
                                if (footnotetextblock.Equals(tdv.Footnote))
                                {
                                    fn = footnotetextblock.Index;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // is not yet present in footnotes collection
                            FootnoteTextBlock ftb = tdv.Footnote;

                            ftb.Index = footnote_idx;
                            footnotes.Add(ftb);

                            // fn value to set in technicalValue afterwards
                            fn = footnote_idx;
                            footnote_idx = footnote_idx + 1;
                        }
                    }

                    if (fn > 0)
                    {
                        sb.AppendFormat("<tr><td align=left width=300>{0} <sup>{1})</sup></td><td>{2} {3}</td></tr>",
                                        ApplicationHelper.ReplaceGreekChars(tdv.TechnicalDataDescription.Title),
                                        fn,
                                        ApplicationHelper.ReplaceGreekChars(tdv.Value),
                                        tdv.TechnicalDataDescription.Unit);
                    }
                    else
                    {
                        sb.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>",
                                ApplicationHelper.ReplaceGreekChars(tdv.TechnicalDataDescription.Title),
                                ApplicationHelper.ReplaceGreekChars(tdv.Value),
                                tdv.TechnicalDataDescription.Unit);
                    }
                }
                sb.Append("</table>");
            }

            if (currentArticle.ShipmentVolumes != null)
            {
                sb.AppendFormat("<h4>{0}</h4>", ResMan["Vap.General.ScopeOfSupply"]);

                int footnote_idx = footnotes.Count + 1;
                int fn;
                foreach (var mysv in currentArticle.ShipmentVolumes)
                {
                    fn = -1;
                    if (mysv.FootnoteID > 0)
                    {
                        if (footnotes.Contains(mysv.Footnote))
                        {
                            foreach (var footnotetextblock in footnotes)
                            {
                                // added fix, wehen checking if contains did not work for some reason
                                // this posted workaround:
                                // http://stackoverflow.com/questions/236042/how-do-you-use-linq-to-query-object-properties-with-generic-lists
                                // see also: http://msdn.microsoft.com/de-de/library/bb339118.aspx  
                                if (footnotetextblock.Equals(mysv.Footnote))
                                {
                                    fn = footnotetextblock.Index;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // is not yet present in footnotes collection
                            FootnoteTextBlock ftb = mysv.Footnote;

                            ftb.Index = footnote_idx;
                            footnotes.Add(ftb);

                            // fn value to set in technicalValue afterwards
                            fn = footnote_idx;
                            footnote_idx = footnote_idx + 1;
                        }
                    }

                    if (fn > 0)
                    {
                        sb.AppendFormat("<p>{0} <sup>{1})</sup></p>", mysv.ShipmentVolumeTextBlock.Text, fn);
                    }
                    else
                    {
                        sb.AppendFormat("<p>{0}</p>", mysv.ShipmentVolumeTextBlock.Text);
                    }
                }
            }

            if (currentArticle.Accessories != null)
            {
                sb.AppendFormat("<h4>{0}</h4>", ResMan["Vap.General.Accessory"]);

                int footnote_idx = footnotes.Count + 1;
                int fn;
                foreach (var myac in currentArticle.Accessories)
                {
                    fn = -1;
                    if (myac.FootnoteID > 0)
                    {
                        if (footnotes.Contains(myac.Footnote))
                        {
                            foreach (var footnotetextblock in footnotes)
                            {
                                // added fix, wehen checking if contains did not work for some reason
                                // this posted workaround:
                                // http://stackoverflow.com/questions/236042/how-do-you-use-linq-to-query-object-properties-with-generic-lists
                                // see also: http://msdn.microsoft.com/de-de/library/bb339118.aspx  
                                if (footnotetextblock.Equals(myac.Footnote))
                                {
                                    fn = footnotetextblock.Index;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // is not yet present in footnotes collection
                            FootnoteTextBlock ftb = myac.Footnote;

                            ftb.Index = footnote_idx;
                            footnotes.Add(ftb);

                            // fn value to set in technicalValue afterwards
                            fn = footnote_idx;
                            footnote_idx = footnote_idx + 1;
                        }
                    }

                    if (fn > 0)
                    {
                        sb.AppendFormat("<p>{0} <sup>{1})</sup></p>", myac.AccessoryTextBlock.Text, fn);
                    }
                    else
                    {
                        sb.AppendFormat("<p>{0}</p>", myac.AccessoryTextBlock.Text);
                    }
                }
            }

            // The notes list every collected footnote with its number and text, in numbering
            // order, and is left out when there are none.
            if (footnotes.Count > 0)
            {
                sb.AppendFormat("<h5>{0}</h5>", ResMan["Vap.Print.Notes"]);
                sb.Append("<table cellpadding=0 border=0>");
                sb.Append("<colgroup><col width=30></colgroup>");
                foreach (var ft in footnotes)
                {
                    sb.AppendFormat("<tr><td align=left valign=top width=30><sup>{0})</sup></td><td>{1}</td></tr>", ft.Index, ft.Text);
                }
                sb.Append("</table>");
            }

            TenderText.Html = sb.ToString();
        }

        /// <summary>
        /// Only a transcritical article with optimal pressure checked can fail this check. The
        /// point formed by CO2.po of to and the current pressure must lie inside at least one of
        /// the three limit polygons. Every other case returns true.
        /// </summary>
        private bool checkOptimalHighPressureInsideApplicationLimits()
        {
            if (this.IsTranscriticalCompressor)
            {
                if (CheckEditOptimalPhd.IsChecked == true)
                {
                    double po = CO2.po(selectedRefrigerantAshrae, ValueControlTo.Value);
                    double pc = ValueControlPressure.Value;
                    bool isPointInsidePrimaryApplicationLimits = CalculationHelper.IsPointInsidePolygon(po, pc, currentCapacityData.ValidApplicationLimits);
                    bool isPointInsideSecondaryApplicationLimits1 = CalculationHelper.IsPointInsidePolygon(po, pc, currentCapacityData.ValidApplicationLimits1);
                    bool isPointInsideSecondaryApplicationLimits2 = CalculationHelper.IsPointInsidePolygon(po, pc, currentCapacityData.ValidApplicationLimits2);

                    return (isPointInsidePrimaryApplicationLimits || isPointInsideSecondaryApplicationLimits1 || isPointInsideSecondaryApplicationLimits2);
                }
            }
            return true;
        }
        /// <summary>
        /// Sets visibility, enabled and read-only states from the article type and current values.
        /// The only value it changes is dtc2u, which it resets to the article default while the
        /// field is disabled.
        /// </summary>
        private void updateUI()
        {
            TextBlockAltCompressor.Visibility = _isStandAlone ? Visibility.Collapsed : Visibility.Visible;

            // The dto2h field can be edited unless the 100% option is checked. An indeterminate
            // (null) box leaves it editable.
            ValueControlDto2h.IsEnabled = CheckEditDto2h.IsChecked.HasValue ? !CheckEditDto2h.IsChecked.Value : true;

            // show warning
            ArticleWarning.Visibility = (ArticleWarning.HasItems ? Visibility.Visible : Visibility.Collapsed);

            // update ranges
            RangePerformanceDataTo.EnableSteps = RangePerformanceDataTga.EnableSteps = !IsTranscriticalCompressor;
            // The tga range is visible only for transcritical articles. The subcritical branch
            // further down collapses it as well.
            RangePerformanceDataTga.Visibility = IsTranscriticalCompressor ? Visibility.Visible : Visibility.Collapsed;

            // max efc frequency
            StackPanelMaxEfcFrequency.Visibility = TextBlockMaxEfcFrequency.Visibility = InfoControlMaxEfcFrequency.Visibility = enableMaxEfcFrequency ? Visibility.Visible : Visibility.Collapsed;

            // The info text is shown for R410A, R744, HC articles and ATEX articles with R290,
            // R600a or R1270, all with the same text resource. Otherwise the text is cleared as
            // well as hidden, which also empties the PerformanceDataHint that getPrintArgs reads.
            if ((selectedRefrigerantAshrae == "R410A") || (selectedRefrigerantAshrae == "R744") || 
                this.currentArticle.IsHcArticle ||
                (this.currentArticle.IsAtexArticle && selectedRefrigerantAshrae == "R290") ||
                (this.currentArticle.IsAtexArticle && selectedRefrigerantAshrae == "R600a") ||
                (this.currentArticle.IsAtexArticle && selectedRefrigerantAshrae == "R1270"))
            {
                TextBlockResultInfo.Visibility = Visibility.Visible;
                TextBlockResultInfo.SetBinding(TextBlock.TextProperty, new Binding("Value")
                {
                    Source = new TextLocalizationValue("Vap.Info.CO2withR410A")
                });
            }
            else
            {
                TextBlockResultInfo.Text = null;
                TextBlockResultInfo.Visibility = Visibility.Collapsed;
            }

            //show tc/tle control
            if (this.IsShAggregat)
            {
                // ShaL and ShgL articles compute tc, so tc is read-only and tle is entered
                // instead. The range title switches to match.
                ValueControlTc.ReadOnly = true;
                TextBlockTle.Visibility = StackPanelTle.Visibility = Visibility.Visible;
                RangePerformanceDataTc.Title = "tle";
            }
            else
            {
                ValueControlTc.ReadOnly = false;
                TextBlockTle.Visibility = StackPanelTle.Visibility = Visibility.Collapsed;
                RangePerformanceDataTc.Title = "tc";
            }

            // betriebsverhalten
            if (this.IsOpenCompressor)
            {
                StackPanelRts.Visibility = Visibility.Visible;
                StackPanelFq.Visibility = Visibility.Collapsed;
            }
            else
            {
                StackPanelRts.Visibility = Visibility.Collapsed;
                StackPanelFq.Visibility = Visibility.Visible;
            }

            // Two-stage articles and transcritical calculations take no subcooling input. The
            // field is disabled and held at the article default, so the calculation always
            // receives that default.
            if (IsTwoStageCompressor || (IsTranscriticalCompressor && IsTranscriticalCalculation))
            {
                // disable subcooling since it is not used
                ValueControlDtc2u.IsEnabled = false;
                ValueControlDtc2u.Value = Defaults.GetDtc2u(currentArticle);
            }
            else
            {
                ValueControlDtc2u.IsEnabled = true;
            }

            if (IsTranscriticalCompressor && IsTranscriticalCalculation)
            {
                // überkritische Auslegung aktiv
                TextBlockPressure.SetBinding(TextBlock.TextProperty, new Binding("Value")
                {
                    Source = new TextLocalizationValue("Vap.General.HighPressure")
                });
                // In a transcritical calculation tc is disabled and tga and the optimal option are
                // shown. The pressure is read-only while the optimal pressure is being computed.
                ValueControlTc.IsEnabled = false;
                UnitLiteralTga.Visibility =
                TextBlockTga.Visibility =
                ValueControlTga.Visibility =
                CheckEditOptimalPhd.Visibility =
                InfoControlPhd.Visibility = Visibility.Visible;

                ValueControlPressure.ReadOnly = CheckEditOptimalPhd.IsChecked == true || !IsTranscriticalCompressor;

            }
            else
            {
                TextBlockPressure.SetBinding(TextBlock.TextProperty, new Binding("Value")
                {
                    Source = new TextLocalizationValue("Vap.General.CondensingPressure")
                });
                ValueControlTc.IsEnabled = true;
                UnitLiteralTga.Visibility =
                TextBlockTga.Visibility =
                ValueControlTga.Visibility =
                CheckEditOptimalPhd.Visibility =
                InfoControlPhd.Visibility =
                RangePerformanceDataTga.Visibility = Visibility.Collapsed;

                // Subcritically, only transcritical articles may type a pressure, which then
                // drives tc through ValueControlPressure_ValueChanged.
                ValueControlPressure.ReadOnly = !IsTranscriticalCompressor;
            }
            // The tv1 field and its unit label follow the selected suction-gas mode.
            if (IsSuctionGasTemp)
            {
                ValueControlTv1.Type = UnitLiteralTv1.Type = UnitType.Temperature;
            }
            else
            {
                ValueControlTv1.Type = UnitLiteralTv1.Type = UnitType.TemperatureOffset;
            }
        }

        /// <summary>
        /// Collects everything the print worker needs: article, capacity data, a copy of the limits
        /// diagram, the dialog's letter fields, and a dictionary of display strings, raw values and
        /// flags. Every value is read from the fields and the result control as they are at this
        /// moment.
        /// </summary>
        private PrintArgs getPrintArgs(PrintForm form)
        {
            PrintArgs p = new PrintArgs()
            {
                Article = currentArticle,
                CapactiyData = currentCapacityData,
                ResMan = ResMan,
                // A copy per print: the print callback disposes the image it inserts.
                OperationLimitImage = (System.Drawing.Bitmap)OperatingLimits.Image?.Clone(),

                ReturnAddress = form.ReturnAddress,
                ReceiverAddress = form.ReceiverAddress,
                CoverLetter = form.CoverLetter,
                CoverLetterText = form.CoverLetterText,
                SelectedOptions = form.SelectedOptions,
                Subject = form.Subject,
                Date = form.Date,
                ShortSign = form.ShortSign,
                DirectDial = form.DirectDial
            };

            p.Values.Add("CompressorTitle", HeadlineTitle.Text);
            p.Values.Add("Ashrae", selectedRefrigerantAshrae);
            p.Values.Add("DisplayAshrae", SelectionRefrigerant.Text);
            p.Values.Add("IsDuplexCompressor", IsDuplexCompressor);
            p.Values.Add("IsCo2Compressor", IsCo2Compressor);
            p.Values.Add("IsOpenCompressor", IsOpenCompressor);
            p.Values.Add("IsShAggregat", IsShAggregat);
            p.Values.Add("IsTranscriticalCompressor", IsTranscriticalCompressor);
            p.Values.Add("IsTranscriticalCalculation", IsTranscriticalCalculation);
            p.Values.Add("IsTwoStageCompressor", IsTwoStageCompressor);

            p.Values.Add("TcValues", RangePerformanceDataTc.Values);
            p.Values.Add("ToValues",RangePerformanceDataTo.Values);
            p.Values.Add("TgaValues", RangePerformanceDataTga.Values);

            p.Values.Add("ValueRotationSpeed", selectedRotationSpeed);
            p.Values.Add("UnitRotationSpeed", Zeta.EnterpriseLibrary.Tools.StringHelper.GetEnumDescription(Unit.rpm));

            p.Values.Add("ValueFrequency1", selectedFrequency1);
            p.Values.Add("ValueFrequency2", selectedFrequency2);
            p.Values.Add("UnitFrequency", Zeta.EnterpriseLibrary.Tools.StringHelper.GetEnumDescription(Unit.Hz));

            p.Values.Add("ValueVoltage1", selectedVoltage1);
            p.Values.Add("UnitVoltage", Zeta.EnterpriseLibrary.Tools.StringHelper.GetEnumDescription(Unit.Volt));

            p.Values.Add("DisplayValueTo", ValueControlTo.DisplayValueRaw);
            p.Values.Add("UnitTo", (string)UnitLiteralTo.Value);
            p.Values.Add("DisplayValueTc", ValueControlTc.DisplayValueRaw);
            p.Values.Add("UnitTc", (string)UnitLiteralTc.Value);

            // The Pc and Phd entries both carry the same pressure field text and unit.
            p.Values.Add("DisplayValuePc", ValueControlPressure.DisplayValueRaw);
            p.Values.Add("UnitPc", (string)UnitLiteralPressure.Value);
            p.Values.Add("DisplayValuePhd", ValueControlPressure.DisplayValueRaw);
            p.Values.Add("UnitPhd", (string)UnitLiteralPressure.Value);

            p.Values.Add("DisplayValuePo", ValueControlPo.DisplayValueRaw);
            p.Values.Add("UnitPo", (string)UnitLiteralPo.Value);

            p.Values.Add("DisplayValueDtc2u", ValueControlDtc2u.DisplayValueRaw);
            p.Values.Add("ValueDtc2u", (double)ValueControlDtc2u.Value);
            p.Values.Add("UnitDtc2u", (string)UnitLiteralDtc2u.Value);

            p.Values.Add("DisplayValueTv1", ValueControlTv1.DisplayValueRaw);
            p.Values.Add("ValueTv1", (double)ValueControlTv1.Value);
            p.Values.Add("UnitTv1", (string)UnitLiteralTv1.Value);

            // The dto2h entries follow the 100% option: when it is checked the display is 100%,
            // the value 0 and the unit empty. IsChecked.Value requires the box to hold true or
            // false.
            p.Values.Add("IsDto2h100P", (bool)CheckEditDto2h.IsChecked.Value);
            p.Values.Add("DisplayValueDto2h", (bool)CheckEditDto2h.IsChecked.Value ? "100%" : ValueControlDto2h.DisplayValueRaw);
            p.Values.Add("ValueDto2h", (bool)CheckEditDto2h.IsChecked.Value ? 0 : ValueControlDto2h.Value);
            p.Values.Add("UnitDto2h", (bool)CheckEditDto2h.IsChecked.Value ? string.Empty : (string)UnitLiteralDto2h.Value);

            p.Values.Add("ValueQo1di", resultControl.Verdichterkälteleistung1);
            p.Values.Add("ValueQo2di", resultControl.Verdichterkälteleistung2);
            p.Values.Add("ValueQoTotaldi", resultControl.VerdichterkälteleistungTotal);
            p.Values.Add("UnitQodi", resultControl.VerdichterkälteleistungUnit);

            p.Values.Add("ValueQo1da", resultControl.Verdampferkälteleistung1);
            p.Values.Add("ValueQo2da", resultControl.Verdampferkälteleistung2);
            p.Values.Add("ValueQoTotalda", resultControl.VerdampferkälteleistungTotal);
            p.Values.Add("UnitQoda", resultControl.VerdampferkälteleistungUnit);

            p.Values.Add("ValuePe1", resultControl.Leistungsaufname1);
            p.Values.Add("ValuePe2", resultControl.Leistungsaufname2);
            p.Values.Add("ValuePeTotal", resultControl.LeistungsaufnameTotal);
            p.Values.Add("UnitPe", resultControl.LeistungsaufnameUnit);

            // Current entries print a dash and no unit while the result control hides current.
            p.Values.Add("ValueI1", resultControl.VisibilityCurrent == Visibility.Visible ? resultControl.Stromaufnahme1 : "-");
            p.Values.Add("ValueI2", resultControl.VisibilityCurrent == Visibility.Visible ? resultControl.Stromaufnahme2 : "-");
            p.Values.Add("ValueITotal", resultControl.VisibilityCurrent == Visibility.Visible ? resultControl.StromaufnahmeTotal : "-");
            p.Values.Add("UnitI", resultControl.VisibilityCurrent == Visibility.Visible ? resultControl.StromaufnahmeUnit : string.Empty);

            // ValueM reuses Stromaufnahme1 and its unit, the same value the tender text shows as
            // torque for open compressors.
            p.Values.Add("ValueM", resultControl.Stromaufnahme1);
            p.Values.Add("UnitM", resultControl.StromaufnahmeUnit);

            p.Values.Add("ValueCOP", resultControl.Kaelteleistungszahl);

            p.Values.Add("ValueQc", resultControl.Verfluessigungsleistung);
            p.Values.Add("UnitQc", resultControl.VerfluessigungsleistungUnit);
            p.Values.Add("ValuemR", resultControl.Massenstrom);
            p.Values.Add("UnitmR", resultControl.MassenstromUnit);

            p.Values.Add("ValuetFUA", resultControl.TemperaturZwischenkühleraustritt);
            p.Values.Add("UnittFUA", Zeta.EnterpriseLibrary.Tools.StringHelper.GetEnumDescription(UnitHelper.GetUnitByUnitType(UnitType.Temperature)));

            p.Values.Add("ValueTga", ValueControlTga.DisplayValueRaw);
            p.Values.Add("UnitTga", (string)UnitLiteralTga.Value);

            p.Values.Add("ValueTle", ValueControlTle.DisplayValueRaw);
            p.Values.Add("UnitTle", (string)UnitLiteralTle.Value);
            p.Values.Add("PerformanceDataHint", TextBlockResultInfo.Text);

            p.Values.Add("IsSuctionGasTemp", IsSuctionGasTemp);

            p.Values.Add("EnableTv2", enableVerdichtungsendtemperatur);
            p.Values.Add("ValueTv2", resultControl.Verdichtungsendtemperatur);

            p.Values.Add("EnableMaxEfcFrequency", enableMaxEfcFrequency);
            p.Values.Add("ValueMaxEfcFrequency", ValueControlMaxEfcFrequency.DisplayValueRaw);

            return p;
        }

        private void updateResultPanel()
        {
            // The result control created by loadContentControls is the first child. If it is not
            // an IArticleResultControl, nothing is set.
            IArticleResultControl rc = dockPanelResult.Children[0] as IArticleResultControl;

            if (rc != null)
            {
                // The mobile variant always shows current. Otherwise current is shown only when
                // every active frequency is 50 or 60; a duplex article at 50 and 55, for example,
                // hides it.
                if (AppHost.Host.Current.Settings.IsMobileVersion)
                {
                    rc.VisibilityCurrent = Visibility.Visible;
                }
                else
                {
                    if (IsDuplexCompressor)
                    {
                        rc.VisibilityCurrent = (selectedFrequency1 == 50 || selectedFrequency1 == 60) && (selectedFrequency2 == 50 || selectedFrequency2 == 60) ? Visibility.Visible : Visibility.Collapsed;
                    }
                    else
                    {
                        rc.VisibilityCurrent = (selectedFrequency1 == 50 || selectedFrequency1 == 60) ? Visibility.Visible : Visibility.Collapsed;
                    }
                }

                // The compression end temperature row follows enableVerdichtungsendtemperatur.
                rc.VisibilityVerdichtungsendtemperatur = enableVerdichtungsendtemperatur ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Uses Description1X instead of Description1 when the selected refrigerant is listed in
        /// the settings' RefrigerantsWithTitleSuffix.
        /// </summary>
        private void updateTitle()
        {
            string title = HeadlineTitle.Text = currentArticle.Description1;
            if (AppHost.Host.Current.Settings.RefrigerantsWithTitleSuffix.Contains(selectedRefrigerantAshrae))
            {
                title = currentArticle.Description1X;
            }
            HeadlineTitle.Text = title;
        }

        /// <summary>
        /// The mobile variant looks up the voltage belonging to the first frequency's pair. The
        /// other variant always uses 400, which matches its frequency pairs.
        /// </summary>
        private void updateVoltageField()
        {
            if (AppHost.Host.Current.Settings.IsMobileVersion)
            {
                ValueControlVoltage.Value = FrequencyVoltagePair.GetVoltageByFrequency(selectedFrequency1);
            }
            else
            {
                ValueControlVoltage.Value = 400;
            }
        }

        /// <summary>
        /// Counterpart of setPredefinedValues, used for the alternative-article form. The operating
        /// point is written by mode: phd and tga in a transcritical calculation, tle for ShaL and
        /// ShgL articles, tc otherwise. dto2h is written only while the 100% option is off, tv1 or
        /// dtv1h by suction-gas mode, and rs when the rotation speed field is visible, otherwise
        /// both frequencies.
        /// </summary>
        private PredefinedValueCollection collectPredefinedValues()
        {
            //
            // these properties are constricted, sometimes the deendencies are not resolved (i.e. tga vs. tc vs. pHd vs. isoptPhd)
            //

            PredefinedValueCollection pvc = new PredefinedValueCollection();

            pvc.Add("to", ValueControlTo.Value);
            pvc.Add("dtc2u", ValueControlDtc2u.Value);
            pvc.Add("refrigerant", selectedRefrigerantAshrae);
            // IsChecked.Value requires the optimal-pressure box to hold true or false.
            pvc.Add("isoptPhd", CheckEditOptimalPhd.IsChecked.Value);

            if (IsTranscriticalCalculation)
            {
                pvc.Add("phd", ValueControlPressure.Value);
                pvc.Add("tga", ValueControlTga.Value);
            }
            else if (IsShAggregat)
            {
                pvc.Add("tle", ValueControlTle.Value);
            }
            else
            {
                pvc.Add("tc", ValueControlTc.Value);
            }

            if (CheckEditDto2h.IsChecked != true)
            {
                pvc.Add("dto2h", ValueControlDto2h.Value);
            }

            pvc.Add(IsSuctionGasTemp ? "tv1" : "dtv1h", ValueControlTv1.Value);

            if (ValueControlRotationSpeed.IsVisible)
            {
                pvc.Add("rs", selectedRotationSpeed);
            }
            else
            {
                pvc.Add("fq1", selectedFrequency1);
                pvc.Add("fq2", selectedFrequency2);
            }

            return pvc;
        }

        /// <summary>
        /// The checks run in this order, so a duplex article always gets the duplex row type. A
        /// transcritical article gets the subcritical row type here; its transcritical rows come
        /// from getExtPerformanceDataListItemObject.
        /// </summary>
        private PerformanceDataListItemBase getPerformanceDataListItemObject(CalculationParameters[] parameters)
        {
            if (IsDuplexCompressor == true)
            {
                return new PerformanceDataDupListItem(parameters);
            }

            if (IsTranscriticalCompressor == true)
            {
                return new PerformanceDataSubListItem(parameters);
            }

            if (currentArticle.IsShaLArticle || currentArticle.IsShgLArticle)
            {
                return new PerformanceDataShlListItem(parameters);
            }

            if (IsOpenCompressor == true)
            {
                return new PerformanceDataOpenListItem(parameters);
            }

            return new PerformanceDataStdListItem(parameters);
        }

        /// <summary>
        /// Every extended row is a transcritical row. It is called only for transcritical articles.
        /// </summary>
        private PerformanceDataListItemBase getExtPerformanceDataListItemObject(CalculationParameters[] parameters)
        {
            return new PerformanceDataTransListItem(parameters);
        }

        #endregion

        #region Miscellaneous Properties

        /// <summary>
        /// False, which limits frequencies to the predefined pairs, for the mobile variant,
        /// transcritical articles, two-stage articles that are not open, and the nine listed sizes.
        /// True in every other case.
        /// </summary>
        private bool enableVariableFrequency
        {
            get
            {
                if (AppHost.Host.Current.Settings.IsMobileVersion ||
                    IsTranscriticalCompressor ||
                    (IsTwoStageCompressor && IsOpenCompressor == false) ||
                (currentArticle.Size == "HA4" || currentArticle.Size == "HA5" || currentArticle.Size == "HA6" || currentArticle.Size == "DHA4" || currentArticle.Size == "DHA5" || currentArticle.Size == "DHA6" || currentArticle.Size == "SHA4" || currentArticle.Size == "SHA5" || currentArticle.Size == "SHA6"))
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// The EFC field, its limits and its check exist only when this is true. It is false on the
        /// mobile variant, for two-stage, transcritical, open and ATEX articles, and for the listed
        /// sizes.
        /// </summary>
        private bool enableMaxEfcFrequency
        {
            get
            {                                                
                if (AppHost.Host.Current.Settings.IsMobileVersion ||
                    IsTwoStageCompressor || 
                    IsTranscriticalCompressor || 
                    IsOpenCompressor || 
                    currentArticle.IsAtexArticle ||
                (currentArticle.Size == "HA4" || currentArticle.Size == "HA5" || currentArticle.Size == "HA6" ||
                currentArticle.Size == "DHA4" || currentArticle.Size == "DHA5" || currentArticle.Size == "DHA6" ||
                currentArticle.Size == "SHA4" || currentArticle.Size == "SHA5" || currentArticle.Size == "SHA6"))
                {
                    return false;
                }

                return true;
            }
        }

        private bool enableVerdichtungsendtemperatur
        {
            // True only in the stationary or mobile variant and only for articles that are none of
            // the listed kinds. Every other case returns false.
            get
            {
                // Nicht für Freiläufer: HA, DHA, SHA, CO2, NH3, Hgz, Shgz und fz.
                if(AppHost.Host.Current.Settings.IsStationaryVersion || AppHost.Host.Current.Settings.IsMobileVersion)
                {
                    bool show = (
                        currentArticle.IsHAArticle || 
                        currentArticle.IsDhaArticle || 
                        currentArticle.IsShaArticle || 
                        currentArticle.IsCO2Article || 
                        currentArticle.IsNH3Article ||
                        currentArticle.IsHgzArticle || 
                        currentArticle.IsSHGZArticle || 
                        currentArticle.IsFZArticle);

                    return !show;
                }

                return false;
                
            }
        }

        /// <summary>
        /// Compares the tag of the selected mode item added in fillControls. With no selection the
        /// cast gives null and the result is false, so overheat mode applies.
        /// </summary>
        private bool IsSuctionGasTemp
        {
            get { return (string)SelectionTv1.SelectedValue == "tv1"; }
        }

        private bool IsCo2Compressor
        {
            get { return currentArticle.IsCO2Article; }
        }

        private bool IsTranscriticalCompressor
        {
            get { return currentArticle.IsCO2TArticle; }
        }

        private bool IsDuplexCompressor
        {
            get { return currentArticle.IsDuplexArticle; }
        }
        private bool IsOpenCompressor
        {
            get
            {
                return currentArticle.IsFArticle || currentArticle.IsFKArticle || currentArticle.IsFZArticle;
            }
        }
        private bool IsSingleStageCompressor
        {
            get { return !IsTwoStageCompressor; }
        }
        private bool IsTwoStageCompressor
        {
            get
            {
                return currentArticle.IsTwoStageCompressor;
            }
        }
        private bool IsTwoPoleCompressor
        {
            get
            {
                return currentArticle.Size == "HGX34P";
            }
        }
        private bool IsShAggregat
        {
            get { return currentArticle.IsShgLArticle || currentArticle.IsShaLArticle; }
        }

        private bool IsTranscriticalCalculation
        {
            // True only when a refrigerant is selected, the article is transcritical and the
            // pressure field is strictly above CO2.pKrit for that refrigerant. If CO2.pKrit gave
            // 70, a pressure of 90 is true and 70 is false. Because it reads the live pressure
            // field, writing the pressure can switch the mode.
            get
            {
                if(string.IsNullOrEmpty(selectedRefrigerantAshrae))
                {
                    return false;
                }

                // (for some CALDEDEX compressors)
                if (IsTranscriticalCompressor == false)
                {
                    return false;
                }

                double currentPhd = ConvertHelper.ToDouble(ValueControlPressure.Value);

                // compare actual pHd with pKrit, if greater, then we need to treat the compressor with transcritical data

                return (currentPhd > CO2.pKrit(selectedRefrigerantAshrae));
            }
        }

        #endregion

        #region Selected Items

        /// <summary>
        /// Backed by the refrigerant selector. A missing selection reads as an empty string, which
        /// callers test with IsNullOrWhiteSpace.
        /// </summary>
        private string selectedRefrigerantAshrae
        {
            get
            {
                if(SelectionRefrigerant.SelectedValue == null)
                {
                    return string.Empty;
                }

                return (string)SelectionRefrigerant.SelectedValue;
            }
            set { SelectionRefrigerant.SelectedValue = value; }
        }
        /// <summary>
        /// The frequency and rotation speed properties read and write the controls directly, so the
        /// view keeps no separate copy of these values.
        /// </summary>
        private double selectedFrequency1
        {
            get { return FrequencyControl.Frequency1; }
            set { FrequencyControl.Frequency1 = value; }
        }
        private double selectedFrequency2
        {
            get { return FrequencyControl.Frequency2; }
            set { FrequencyControl.Frequency2 = value; }
        }
        private double selectedRotationSpeed
        {
            get { return ValueControlRotationSpeed.Value; }
            set { ValueControlRotationSpeed.Value = value; }
        }
        private double selectedVoltage1
        {
            get { return ValueControlVoltage.Value; }
        }

        /// <summary>
        /// Looks up capacity data for the effective article and the selected refrigerant on every
        /// read and returns its EffectiveVapCapacityData. It returns null when no refrigerant is
        /// selected. A method that reads it several times calls DboManager each time.
        /// </summary>
        private VapCapacityData currentCapacityData
        {
            get
            {
                if (String.IsNullOrWhiteSpace(this.selectedRefrigerantAshrae))
                {
                    return null;
                }

                VapCapacityData vapCapacityData = AppHost.Host.Current.DboManager.GetVapCapacityDataByArticleAndAshrae(this.currentArticle.EffectiveVapArticle, this.selectedRefrigerantAshrae);

                return vapCapacityData.EffectiveVapCapacityData;
            }
        }
        
        /// <summary>
        /// The result control created in loadContentControls, or null when the first child is not
        /// an IArticleResultControl.
        /// </summary>
        private IArticleResultControl resultControl
        {
            get { return dockPanelResult.Children[0] as IArticleResultControl; }
        }

        /// <summary>
        /// Set only by a constructor. When true, updateUI hides the alternative-compressor link.
        /// </summary>
        private readonly bool _isStandAlone;
        /// <summary>
        /// Set once setDefaultValues has loaded the article defaults, and read by
        /// needToLoadDefaults.
        /// </summary>
        private bool _everSetDefaultValues;

        #endregion

        #region Initialization Methods

        /// <summary>
        /// The parameterless constructor leaves _isStandAlone false, so the alternative-compressor
        /// link is shown.
        /// </summary>
        public ArticleControl()
        {
            InitializeComponent();
        }
        public ArticleControl(bool isStandAlone)
        {
            InitializeComponent();
            _isStandAlone = isStandAlone;
        }
        #endregion
    }
}
