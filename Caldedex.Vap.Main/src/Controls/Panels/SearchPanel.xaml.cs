using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Aspose.Words.Reporting;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Caldedex.Vap.Calculation.Formula;
using CalculationHelper = Caldedex.Vap.Calculation.CalculationManager;
using Caldedex.Vap.Calculation;
using Caldedex.Vap.Calculation.Provider;
using Caldedex.Vap.Calculation.Specifications;
using Caldedex.Vap.Calculation.Units;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Code.Controls;
using Caldedex.Vap.Main.Code.Data;
using Caldedex.Vap.Main.Code.ListItems;
using Caldedex.Vap.Main.Code.Localization;
using Caldedex.Vap.Reflib.Exceptions;
using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Collections;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;
using Caldedex.Vap.Runtime.BLL.Exceptions;
using Caldedex.Vap.Runtime.BLL.Helper;
using Caldedex.Vap.Runtime.BLL.Print;
using Caldedex.Vap.Runtime.BLL.Print.FieldMerginCallback;
using Caldedex.Vap.Runtime.Windows.Controls;
using Zeta.EnterpriseLibrary.Common;
using Zeta.EnterpriseLibrary.Logging;
using Zeta.EnterpriseLibrary.Tools;

namespace Caldedex.Vap.Main.Controls.Panels
{
    /// <summary>
    /// Panel zur Suche von Verdichtern und Aggregaten.
    /// </summary>
    public partial class SearchPanel
    {
        /// <summary>
        /// Legt fest ob erstmalig oben genannte Werte für die Berechnung benutzt wurden.
        /// </summary>
        private bool _setDefaultValuesYet;

        /// <summary>
        /// Legt fest ob das EventHandler-CheckEvent abgearbeitet wird, wenn es sich um die ProductGroup-CheckBoxen handelt.
        /// </summary>
        private bool _handleCheckBoxCheckedEvent;

        /// <summary>
        /// Der Ashrea-String des Kältemittels welches vorher für den Artikel verwendet wurde.
        /// </summary>
        private string _previousSelectedAshrea;

        /// <summary>
        /// Der Ashrea-String des Kältemittels welches der User verwendet hat bevor er den Artikel gewechselt hat.
        /// </summary>
        private string _previousUserSelectedAshrea;

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchPanel"/> class.
        /// </summary>
        public SearchPanel()
        {
            // During InitializeComponent the IsChecked="True" on RadioButtonCompressor already
            // raises Checked. Named elements declared later in the XAML are still null at that
            // point, which is why the helpers called from that handler test ItemsControlTypes and
            // ComboBoxRefrigerant for null.
            InitializeComponent();
        }

        #region Events

        /// <summary>
        /// Behandelt das Checked-Event der RadioButtons.
        /// </summary>
        /// <param name="sender">Verursachendes Objekt, das das Event auslöst.</param>
        /// <param name="e">Zusätzliche Event-Argumente.</param>
        private void radioButtonPreselectTypeCheckChanged(object sender, RoutedEventArgs e)
        {
            using (new WaitCursor())
            {
                fillItemsControlTypes(true);
                fillRefrigerantDropDown();

                e.Handled = true;
            }
        }

        /// <summary>
        /// Behandelt den Klick auf den SearchButton.
        /// </summary>
        /// <param name="sender">Verursachendes Objekt, das das Event auslöst.</param>
        /// <param name="e">Zusätzliche Event-Argumente.</param>
        private void buttonSearchClick(object sender, RoutedEventArgs e)
        {
            using (new WaitCursor())
            {
                // Form validieren
                validateForm();

                // Suche ausführen
                doSearch();

                // Beschriftungen aktualisieren
                updateUi();
            }

            // Event abgearbeitet markieren
            e.Handled = true;
        }

        /// <summary>
        /// Behandelt den Klick auf den PrintButton.
        /// </summary>
        /// <param name="sender">Verursachendes Objekt, das das Event auslöst.</param>
        /// <param name="e">Zusätzliche Event-Argumente.</param>
        private void buttonPrintClick(object sender, RoutedEventArgs e)
        {
            using (new WaitCursor())
            {
                // Suchresultat drucken
                doPrintSearchResult();
            }

            // Event abgearbeitet markieren
            e.Handled = true;
        }

        /// <summary>
        /// Behandelt das SelectionChanged-Event der Sauggas-ComboBox.
        /// </summary>
        /// <param name="sender">Verursachendes Objekt, das das Event auslöst.</param>
        /// <param name="e">Zusätzliche Event-Argumente.</param>
        private void comboBoxTv1SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The limits depend on the mode just selected. updateUi then switches the value
            // control between temperature and delta.
            setApplicationLimits();
            updateUi();

            e.Handled = true;
        }

        /// <summary>
        /// Behandelt das SelectionChanged-Event der Eingabe-Wert ComboBox.
        /// </summary>
        /// <param name="sender">Verursachendes Objekt, das das Event auslöst.</param>
        /// <param name="e">Zusätzliche Event-Argumente.</param>
        // ReSharper disable InconsistentNaming
        private void comboBoxVarParam1SelectionChanged(object sender, SelectionChangedEventArgs e)
        // ReSharper restore InconsistentNaming        
        {
            updateUi();

            e.Handled = true;
        }

        /// <summary>
        /// Behandelt das Loaded-Event des SearchPanels.
        /// </summary>
        /// <param name="sender">Verursachendes Objekt, das das Event auslöst.</param>
        /// <param name="e">Zusätzliche Event-Argumente.</param>
        private void searchPanelLoaded(object sender, RoutedEventArgs e)
        {
            // Auswahlmöglichkeiten für Saugasstemperatur hinzufügen (wenn nicht schon passiert)
            if (ComboBoxTv1.Items.Count <= 0)
            {
                // Loaded can fire more than once, so the two modes are added only when the list is
                // still empty. Their tags "tv1" and "dtv1h" are the values compared in
                // isSuctionGasTemp and setDefaultValues.
                ComboBoxTv1.Items.Add(new TextLocalizationValue("Vap.Search.SuctionGasTemperature") { Tag = "tv1" });
                ComboBoxTv1.Items.Add(new TextLocalizationValue("Vap.Search.SuctionGasOverheat") { Tag = "dtv1h" });
            }

            // Typ-Liste vorbereiten
            fillItemsControlTypes(false);

            // Beschriftungen aktualisieren
            updateUi();

            e.Handled = true;
        }

