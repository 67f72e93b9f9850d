/*
 * Rebuilds the printed search result the way the search panel does and checks both the merged Word
 * document and the saved PDF; a last test runs the per-article search steps against the host.
 * printSearchResult fills a one-row header table and a Values list table, then attaches
 * SearchResultCallback with that Values table. It then processes the template and saves the PDF.
 * The printing tests take the merged document's last table and compare each cell's text, bold runs
 * and shading with the row's IsSuitable flag. They then search the raw PDF bytes for the row
 * texts. All tests here belong to the Host collection, so xUnit runs them one at a time with the
 * other tests of that collection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Words;
using Aspose.Words.Tables;
using Caldedex.Vap.Calculation;
using Caldedex.Vap.Calculation.Provider;
using Caldedex.Vap.Calculation.Specifications;
using Caldedex.Vap.Calculation.Units;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Helper;
using Caldedex.Vap.Runtime.BLL.Print;
using Caldedex.Vap.Runtime.BLL.Print.FieldMerginCallback;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;
using Xunit;
using Zeta.EnterpriseLibrary.Tools;

namespace Caldedex.Tests
{
    /// <summary>
    /// The search of the search panel (jobs 4 and 5) beneath its WPF screen: the printed result through
    /// SearchResultCallback and its template, and the classes that the search calls per article.
    /// </summary>
    [Collection("Host")]
    public class SearchTests
    {
        /// <summary>
        /// Taking the fixture makes xUnit build the collection's shared fixture before these tests
        /// run; the tests themselves reach the host through Host.Current.
        /// </summary>
        public SearchTests(HostFixture fixture)
        {
        }

        /// <summary>
        /// Expected texts are looked up by key in the host's resource manager, so the checks follow
        /// the current language instead of fixed strings.
        /// </summary>
        private static string res(string key) => Host.Current.ResMan[key];

        /// <summary>
        /// The tables, data sources and callback as SearchPanel.doPrintSearchResult builds them; Qo is the
        /// row's display string (SearchResultListItem.DisplayQo).
        /// </summary>
        private static PrintTemplate printSearchResult(IEnumerable<Tuple<string, double, bool>> rows, string file)
        {
            var print = new PrintTemplate("Templates.Print.print-search-result.doc", Host.Current.Settings);

            // The header table has one row that feeds the template's plain fields, one column per
            // field, 27 columns in all.
            var headerTable = new DataTable("Data");
            foreach (string column in new[] { "Seite", "Ergebnis", "Zusammenfassung", "AenderungenVorbehalten", "Verdichtertyp", "Leistung",
                "KälteleistungHeader", "Kälteleistung", "KälteleistungWert", "KälteleistungUnit", "Verdampfungstemperatur",
                "VerdampfungstemperaturWert", "VerdampfungstemperaturUnit", "Verflüssigungstemperatur", "VerflüssigungstemperaturWert",
                "VerflüssigungstemperaturUnit", "Sauggastemperatur", "SauggastemperaturWert", "SauggastemperaturUnit", "Unterkühlung",
                "UnterkühlungWert", "UnterkühlungUnit", "Kältemittel", "KältemittelWert", "Frequenz", "FrequenzWert", "FrequenzUnit" })
            {
                headerTable.Columns.Add(new DataColumn(column));
            }
            // Values are positional: the n-th value fills the n-th column, so a column added above
            // needs its value at the same place here. The count "3 results" is a fixed string and
            // is not tied to the number of rows passed in.
            headerTable.Rows.Add(res("Vap.Print.Page"), res("Vap.Print.SearchResult"), "3 results", res("Vap.Print.SubjectToChange"),
                res("Vap.Search.ResultTypeHeader"), res("Vap.Search.PerformanceHeaderText"), res("Vap.Search.ResultPerformanceHeader"),
                res("Vap.Search.Performance"), "10.0", "kW", res("Vap.Search.EvaporationTemperature"), "5", "°C",
                res("Vap.Search.CondensingTemperature"), "50", "°C", res("Vap.Search.SuctionGasOverheat"), "10", "K",
                res("Vap.Search.Subcooling"), "0", "K", res("Vap.Search.RefrigerantHeaderText"), "R134a",
                res("Vap.Search.FrequencyHeaderText"), "50", Unit.Hz.GetEnumDescription());
            print.DataSources.Add(new PrintTemplateDatasource(headerTable, PrintTemplateDatasourceType.Simple));

            var dataTable = new DataTable("Values");
            // The three columns mirror the row tuple: the article description, the capacity as a
            // display string, and the flag that the callback turns into bold and shading.
            dataTable.Columns.AddRange(new[] { new DataColumn("Type"), new DataColumn("Qo"), new DataColumn("IsSuitable") });
            foreach (var row in rows)
            {
                // Qo is stored already formatted, so a cell must show exactly what displayQo
                // returns; IsSuitable stays a bool.
                dataTable.Rows.Add(row.Item1, displayQo(row.Item2), row.Item3);
            }
            // The List source feeds the repeated row of the result table. The empty-row test
            // checks that no TableStart marker of that region is left in the text.
            print.DataSources.Add(new PrintTemplateDatasource(dataTable, PrintTemplateDatasourceType.List));

            // The callback is set before Process so that merging goes through it. The checks below
            // expect bold runs and shaded cells exactly in the rows whose IsSuitable is true.
            print.FieldMergingCallback = new SearchResultCallback(print.WordDoc, dataTable);
            print.Process();
            // The PDF is read back by the printing tests and then deleted by them.
            print.SavePdf(file);
            return print;
        }

        /// <summary>
        /// Converts the capacity into the user's capacity unit and appends that unit's description.
        /// Watt and BTU/h are shown as whole numbers (N0), so 34130 becomes 34,130 in an English
        /// culture. Every other unit gets two decimals (N2), so 10.3 becomes 10.30.
        /// </summary>
        private static string displayQo(double qo)
        {
            var unit = UnitHelper.GetUnitByUnitType(UnitType.RefrigerantCapacity);
            return string.Format("{0} {1}", UnitConverter.ConvertRefrigerantCapacityForDisplay(qo).ToString(unit == Unit.Watt || unit == Unit.BTUh ? "N0" : "N2"), unit.GetEnumDescription());
        }

        /// <summary>
        /// The plain-text export is trimmed so that surrounding whitespace and line breaks do not
        /// take part in comparisons.
        /// </summary>
        private static string text(Node node) => node.ToString(SaveFormat.Text).Trim();

        /// <summary>
        /// The result table is taken as the last table in document order, so the template must
        /// place it after any other table; Last() throws if the document has none.
        /// </summary>
        private static Table resultTable(Document doc) => doc.GetChildNodes(NodeType.Table, true).OfType<Table>().Last();

        /// <summary>
        /// A GUID in "N" format (32 hex digits, no hyphens) gives each test its own file name in
        /// the temp folder.
        /// </summary>
        private static string pdfFile() => FileHelper.SafeGetWritableFilePath(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");

        [Fact]
        public void PrintedSearchResult_HoldsEachRow_SuitableRowBoldAndShaded()
        {
            // Only the middle row is suitable, so one run sees both states and checks that the
            // formatting follows each row rather than its position.
            var rows = new[]
            {
                Tuple.Create("HG22/160-4", 9.4, false),
                Tuple.Create("HG22/190-4", 10.3, true),
                Tuple.Create("DHG44/770-4", 21.7, false)
            };
            string file = pdfFile();
            var print = printSearchResult(rows, file);

            // Row 0 is the header, which is why the count is one more than the input rows and data
            // row i sits at index i + 1.
            var tableRows = resultTable(print.WordDoc).Rows.ToList();
            Assert.Equal(res("Vap.Search.ResultTypeHeader"), text(tableRows[0].Cells.First()));
            Assert.Equal(rows.Length + 1, tableRows.Count);
            for (int i = 0; i < rows.Length; i++)
            {
                var cells = tableRows[i + 1].Cells.ToList();
                Assert.Equal(rows[i].Item1, text(cells[0]));
                Assert.Equal(displayQo(rows[i].Item2), text(cells[1]));
                foreach (var cell in cells)
                {
                    // Only runs with visible text are checked. NotEmpty stops a cell without
                    // visible text from passing Assert.All with an empty list.
                    var runs = cell.GetChildNodes(NodeType.Run, true).OfType<Run>().Where(r => text(r).Length > 0).ToList();
                    Assert.NotEmpty(runs);
                    Assert.All(runs, r => Assert.Equal(rows[i].Item3, r.Font.Bold));
                    // The colours are compared as ARGB integers because Color equality also
                    // compares known-colour names. Color.Empty gives 0, so an unsuitable cell must
                    // carry no shading at all.
                    Assert.Equal(rows[i].Item3 ? Color.FromArgb(231, 231, 231).ToArgb() : Color.Empty.ToArgb(), cell.CellFormat.Shading.BackgroundPatternColor.ToArgb());
                }
            }

            // Code page 1252 maps every byte to one character, so the binary PDF becomes a
            // searchable string without decoding errors.
            string pdf = Encoding.GetEncoding(1252).GetString(File.ReadAllBytes(file));
            Assert.StartsWith("%PDF", pdf);
            foreach (var row in rows)
            {
                // "(" opens a literal string in PDF content, so the check finds a text only where
                // the PDF writes it as an uncompressed literal.
                Assert.Contains("(" + row.Item1, pdf);
                // Only the number before the first space is searched; for "10.30 kW" that is
                // "10.30".
                Assert.Contains("(" + displayQo(row.Item2).Split(' ')[0], pdf);
            }
            File.Delete(file);
        }

        [Fact]
        public void PrintedSearchResult_WithoutRows_KeepsOnlyTheHeaderRow()
        {
            string file = pdfFile();
            var print = printSearchResult(new Tuple<string, double, bool>[0], file);

            var tableRows = resultTable(print.WordDoc).Rows.ToList();
            // With no data rows, the repeated row is removed entirely and only the header row
            // remains.
            Assert.Single(tableRows);
            Assert.Equal(res("Vap.Search.ResultTypeHeader"), text(tableRows[0].Cells.First()));
            // A TableStart region marker left unmerged would show up in the document text.
            Assert.DoesNotContain("TableStart", print.WordDoc.ToString(SaveFormat.Text));
            // A PDF is still written when the list is empty.
            Assert.True(new FileInfo(file).Length > 0);
            File.Delete(file);
        }

        /// <summary>
        /// The search for the HG series at the first article's defaults, through what the panel calls
        /// per article: its capacity data, the polygon check of the input point, the calculation.
        /// </summary>
        [Fact]
        public void Search_SeriesAtItsDefaults_CalculatesEachArticleInsideItsLimits()
        {
            var dbo = Host.Current.DboManager;
            // The articles are those of every product group under the M_HG menu item, flattened in
            // menu order.
            Article[] articles = Host.Current.Settings.Menu.GetMenuStructureItem("M_HG").ProductGroups
                .SelectMany(g => dbo.GetArticlesByProductGroupObjectID(g.ObjectID)).ToArray();
            Article first = articles[0];
            // The defaults of the first article (refrigerant, To, Tc) form the one search point
            // that is used for every article, as a single search input is.
            string ashrae = Defaults.GetAshrea(first);
            double to = Defaults.GetTo(first), tc = Defaults.GetTc(first);

            // Two articles are expected, matching the two HG22 products of the menu test.
            Assert.Equal(2, articles.Length);
            foreach (Article article in articles)
            {
                VapCapacityData data = dbo.GetVapCapacityDataByArticleAndAshrae(article.EffectiveVapArticle, ashrae).EffectiveVapCapacityData;
                // The default point must lie inside each article's application-limit polygon. The
                // same point with Tc raised by 40 must lie outside, so the polygon check really
                // bounds the condensing side.
                Assert.True(CalculationManager.IsPointInsidePolygon(to, tc, data.ValidApplicationLimits));
                Assert.False(CalculationManager.IsPointInsidePolygon(to, tc + 40, data.ValidApplicationLimits));
                // Tv1 and IsSuctionGasTemp come from the article's capacity data. Dtc2u and the
                // refrigerant come from the first article, like To and Tc.
                var param = new CalculationParameters
                {
                    AppHost = Host.Current, Compressor = article, CapacityData = data, Motor = article.DefaultVapMotor, RefrigerantAshrae = ashrae,
                    Frequency1 = 50, Frequency2 = 50, FrequencyMotor = 50, VoltageMotor = Defaults.GetVoltage(article, 50), To = to, Tc = tc, Tle = tc,
                    Phd = double.MinValue, Tg2 = double.MinValue, Tv1 = data.SuctionGasValue, Dtc2u = Defaults.GetDtc2u(first), IsDto2h100P = true,
                    IsSuctionGasTemp = data.SuctionGasFlag
                };
                // A provider is created per article and disposed after its single calculation.
                using (ICalculationProvider provider = CalculationManager.GetCalculationProvider(article, Host.Current))
                {
                    CalculationResults result = provider.Calculate(param);
                    // Only the sum of both compressors' capacity is checked, and only against a
                    // broad range rather than an exact value.
                    Assert.InRange(result.Qo_Verdichter1 + result.Qo_Verdichter2, 0.5, 500);
                }
            }
        }
    }
}