        /// <summary>
        /// Behandelt das Die einzelne Behandlung der Produktgruppen-Serie.
        /// </summary>
        /// <param name="sender">Verursachendes Objekt, das das Event auslöst.</param>
        /// <param name="e">Zusätzliche Event-Argumente.</param>
        private void itemsControlTypesCheckBoxChecked(object sender, RoutedEventArgs e)
        {
            if (_handleCheckBoxCheckedEvent)
            {
                using (new WaitCursor())
                {
                    // Updaten der Typen-Selektion
                    updateTypeSelection(e.OriginalSource);

                    // Kältemittelliste wegen den Änderungen der Typenselektion  neuladen
                    fillRefrigerantDropDown();

                    // Beschriftungen aktualisieren
                    updateUi();

                    // Event als behandelt markieren
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Behandelt das Click-Event der Such-Ergebnis Hyperlinks.
        /// </summary>
        /// <param name="sender">Verursachendes Objekt, das das Event auslöst.</param>
        /// <param name="e">Zusätzliche Event-Argumente.</param>
        private void dataGridSearchResultHyperlinkClick(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is System.Windows.Documents.Hyperlink)
            {
                // The hyperlink's CommandParameter is bound to the row item, so the clicked
                // SearchResultListItem is handed to the "result" view.
                raiseSwitchContentViewEvent("result", ((System.Windows.Documents.Hyperlink)e.OriginalSource).CommandParameter);
            }
        }

        /// <summary>
        /// Behandelt das Auswählen der verschiedenen Unterprogramme.
        /// </summary>
        /// <param name="sender">Verursachendes Objekt, das das Event auslöst.</param>
        /// <param name="e">Zusätzliche Event-Argumente.</param>
        private void searchParameterValueChanged(object sender, RoutedEventArgs e)
        {
            setApplicationLimits();
        }

        private void cbrSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Das vom User aktuell ausgewählte Kältemittel wird als zu bevorzugendes Kältemittel benutzt
            _previousUserSelectedAshrea = selectedRefrigerantAshrae;
        }

        #endregion

        /// <summary>
        /// Aktualisiert die Typen-Selektion: Ausgewählte CheckBoxen einer anderen Gruppe werden abgewählt.
        /// </summary>
        /// <param name="sender">Die geänderte CheckBox.</param>
        private void updateTypeSelection(object sender)
        {
            // Hak-Änderung ignorieren
            unattachEventHandlers();

            // Checking a box unchecks every checked box of a different Group, so the selection
            // stays within one group. Handlers are detached so those unchecks do not re-enter
            // itemsControlTypesCheckBoxChecked.
            var changedCheckBox = sender as CheckBox;
            if (changedCheckBox != null)
            {
                foreach (CheckBox checkBox in GetVisualChildren<CheckBox>(ItemsControlTypes))
                {
                    if (checkBox != changedCheckBox && checkBox.IsChecked == true)
                    {
                        var container = checkBox.Tag as SearchTypeContainer;
                        var changedContainer = changedCheckBox.Tag as SearchTypeContainer;
                        if (container != null && changedContainer != null && container.Group != changedContainer.Group)
                        {
                            checkBox.IsChecked = false;
                        }
                    }
                }
            }

            // Event-Handler wieder einhängen
            attachEventHandlers();
        }

        /// <summary>
        /// Befüllt die ItemsControlTypes.
        /// </summary>
        /// <param name="clear">Legt fest ob die Collection erst geleert werden soll.</param>
        private void fillItemsControlTypes(bool clear)
        {
            if (ItemsControlTypes != null)
            {
                // Alte Collection leeren wenn angefordert
                if (clear)
                {
                    // ItemsSource must be reset before Items.Clear, because WPF does not allow
                    // modifying Items while ItemsSource is in use.
                    ItemsControlTypes.ItemsSource = null;
                    ItemsControlTypes.Items.Clear();
                }

                // Wenn noch nicht befüllt, neu befüllen
                if (ItemsControlTypes.Items.Count <= 0)
                {
                    ItemsControlTypes.ItemsSource = SearchTypeContainer.GetItems(AppHost.Host.Current.Settings.Menu.GetRootMenuStruktureItemsByArticleType(selectedArticleType), selectedArticleType);
                }
            }
        }

        /// <summary>
        /// Befüllt die Dropdown mit den Kältemitteln der aktuell ausgewähltem Produktgruppen.
        /// </summary>
        private void fillRefrigerantDropDown()
        {
            // Event-Handler aushängen, sonst wirds gefährlich, da gerade in
            // diesem zuge der Artikel gewechselt werden kann
            unattachEventHandlers();

            // The value of result passed to GetItemsFromArray is the one from the last article
            // looked at. It stays true when no article is found. DistinctList drops refrigerants
            // repeated across articles.
            bool result = true;
            var allRefs = new DistinctList<VapRefrigerant>();

            if (selectedProductGroups != null)
            {
                // Alle Verdichter II Ashreas aus DB holen
                foreach (string productGroup in selectedProductGroups)
                {
                    Article[] articles = AppHost.Host.Current.DboManager.GetArticlesByProductGroupObjectID(productGroup);
                    if (articles != null)
                    {
                        foreach (Article article in articles)
                        {
                            allRefs.AddRange(AppHost.Host.Current.DboManager.GetDistinctVapRefrigerantsByArticleID(article.EffectiveVapArticle.ID));
                            result = (!article.IsFKArticle && !article.IsCO2Article);
                        }
                    }
                }
            }

            // The current choice is saved before ItemsSource is replaced, because replacing it
            // changes the selection.
            if (selectedRefrigerantAshrae != null)
            {
                _previousSelectedAshrea = selectedRefrigerantAshrae;
            }

            // Itemsdatasource setzen
            if (ComboBoxRefrigerant != null)
            {
                ComboBoxRefrigerant.ItemsSource = RefrigerantListItem.GetItemsFromArray(allRefs.ToArray(), result);

                // Text einfügen, wenn keine Kältemittel gefunden worden sind
                if (ComboBoxRefrigerant.Items.Count <= 0)
                {
                    // With no refrigerants, a single text entry is shown and selected instead.
                    // hasRefrigerant never matches it, because it is not a RefrigerantListItem.
                    ComboBoxRefrigerant.ItemsSource = new[] { new TextLocalizationValue("Vap.Search.NoRefrigerant") };
                    ComboBoxRefrigerant.SelectedIndex = 0;
                }
            }

            // Event-Handler wieder einhängen
            attachEventHandlers();
        }

        /// <summary>
        /// Setzt beim ersten ausfüllen die Default-Werte für die Eingabe.
        /// </summary>
        /// <param name="article">Artikel.</param>
        private void setDefaultValues(Article article)
        {
            // aotmatisches Ändern des Default-Kältemittels im Suchfenster
            // Das user-selected Kältemittel wird bevorzugt, falls es zur Verfügung steht
            string ashrea = Defaults.GetAshrea(article);
            // The refrigerant is chosen on every call. The user's previous choice wins if the new
            // list contains it; otherwise the article default is used if listed, else the first
            // entry. This runs with handlers detached, so it does not overwrite
            // _previousUserSelectedAshrea.
            if (!string.IsNullOrWhiteSpace(_previousUserSelectedAshrea))
            {
                if (ashrea != _previousUserSelectedAshrea)
                {
                    if (hasRefrigerant(_previousUserSelectedAshrea))
                    {
                        ashrea = _previousUserSelectedAshrea;
                    }
                }
            }

            if (hasRefrigerant(ashrea))
            {
                selectedRefrigerantAshrae = ashrea;
            }
            else
            {
                ComboBoxRefrigerant.SelectedIndex = 0;
            }

            // Werte füllen, wenn noch nicht passiert
            if (_setDefaultValuesYet)
            {
                // Everything below runs only once per panel. Later article switches keep the
                // user's operating values.
                return;
            }

            // Kondensationstemp./Gegenkühler-Austrittstemp./Luft-Eintrittstemp.
            if (article.IsCO2TArticle)
            {
                ValueControlVarParam1.Type = UnitType.Pressure;
                ValueControlVarParam1.Value = Defaults.GetPhd(article);
                ComboBoxVarParam1.SelectedValue = "phd";
            }
            else if (article.IsShaLArticle || article.IsShgLArticle)
            {
                ValueControlVarParam1.Type = UnitType.Temperature;
                ValueControlVarParam1.Value = Defaults.GetTle(article);
                ComboBoxVarParam1.SelectedValue = "tle";
            }
            else
            {
                ValueControlVarParam1.Type = UnitType.Temperature;
                ValueControlVarParam1.Value = Defaults.GetTc(article);
                ComboBoxVarParam1.SelectedValue = "tc";
            }

            // Überhitzung
            ComboBoxTv1.SelectedValue = "dtv1h";

            // Kälteleistung
            ValueControlQo.Value = 0;

            // Unterkühlung
            ValueControlDtc2u.Value = Defaults.GetDtc2u(article);

            // Verdampfungstemperatur
            ValueControlTo.Value = Defaults.GetTo(article);

            // Rotationsgeschwindigkeit
            ValueControlRotationSpeed.Value = Defaults.GetRotationSpeed(article);

            // Sauggastemperatur
            VapCapacityData capacityData = AppHost.Host.Current.DboManager.GetVapCapacityDataByArticleAndAshrae(article.EffectiveVapArticle, (string)ComboBoxRefrigerant.SelectedValue);
            // The lookup uses the refrigerant selected above, so it must stay after that
            // selection. When data exists, its suction gas flag overrides the "dtv1h" default set
            // earlier.
            if (capacityData != null)
            {
                ComboBoxTv1.SelectedValue = capacityData.EffectiveVapCapacityData.SuctionGasFlag ? "tv1" : "dtv1h";
                ValueControlTv1.Value = capacityData.EffectiveVapCapacityData.SuctionGasValue;
            }

            // einmaliges Setzen der Defaultwerte
            _setDefaultValuesYet = true;
        }

        /// <summary>
        /// Aktualisiert die Applikationsgrenzen.
        /// </summary>
        private void setApplicationLimits()
        {
            // For suction gas temperature the lower bound is the evaporation temperature, so
            // changes of To must call this again (see searchParameterValueChanged). For superheat
            // the range is 0 to 50.
            if (isSuctionGasTemp)
            {
                ValueControlTv1.MinValue = ValueControlTo.Value;
                ValueControlTv1.MaxValue = 40;
            }
            else
            {
                ValueControlTv1.MinValue = 0;
                ValueControlTv1.MaxValue = 50;
            }
        }

        /// <summary>
        /// Durchführen der Suche.
        /// </summary>
        private void doSearch()
        {
            // Ergebnisliste erstellen
            var resultList = new List<SearchResultListItem>();
            int suitableCounter = 0;

            // Kälteleistung
            double qo = ValueControlQo.Value;

            // Vordefinierte Werte holen
            PredefinedValueCollection predefinedValues = collectPredefinedValues();

            // Kondensationstemperatur, PHD, TLE
            double phd = double.MinValue;
            double tga = double.MinValue;
            double tc = double.MinValue;
            // Only the quantity selected in ComboBoxVarParam1 gets a real value; the others stay
            // at double.MinValue. With "phd" the high pressure is taken as entered and tga is
            // fixed at 35. With "tga" the high pressure is derived from tga and To via
            // CO2.pHD_opt.
            if ((string)ComboBoxVarParam1.SelectedValue == "phd")
            {
                phd = ValueControlVarParam1.Value;
                tga = 35;
            }
            else if ((string)ComboBoxVarParam1.SelectedValue == "tga")
            {
                phd = CO2.pHD_opt(ValueControlVarParam1.Value, ValueControlTo.Value);
                tga = ValueControlVarParam1.Value;
            }
            else
            {
                tc = ValueControlVarParam1.Value;
            }

            // Durch alle Artikel der Produktgruppe iterieren und die die Leistung und ggf. die Drehzahl kalkulieren
            if (selectedContainer != null)
            {
                foreach (SearchTypeContainer container in selectedContainer)
                {
                    if (container.GetArticles() != null)
                    {
                        foreach (Article article in container.GetArticles())
                        {
                            VapCapacityData data = AppHost.Host.Current.DboManager.GetVapCapacityDataByArticleAndAshrae(article.EffectiveVapArticle, selectedRefrigerantAshrae);
                            // The first limit check runs without a calculation result, so articles
                            // whose input point lies outside every polygon are skipped before
                            // calculating. ShaL/ShgL articles always pass here and are checked
                            // again after calculation against the calculated Tc.
                            if ((data != null) && isInsideApplicationLimits(article, data.EffectiveVapCapacityData, null))
                            {
                                // Kalkulationsparameter
                                var param = new CalculationParameters
                                {
                                    AppHost = AppHost.Host.Current,
                                    Compressor = article,
                                    CapacityData = data.EffectiveVapCapacityData,
                                    Motor = article.DefaultVapMotor,
                                    RefrigerantAshrae = selectedRefrigerantAshrae,
                                    Frequency1 = selectedFrequency,
                                    Frequency2 = selectedFrequency,
                                    FrequencyMotor = selectedFrequency,
                                    VoltageMotor = Defaults.GetVoltage(article, selectedFrequency),
                                    RotationSpeed = selectedRotationSpeed,
                                    To = ValueControlTo.Value,
                                    Tc = tc,
                                    Tle = tc,
                                    Phd = phd,
                                    Tg2 = tga,
                                    Tv1 = ValueControlTv1.Value,
                                    Dtc2u = ValueControlDtc2u.Value,
                                    IsDto2h100P = true,
                                    IsSuctionGasTemp = isSuctionGasTemp
                                };

                                // Berechnungsvorschrift
                                using (ICalculationProvider provider = CalculationManager.GetCalculationProvider(article, AppHost.Host.Current))
                                {
                                    // Ohne Berechnungsvorschrift kein Ergebnis für diesen Artikel
                                    if (provider == null)
                                    {
                                        continue;
                                    }

                                    // A ReflibCalculationException is logged and only drops this
                                    // article from the result. Any other exception leaves
                                    // doSearch, and the list is then not updated.
                                    try
                                    {
                                        // Berechnung durchführen
                                        CalculationResults result = provider.Calculate(param);

                                        // Wenn Berechtung erfolgreich zur Resultliste hinzufügen
                                        if (isInsideApplicationLimits(article, data.EffectiveVapCapacityData, result) && isValidSearchResult(article, param))
                                        {
                                            // Qo is the sum of both compressors' capacity.
                                            // Refrigerants listed in RefrigerantsWithTitleSuffix
                                            // switch the displayed name to Description1X. All rows
                                            // share the same predefinedValues instance.
                                            resultList.Add(new SearchResultListItem
                                            {
                                                Item = article,
                                                Name = AppHost.Host.Current.Settings.RefrigerantsWithTitleSuffix.Contains(selectedRefrigerantAshrae) ? article.Description1X : article.Description1,
                                                Qo = result.Qo_Verdichter1 + result.Qo_Verdichter2,
                                                Values = predefinedValues
                                            });
                                        }
                                    }
                                    catch (ReflibCalculationException ex)
                                    {
                                        LogCentral.Current.LogError(ex);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Ergebnisliste sortieren
            resultList.Sort(delegate(SearchResultListItem x, SearchResultListItem y) { return x.Qo.CompareTo(y.Qo); });

            // Suchkriterien
            bool hasFirst = false;
            double firstValue = double.MinValue;
            SearchResultListItem selectedItem = null;

            // Geeignete Artikel kennzeichnen
            for (int i = 0; i < resultList.Count; i++)
            {
                // Marks suitable rows in the list, which is sorted by ascending Qo. The first row
                // above the requested qo sets firstValue, and later rows up to 5 % above
                // firstValue are marked too. Rows exactly at qo and rows down to 5 % below qo are
                // also marked. The three branches exclude each other, so no row is counted twice.
                // Example: qo = 10 with rows 9.4, 9.6, 10.3, 10.8, 11.0 marks 9.6 (≥ 9.5), 10.3
                // (first above qo) and 10.8 (≤ 10.815). It leaves 9.4 and 11.0 unmarked. With the
                // default qo = 0, the smallest positive row and every row within 5 % of it are
                // marked.
                if (resultList[i].Qo > qo)
                {
                    if (hasFirst)
                    {
                        if (resultList[i].Qo <= (firstValue * 1.05))
                        {
                            resultList[i].Suitable = true;
                            suitableCounter++;
                        }
                    }
                    else
                    {
                        resultList[i].Suitable = hasFirst = true;
                        firstValue = resultList[i].Qo;
                        suitableCounter++;
                    }
                }

                // Auf den Wert exakt zugetroffen -> in jedem Fall markieren
                if (resultList[i].Qo == qo)
                {
                    resultList[i].Suitable = true;
                    suitableCounter++;
                }

                // Bis zu 5 % unterhalb der geforderten Kälteleistung ebenfalls markieren
                if (resultList[i].Qo < qo && resultList[i].Qo >= qo * 0.95)
                {
                    resultList[i].Suitable = true;
                    suitableCounter++;
                }

                // Because the list is ascending, selectedItem ends up as the suitable row with the
                // lowest Qo, or null if nothing was marked.
                if (resultList[i].Suitable && selectedItem == null)
                {
                    selectedItem = resultList[i];
                }
            }

            // Ergebnisliste klarmachen und updaten
            DataGridSearchResult.ItemsSource = resultList;
            DataGridSearchResult.UpdateLayout();

            // Scrollen...
            Dispatcher.BeginInvoke(new Action(() => ScrollViewerSearchResult.BringIntoView()));
            if (selectedItem == null)
            {
                Dispatcher.BeginInvoke(new Action(() => ScrollViewerSearchResult.ScrollToTop()));
            }
            else
            {
                // Scrolling to the end first means ScrollIntoView then has to move back up to
                // reach the selected row.
                Dispatcher.BeginInvoke(new Action(() => ScrollViewerSearchResult.ScrollToEnd()));
                Dispatcher.BeginInvoke(new Action(() => DataGridSearchResult.ScrollIntoView(selectedItem)));
            }

            // Suchergebnis-Text
            DockPanelSearchSummary.Visibility = Visibility.Visible;
            // The format string receives the total row count, the caption of the selected
            // article-type radio button, and the number of suitable rows.
            TextBlockSearchSummary.Text = string.Format(ResMan["Vap.Search.SummaryText"],
                                                        resultList.Count,
                                                        RadioButtonCompressor.IsChecked == true
                                                            ? RadioButtonCompressor.Content
                                                            : RadioButtonUnit.Content,
                                                        suitableCounter);
        }

        /// <summary>
        /// Erstellt eine Ausdruck der Suchergebnisse.
        /// </summary>
        private void doPrintSearchResult()
        {
            var print = new PrintTemplate("Templates.Print.print-search-result.doc", AppHost.Host.Current.Settings);

            // Header
            var headerTable = new DataTable("Data");
            headerTable.Columns.AddRange(new[]
            {
                new DataColumn("Seite"),
                new DataColumn("Ergebnis"),
                new DataColumn("Zusammenfassung"),
                new DataColumn("AenderungenVorbehalten"),
                new DataColumn("Verdichtertyp"),
                new DataColumn("Leistung"),
                new DataColumn("KälteleistungHeader"),
                new DataColumn("Kälteleistung"),
                new DataColumn("KälteleistungWert"),
                new DataColumn("KälteleistungUnit"),
                new DataColumn("Verdampfungstemperatur"),
                new DataColumn("VerdampfungstemperaturWert"),
                new DataColumn("VerdampfungstemperaturUnit"),
                new DataColumn("Verflüssigungstemperatur"),
                new DataColumn("VerflüssigungstemperaturWert"),
                new DataColumn("VerflüssigungstemperaturUnit"),
                new DataColumn("Sauggastemperatur"),
                new DataColumn("SauggastemperaturWert"),
                new DataColumn("SauggastemperaturUnit"),
                new DataColumn("Unterkühlung"),
                new DataColumn("UnterkühlungWert"),
                new DataColumn("UnterkühlungUnit"),
                new DataColumn("Kältemittel"),
                new DataColumn("KältemittelWert"),
                new DataColumn("Frequenz"),
                new DataColumn("FrequenzWert"),
                new DataColumn("FrequenzUnit")
            });

            // When the frequency box is hidden, the printout shows the rotation speed, with its
            // own caption and unit, in the frequency fields.
            string frequencyHeader = groupBoxFrequency.Visibility == Visibility.Visible ? ResMan["Vap.Search.FrequencyHeaderText"] : ResMan["Vap.General.RotationSpeed"];
            string frequencyValue = groupBoxFrequency.Visibility != Visibility.Visible ? selectedRotationSpeed.ToString("N0") : selectedFrequency.ToString("N0");
            string frequencyUnit = groupBoxFrequency.Visibility == Visibility.Visible ? Unit.Hz.GetEnumDescription() : Unit.rpm.GetEnumDescription();

            // The row values follow the column order above. The table names "Data" and "Values"
            // and the column names must match the merge fields in the template.
            headerTable.Rows.Add(ResMan["Vap.Print.Page"],
                                 ResMan["Vap.Print.SearchResult"],
                                 TextBlockSearchSummary.Text,
                                 ResMan["Vap.Print.SubjectToChange"],
                                 ResMan["Vap.Search.ResultTypeHeader"],
                                 ResMan["Vap.Search.PerformanceHeaderText"],
                                 ResMan["Vap.Search.ResultPerformanceHeader"],
                                 ResMan["Vap.Search.Performance"],
                                 ValueControlQo.DisplayValueRaw,
                                 UnitQo.Value,
                                 ResMan["Vap.Search.EvaporationTemperature"],
                                 ValueControlTo.DisplayValueRaw,
                                 UnitTo.Value,
                                 ComboBoxVarParam1.Text,
                                 ValueControlVarParam1.DisplayValueRaw,
                                 UnitLiteralVarParam1.Value,
                                 ComboBoxTv1.Text,
                                 ValueControlTv1.DisplayValueRaw,
                                 UnitLiteralTv1.Value,
                                 ResMan["Vap.Search.Subcooling"],
                                 ValueControlDtc2u.DisplayValueRaw,
                                 UnitLiteralDtc2u.Value,
                                 ResMan["Vap.Search.RefrigerantHeaderText"],
                                 ComboBoxRefrigerant.SelectedValue,
                                 frequencyHeader,
                                 frequencyValue,
                                 frequencyUnit);

            print.DataSources.Add(new PrintTemplateDatasource(headerTable, PrintTemplateDatasourceType.Simple));

            // Platzhalter im Template ersetzen für berechneten Werte (alle zwichen Start- und Endpunkt)
            var dataTable = new DataTable("Values");
            dataTable.Columns.AddRange(new[]
            {
                new DataColumn("Type"),
                new DataColumn("Qo"),
                new DataColumn("IsSuitable")
            });
            // Print is only reachable when the grid has items, so ItemsSource is set here. Qo is
            // printed as its display string, not as a number.
            foreach (object row in DataGridSearchResult.ItemsSource)
            {
                var resultRow = row as SearchResultListItem;
                if (resultRow != null)
                {
                    dataTable.Rows.Add(resultRow.Name,
                                       resultRow.DisplayQo,
                                       resultRow.Suitable);
                }
            }
            print.DataSources.Add(new PrintTemplateDatasource(dataTable, PrintTemplateDatasourceType.List));

            // Callback für das Zusammenführen der Felder
            var callback = new SearchResultCallback(print.WordDoc, dataTable);
            print.FieldMergingCallback = callback;

            // Process
            print.Process();

            // Save and print
            string file = FileHelper.SafeGetWritableFilePath(System.IO.Path.GetTempPath(), "tmp.pdf");
            print.SavePdf(file);
            if (ApplicationHelper.IsDevelopmentEnvironment)
            {
                print.WordDoc.Save(@"C:\vap_debug_print-sr.doc");
            }
            // Opens the generated PDF with the shell's default handler for the file type.
            System.Diagnostics.Process.Start(file);
        }

        /// <summary>
        /// Prüft ob die gefundenen Artikel in den Geltungsbereichspolygonen liegen, um zu Gewährleisten,
        /// dass wirklich nur Artikel angezeigt werden, die auch im Zugehörigen Geltungsbereich liegen.
        /// </summary>
        /// <param name="article">Zu prüfender Artikel.</param>
        /// <param name="data">Kapazitätswerte.</param>
        /// <param name="result">Berechnungsergebnis.</param>
        /// <returns>True wenn das Ergebnis innerhalb der Grenzen liegt, sonst false.</returns>
        private bool isInsideApplicationLimits(Article article, VapCapacityData data, CalculationResults result)
        {
            try
            {
                double to, tc;
                if (article.IsCO2TArticle)
                {
                    // For CO2T articles both polygon axes are pressures: To is converted to the
                    // evaporation pressure, and the second value becomes the high pressure. In
                    // "phd" mode the entered value already is that pressure.
                    to = CO2.po(selectedRefrigerantAshrae, ValueControlTo.Value);

                    tc = ValueControlVarParam1.Value;

                    // Bei Eingabe von Tc umrechnen in phd
                    if ((string)ComboBoxVarParam1.SelectedValue == "tc")
                    {
                        // Umrechnung von tc -> phd.
                        // Zunächst wird geprüft ob die Eingabe der Verflüssigungstemperatur im
                        // überkritischen Bereich liegt, falls ja, liegt der Artikel außerhalb
                        // des Geltungsbereichs.
                        double pkrit = CO2.pKrit(selectedRefrigerantAshrae);
                        // A condensing temperature at or above the temperature at critical
                        // pressure has no subcritical condensing pressure, so such input counts as
                        // outside the limits.
                        double tktrit = CO2.t(selectedRefrigerantAshrae, pkrit);
                        if (tc < tktrit)
                        {
                            tc = CO2.pHD(selectedRefrigerantAshrae, tc);
                        }
                        else
                        {
                            return false;
                        }
                    }

                    // Bei Eingabe von tga umrechnen
                    if ((string)ComboBoxVarParam1.SelectedValue == "tga")
                    {
                        tc = CO2.pHD_opt(ValueControlVarParam1.Value, ValueControlTo.Value);
                    }
                }
                else if (article.IsShaLArticle || article.IsShgLArticle)
                {
                    // Called before calculation without a result, ShaL/ShgL articles always pass.
                    // Only the second call, with the calculated Tc, can reject them.
                    if (result == null)
                    {
                        return true;
                    }

                    // Saugseitig ist frei wählbar
                    to = ValueControlTo.Value;

                    // Nur Tc wird geprüft da Saugseitig frei wählbar
                    tc = result.Tc;
                }
                else
                {
                    // Articles that are neither CO2T nor ShaL/ShgL only accept a condensing
                    // temperature. High-pressure or gas-cooler inputs place them outside.
                    if (((string)ComboBoxVarParam1.SelectedValue == "phd") || ((string)ComboBoxVarParam1.SelectedValue == "tga"))
                    {
                        return false;
                    }

                    to = ValueControlTo.Value;

                    // tc ist in diesem Fall immer TLE, tle ist Umgebungsluft
                    tc = ValueControlVarParam1.Value;
                }

                // Falls Exception bzw. Wert nicht korrekt zugewiesen worden ist.
                if (to == -999 || tc == -999)
                {
                    // -999 on either axis is treated as outside the limits.
                    return false;
                }

                // Prüfen ob Point im Polygon liegt.
                return CalculationHelper.IsPointInsidePolygon(to, tc, data.ValidApplicationLimits) ||
                       CalculationHelper.IsPointInsidePolygon(to, tc, data.ValidApplicationLimits1) ||
                       CalculationHelper.IsPointInsidePolygon(to, tc, data.ValidApplicationLimits2);
            }
            catch (Exception)
            {
                // Any exception during conversion or the polygon test counts as outside, so the
                // article is left out of the result instead of aborting the search.
                return false;
            }
        }

        /// <summary>
        /// Überprüft das SuchErgebnis auf Gültigkeit. 
        /// Es kann vorkommen das die Eingabe aufgrund weiterer Einschränkungen nicht zulässig ist.
        /// </summary>
        /// <param name="article">Der zu verwendende Artikel.</param>
        /// <param name="param">Berechnungsparameter.</param>
        /// <returns>Ergebnis ob die Suche eine zulässige Eingabe enthält.</returns>
        private bool isValidSearchResult(Article article, CalculationParameters param)
        {
            // In the railway version, sizes HG6, HG7 and HG8 never appear in the result.
            if (AppHost.Host.Current.Settings.IsMobileVersion)
            {
                if (article.Size == "HG6"
                    || article.Size == "HG7"
                    || article.Size == "HG8")
                {
                    return false;
                }
            }

            // Auf min und max Frequenz des jeweiligen Artikels prüfen (offene Verdichter: Drehzahl)
            if (article.IsFArticle
                    ? param.RotationSpeed < Limits.GetMinRs(article) || param.RotationSpeed > Limits.GetMaxRs(article)
                    : param.Frequency1 < Limits.GetMinFq(article) || param.Frequency1 > Limits.GetMaxFq(article))
            {
                return false;
            }

            if (article.IsSArticle)
            {
                // For S articles, evaporation temperatures of -20 or lower are excluded. The three
                // models named here are exempt and return true before that check.
                if (article.Description1 == "HG12P/60-4 S"
                    || article.Description1 == "DHG12P/60-4 S"
                    || article.Description1 == "EX-HG12P/60-4 S")
                {
                    return true;
                }
                if (param.To <= -20)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Aktualisiert den UI.
        /// </summary>
        private void updateUi()
        {
            // Hak-Änderung ignorieren
            unattachEventHandlers();

            // Typauswahl nur in der Standard-Version anzeigen
            StackPanelType.Visibility = AppHost.Host.Current.Settings.IsStationaryVersion ? Visibility.Visible : Visibility.Collapsed;

            // Button und Datagrid
            ButtonPrint.Visibility = ScrollViewerSearchResult.Visibility = DataGridSearchResult.HasItems ? Visibility.Visible : Visibility.Collapsed;

            // Wegen evtl. Artikelumschaltung -> Kältemittel neu laden
            Article article = AppHost.Host.Current.DboManager.GetArticlesByProductGroupObjectID(selectedProductGroups.FirstOrDefault()).FirstOrDefault();
            // The order matters. updateVariableParams fills ComboBoxVarParam1 before
            // setDefaultValues selects a tag in it. Defaults set Tv1 mode and To before
            // setApplicationLimits reads them.
            if (article != null)
            {
                updateVariableParams(article);
                setDefaultValues(article);
                setApplicationLimits();
                updateUi(article);
            }

            // Btu/h and kcal/h are shown without decimals; other performance units are shown with
            // one.
            ValueControlQo.Mask = UnitHelper.GetUnitByUnitType(UnitType.RefrigerantCapacity) == Unit.BTUh || UnitHelper.GetUnitByUnitType(UnitType.RefrigerantCapacity) == Unit.kcalh ? "N0" : "N1";
            // The unit types follow the current combo selections, so they are set after the
            // defaults may have changed them.
            ValueControlTv1.Type = UnitLiteralTv1.Type = (string)ComboBoxTv1.SelectedValue == "tv1" ? UnitType.Temperature : UnitType.TemperatureOffset;
            ValueControlVarParam1.Type = UnitLiteralVarParam1.Type = (string)ComboBoxVarParam1.SelectedValue == "phd" ? UnitType.Pressure : UnitType.Temperature;

            // Event-Handler wieder einhängen
            attachEventHandlers();
        }

        /// <summary>
        /// Aktualisiert den UI in Abhängigkeit vom Artikeltyp.
        /// </summary>
        /// <param name="article">Artikel.</param>
        private void updateUi(Article article)
        {
            groupBoxRotationSpeed.Visibility = article.IsFArticle
                                                   ? Visibility.Visible
                                                   : Visibility.Collapsed;
            groupBoxFrequency.Visibility = groupBoxRotationSpeed.IsVisible ? Visibility.Collapsed : Visibility.Visible;

            if (article.IsCO2TArticle || article.IsHgzArticle)
            {
                // For CO2T and Hgz articles, subcooling is only editable when a condensing or air
                // inlet temperature is entered. With high pressure or gas-cooler exit temperature
                // it is greyed out and disabled.
                if (((string)ComboBoxVarParam1.SelectedValue != "tc") && ((string)ComboBoxVarParam1.SelectedValue != "tle"))
                {
                    TextBlockDtc2u.Foreground = System.Windows.Media.Brushes.Gray;
                    UnitLiteralDtc2u.Foreground = System.Windows.Media.Brushes.Gray;
                    ValueControlDtc2u.IsEnabled = false;
                }
                else
                {
                    TextBlockDtc2u.Foreground = System.Windows.Media.Brushes.Black;
                    UnitLiteralDtc2u.Foreground = System.Windows.Media.Brushes.Black;
                    ValueControlDtc2u.IsEnabled = true;
                }
            }
            else
            {
                TextBlockDtc2u.Foreground = System.Windows.Media.Brushes.Black;
                UnitLiteralDtc2u.Foreground = System.Windows.Media.Brushes.Black;
                ValueControlDtc2u.IsEnabled = true;
            }
        }

        /// <summary>
        /// Stellt eventuelle Variable Berechnungsparameter als Eingabemöglichkeiten zur Verfügung.
        /// </summary>
        /// <param name="article">Artikel für welchen die Parameter eingerichtet werden sollen.</param>
        private void updateVariableParams(Article article)
        {
            // The previous selection is restored by position, not by tag. For example, index 2
            // ("tga") in the CO2T list falls back to 0 when the new list has only one entry.
            int index = ComboBoxVarParam1.SelectedIndex;
            ComboBoxVarParam1.Items.Clear();
            if (article.IsCO2TArticle)
            {
                ComboBoxVarParam1.Items.Add(new TextLocalizationValue("Vap.Search.CondensingTemperature") { Tag = "tc" });
                ComboBoxVarParam1.Items.Add(new TextLocalizationValue("Vap.Search.HighPressure") { Tag = "phd" });
                ComboBoxVarParam1.Items.Add(new TextLocalizationValue("Vap.Search.Gaskühleraustrittstemp") { Tag = "tga" });
            }
            else if (article.IsShaLArticle || article.IsShgLArticle)
            {
                ComboBoxVarParam1.Items.Add(new TextLocalizationValue("Vap.General.Lufteintrittstemperatur") { Tag = "tle" });
            }
            else
            {
                ComboBoxVarParam1.Items.Add(new TextLocalizationValue("Vap.Search.CondensingTemperature") { Tag = "tc" });
            }

            // Wenn möglich, alten Index wieder einstellen
            ComboBoxVarParam1.SelectedIndex = (index < ComboBoxVarParam1.Items.Count) ? index : 0;
        }

        /// <summary>
        /// Sammelt die vordefinierten Werte in einer PredefinedValueCollection.
        /// </summary>
        /// <returns>Inhalt des ItemSource als PredefinedValueCollection.</returns>
        private PredefinedValueCollection collectPredefinedValues()
        {
            // Two keys come from the selected tags, for example "tc"/"phd"/"tga"/"tle" and
            // "tv1"/"dtv1h". Either rotation speed ("rs") or frequency ("fq1") is added, never
            // both.
            var predefinedValues = new PredefinedValueCollection
            {
                { "to", ValueControlTo.Value },
                { "dtc2u", ValueControlDtc2u.Value },
                { "refrigerant", selectedRefrigerantAshrae },
                { (string)ComboBoxVarParam1.SelectedValue, ValueControlVarParam1.Value },
                { (string)ComboBoxTv1.SelectedValue, ValueControlTv1.Value }
            };

            // Mit "tga" rechnet doSearch den optimalen Hochdruck (CO2.pHD_opt), die Artikelseite ebenso mit isoptPhd
            if ((string)ComboBoxVarParam1.SelectedValue == "tga")
            {
                predefinedValues.Add("isoptPhd", true);
            }

            if (groupBoxRotationSpeed.IsVisible)
            {
                predefinedValues.Add("rs", selectedRotationSpeed);
            }
            else
            {
                predefinedValues.Add("fq1", selectedFrequency);
            }

            return predefinedValues;
        }

        /// <summary>
        /// Validiert die ItemSources der ItemsControls.
        /// </summary>
        private void validateForm()
        {
            // With no type checked the search stops here, before any calculation, and the result
            // list is not touched.
            if (selectedProductGroups == null || !selectedProductGroups.Any())
            {
                throw new ValidationException(ResMan["Vap.Validation.SelectType"]);
            }
        }

        /// <summary>
        /// Hängt die GUI-Events ein.
        /// </summary>
        private void attachEventHandlers()
        {
            // The handlers are also subscribed in the XAML. Because every attach follows an
            // unattach, each handler stays subscribed exactly once. Nesting an unattach/attach
            // pair inside another would reattach them early, and calling attach twice in a row
            // would subscribe them twice.
            _handleCheckBoxCheckedEvent = true;

            // Event-Handlings
            if (ComboBoxTv1 != null)
            {
                ComboBoxTv1.SelectionChanged += comboBoxTv1SelectionChanged;
            }

            if (ComboBoxVarParam1 != null)
            {
                ComboBoxVarParam1.SelectionChanged += comboBoxVarParam1SelectionChanged;
            }

            if (ComboBoxRefrigerant != null)
            {
                ComboBoxRefrigerant.SelectionChanged += cbrSelectionChanged;
            }
        }

        /// <summary>
        /// Hängt die GUI-Events aus.
        /// </summary>
        private void unattachEventHandlers()
        {
            // Clearing the flag makes itemsControlTypesCheckBoxChecked ignore checkbox changes
            // until attachEventHandlers runs. The flag starts out false, so checkbox clicks do
            // nothing before the first attach.
            _handleCheckBoxCheckedEvent = false;

            // Event-Handlings
            if (ComboBoxTv1 != null)
            {
                ComboBoxTv1.SelectionChanged -= comboBoxTv1SelectionChanged;
            }

            if (ComboBoxVarParam1 != null)
            {
                ComboBoxVarParam1.SelectionChanged -= comboBoxVarParam1SelectionChanged;
            }

            if (ComboBoxRefrigerant != null)
            {
                ComboBoxRefrigerant.SelectionChanged -= cbrSelectionChanged;
            }
        }

        /// <summary>
        /// Compares against RefrigerantListItem entries only, so the "no refrigerant" text entry
        /// never matches.
        /// </summary>
        private bool hasRefrigerant(string ashrea)
        {
            foreach (object refrigerant in ComboBoxRefrigerant.Items)
            {
                RefrigerantListItem refItem = refrigerant as RefrigerantListItem;
                if (refItem != null && refItem.Ashrae == ashrea)
                {

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Kapselung von der Prüfung ob der Eingabemodus für Saugasstemperatur oder Saugasserwärmung ausgewählt wurde.
        /// </summary>
        private bool isSuctionGasTemp
        {
            get { return ((string)ComboBoxTv1.SelectedValue == "tv1"); }
        }

        private string selectedArticleType
        {
            get { return RadioButtonCompressor.IsChecked == true ? "compressor" : "unit"; }
        }

        private double selectedFrequency
        {
            get { return RadioButtonFrequency50.IsChecked == true ? 50 : 60; }
        }

        private double selectedRotationSpeed
        {
            get { return ValueControlRotationSpeed.Value; }
        }

        private string selectedRefrigerantAshrae
        {
            // Returns an empty string while ComboBoxRefrigerant is not yet created, which can
            // happen during InitializeComponent.
            get { return ComboBoxRefrigerant == null ? string.Empty : (string)ComboBoxRefrigerant.SelectedValue; }
            set
            {
                ComboBoxRefrigerant.SelectedValue = value;
            }
        }

        /// <summary>
        /// Liefert die ProductGroupIds der aktuell ausgewählten CheckBoxen.
        /// </summary>
        private string[] selectedProductGroups
        {
            get
            {
                var result = new List<string>();
                // Only checkboxes already generated in the visual tree are found. Before the
                // ItemsControl has built its items, this yields an empty array.
                foreach (CheckBox checkBox in GetVisualChildren<CheckBox>(ItemsControlTypes))
                {
                    if (checkBox.IsChecked == true && checkBox.Tag is SearchTypeContainer)
                    {
                        result.Add((checkBox.Tag as SearchTypeContainer).GroupId);
                    }
                }
                return result.ToArray();
            }
        }

        /// <summary>
        /// Liefert die Container der aktuell ausgewählten CheckBoxen.
        /// </summary>
        private IEnumerable<SearchTypeContainer> selectedContainer
        {
            get
            {
                var result = new List<SearchTypeContainer>();
                foreach (CheckBox checkBox in GetVisualChildren<CheckBox>(ItemsControlTypes))
                {
                    if (checkBox.IsChecked == true && checkBox.Tag is SearchTypeContainer)
                    {
                        result.Add(checkBox.Tag as SearchTypeContainer);
                    }
                }
                return result.ToArray();
            }
        }
    }
}
