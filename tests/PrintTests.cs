using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Caldedex.Vap.Calculation;
using Caldedex.Vap.Calculation.Drawing;
using Caldedex.Vap.Calculation.Formula;
using Caldedex.Vap.Calculation.Specifications;
using Caldedex.Vap.Calculation.Units;
using Caldedex.Vap.Main.Code.Print;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Helper;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Xunit;
using PrintOptions = Caldedex.Vap.Runtime.BLL.Print.PrintOptions;

namespace Caldedex.Tests
{
    /// <summary>
    /// The article datasheet as the print form drives it: the article page's inputs and results go
    /// into PrintArgs (as ArticleControl.getPrintArgs puts them), and PrintWorker merges the chosen
    /// sections into the templates of the article's kind and writes the PDF.
    /// </summary>
    [Collection("Host")]
    public class PrintTests
    {
        public PrintTests(HostFixture fixture)
        {
        }

        /// <summary>
        /// The values of the article page's range control over an axis of the capacity data: from the
        /// smallest to the largest axis value in steps of 5; with a fixed count (the to range has 10)
        /// the steps past the end are double.MinValue; sorted ascending.
        /// </summary>
        private static double[] range(decimal[] axis, int fixValueCount)
        {
            double from = (double)axis.Min(), to = (double)axis.Max();
            var values = new List<double>();
            for (int i = 0; fixValueCount > 0 ? i < fixValueCount : from + 5 * i <= to; i++)
            {
                values.Add(from + 5 * i <= to ? from + 5 * i : double.MinValue);
            }
            values.Sort();
            return values.ToArray();
        }

        /// <summary>
        /// The article page's inputs on a point of its performance table (the defaults, or the table
        /// row next to them), calculated, and handed to the print as the page does; a duplex article's
        /// second compressor runs at another frequency than its first.
        /// </summary>
        private static PrintArgs printArgs(Article article, PrintOptions options, out CalculationResults r)
        {
            var refrigerants = Host.Current.DboManager.GetDistinctVapRefrigerantsByArticleID(article.EffectiveVapArticle.ID).Select(x => x.Ashrae).ToList();
            string ashrae = refrigerants.Contains(Defaults.GetAshrea(article)) ? Defaults.GetAshrea(article) : refrigerants[0];
            var capacityData = Host.Current.DboManager.GetVapCapacityDataByArticleAndAshrae(article.EffectiveVapArticle, ashrae).EffectiveVapCapacityData;
            bool shAggregat = article.IsShgLArticle || article.IsShaLArticle;
            double[] tcValues = range(capacityData.CapacityDataSubcriticalAxisGroup.TcAxisPositions, 0);

            var p = new CalculationParameters
            {
                AppHost = Host.Current, Compressor = article, CapacityData = capacityData, Motor = article.DefaultVapMotor, RefrigerantAshrae = ashrae,
                Frequency1 = 50, Frequency2 = article.IsDuplexArticle ? 60 : 50, FrequencyMotor = 50, RotationSpeed = Defaults.GetRotationSpeed(article),
                To = Defaults.GetTo(article), Tc = Defaults.GetTc(article), Tv1 = capacityData.SuctionGasValue, IsSuctionGasTemp = capacityData.SuctionGasFlag,
                Dtc2u = Defaults.GetDtc2u(article), Dto2h = Defaults.GetDto2h(article), Tle = null
            };
            if (shAggregat)
            {
                p.Tle = tcValues.OrderBy(t => System.Math.Abs(t - Defaults.GetTle(article))).First();
            }
            if (article.IsCO2TArticle)
            {
                p.Tc = CalculationParameters.EmptyDoubleValue;
                p.Tg2 = Defaults.GetTga(article);
                p.Phd = capacityData.CapacityDataTranscriticalAxisGroup.GetAxisPositionValue(p.To, p.Tg2);
            }
            using (var provider = CalculationManager.GetCalculationProvider(article, Host.Current))
            {
                r = provider.Calculate(p);
            }

            var args = new PrintArgs
            {
                Article = article, CapactiyData = capacityData, ResMan = Host.Current.ResMan, SelectedOptions = options,
                ReturnAddress = "Example Ltd\nMain Street 1", ReceiverAddress = "Cold Stores Inc.", Subject = "Offer 4711", Date = "13.12.2026",
                ShortSign = "AB", DirectDial = "-12", CoverLetterText = string.Empty,
                OperationLimitImage = OperatingLimitsImage.Render(null, capacityData, ashrae,
                    article.IsCO2TArticle ? OperatingLimitsImage.AxisType.pV2 : OperatingLimitsImage.AxisType.tc,
                    article.IsCO2TArticle ? OperatingLimitsImage.AxisType.p0 : OperatingLimitsImage.AxisType.t0,
                    new List<OperatingLimitsImage.PositionMarker>(), Unit.Celsius, Unit.bar)
            };
            var v = args.Values;
            v.Add("CompressorTitle", article.Description1);
            v.Add("Ashrae", ashrae);
            v.Add("DisplayAshrae", ashrae);
            v.Add("IsDuplexCompressor", article.IsDuplexArticle);
            v.Add("IsOpenCompressor", article.IsFArticle || article.IsFKArticle || article.IsFZArticle);
            v.Add("IsShAggregat", shAggregat);
            v.Add("IsTranscriticalCompressor", article.IsCO2TArticle);
            v.Add("IsTranscriticalCalculation", article.IsCO2TArticle && p.Phd > CO2.pKrit(ashrae));
            v.Add("IsTwoStageCompressor", article.IsTwoStageCompressor);
            v.Add("TcValues", tcValues);
            v.Add("ToValues", range(capacityData.CapacityDataSubcriticalAxisGroup.T0AxisPositions, 10));
            v.Add("TgaValues", article.IsCO2TArticle ? range(capacityData.CapacityDataTranscriticalAxisGroup.TcAxisPositions, 0) : new double[0]);
            v.Add("ValueRotationSpeed", p.RotationSpeed);
            v.Add("ValueFrequency1", p.Frequency1);
            v.Add("ValueFrequency2", p.Frequency2);
            v.Add("ValueVoltage1", 400.0);
            v.Add("IsSuctionGasTemp", p.IsSuctionGasTemp);
            v.Add("ValueTv1", p.Tv1);
            v.Add("ValueDtc2u", p.Dtc2u);
            v.Add("IsDto2h100P", false);
            v.Add("ValueDto2h", p.Dto2h);
            v.Add("ValueQo1di", r.Qo_Verdichter1.ToString("N2"));
            v.Add("ValueQo2di", r.Qo_Verdichter2.ToString("N2"));
            v.Add("ValueQoTotaldi", r.Qo_VerdichterTotal.ToString("N2"));
            v.Add("ValuePe1", r.Pel1.ToString("N2"));
            v.Add("ValueM", r.M.ToString("N2"));
            v.Add("ValuetFUA", r.TFUA.ToString("N2"));
            v.Add("ValueTle", p.Tle?.ToString("N1"));
            return args;
        }

        /// <summary>
        /// The text of a PDF written without text compression: the strings of its text operators.
        /// </summary>
        private static string pdfText(string raw)
        {
            return string.Join("\n", Regex.Matches(raw, @"\(((?:\\.|[^\\)\r\n])*)\)\s*Tj").Cast<Match>()
                .Select(m => Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1")));
        }

        /// <summary>
        /// One article of each template family: the performance-data part of its kind (a label of
        /// that part), the technical data, the performance table whose cells are calculated through the
        /// provider, and the dimensions; the operating-limits image goes into the field that no data
        /// column fills.
        /// </summary>
        [Theory]
        [InlineData(1, "Vap.General.Stromaufnahme")]
        [InlineData(6, "Vap.General.Torque")]
        [InlineData(4, "Vap.General.TemperaturZwischenkühleraustritt")]
        [InlineData(5, "Vap.Product.Sum")]
        [InlineData(11, "Vap.General.Lufteintrittstemperatur")]
        [InlineData(10, "Vap.General.Gaskühlerleistung")]
        public void Datasheet_HoldsTheChosenSectionsWithTheCalculatedValues(int articleId, string familyLabel)
        {
            var resMan = Host.Current.ResMan;
            Article article = Host.Current.DboManager.GetArticleByID(articleId).EffectiveGhostLinkedArticle;
            PrintArgs args = printArgs(article, PrintOptions.PerformanceData | PrintOptions.TechnicalData | PrintOptions.TablePerformanceData | PrintOptions.DimensionsAndConnections, out CalculationResults r);
            Size image = args.OperationLimitImage.Size;

            string path = new PrintWorker().PrintArticle(args);
            string raw = Encoding.GetEncoding(1252).GetString(File.ReadAllBytes(path));
            File.Delete(path);
            string[] text = pdfText(raw).Split('\n');

            Assert.Contains(article.Description1, text);
            Assert.Contains(resMan["Vap.Product.PerformanceData"], text);
            Assert.Contains(resMan[familyLabel], text);
            Assert.Contains(args.Values["ValueQo1di"], text);
            Assert.Matches(string.Format("/Subtype/Image[^>]*/Width {0}/Height {1}", image.Width, image.Height), raw);

            Assert.Contains(resMan["Vap.Product.TechnicalData"], text);
            Assert.Contains(article.TechnicalDataValues[0].TechnicalDataDescription.Title, text);
            // The notes under the technical data hold the texts of the footnotes that its values refer to.
            Assert.All(article.TechnicalDataValues.Where(v => v.FootnoteID > 0), v => Assert.Contains(v.Footnote.Text, text));

            Assert.Contains(resMan["Vap.Product.TablePerformanceData"], text);
            double qo = article.IsDuplexArticle ? r.Qo_VerdichterTotal : r.Qo_Verdichter1;
            Assert.Contains(UnitConverter.ConvertRefrigerantCapacityForDisplay(qo, Unit.kWatt, Unit.Watt).ToString("N0"), text);

            Assert.Contains(resMan["Vap.Product.DimensionsAndConnections"], text);
            Assert.Contains(article.InterfaceValues[0].InterfaceType.Shortcut, text);

            Assert.DoesNotContain(resMan["Vap.General.ScopeOfSupply"], text);
            Assert.DoesNotContain(resMan["Vap.Product.Photo"], text);
        }

        /// <summary>
        /// The product photo and the dimension drawing are printed from the folder that the article
        /// page shows them from (the shipped placeholder, 1 x 1).
        /// </summary>
        [Fact]
        public void Datasheet_HoldsThePhotoAndTheDrawingThePageShows()
        {
            Article article = Host.Current.DboManager.GetArticleByID(1).EffectiveGhostLinkedArticle;
            Assert.True(File.Exists(Path.Combine(Host.Current.Settings.ArticleImagesPath, article.WebImageLargeFilename)));
            PrintArgs args = printArgs(article, PrintOptions.ProductImage | PrintOptions.DimensionsAndConnections, out _);

            string path = new PrintWorker().PrintArticle(args);
            string raw = Encoding.GetEncoding(1252).GetString(File.ReadAllBytes(path));
            File.Delete(path);

            Assert.Contains(Host.Current.ResMan["Vap.Product.Photo"], pdfText(raw).Split('\n'));
            Assert.Equal(2, Regex.Matches(raw, "/Subtype/Image[^>]*/Width 1/Height 1").Count);
        }

        /// <summary>
        /// The tender text tab's HTML (as ArticleControl.fillTenderText begins it: proposal text,
        /// technical data) exported as the tab's export link does, read back from the Word file.
        /// </summary>
        [Fact]
        public void TenderTextExport_HoldsTheArticlesText()
        {
            Article article = Host.Current.DboManager.GetArticleByID(1).EffectiveGhostLinkedArticle;
            var html = new StringBuilder();
            html.AppendFormat("<p>{0}</p>", article.DisplayProposalText);
            html.AppendFormat("<h4>{0}</h4>", Host.Current.ResMan["Vap.Product.TechnicalData"]);
            html.AppendFormat("<b>CALDEDEX<br/>{0}</b>", article.Description1);
            html.Append("<table cellpadding=0 border=0><colgroup><col width=250></colgroup>");
            foreach (var tdv in article.TechnicalDataValues)
            {
                html.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>", ApplicationHelper.ReplaceGreekChars(tdv.TechnicalDataDescription.Title),
                    ApplicationHelper.ReplaceGreekChars(tdv.Value), tdv.TechnicalDataDescription.Unit);
            }
            html.Append("</table>");

            var builder = new Aspose.Words.DocumentBuilder();
            builder.Font.ClearFormatting();
            builder.Font.Name = "Segoe UI";
            builder.Font.Size = 10;
            builder.InsertHtml(html.ToString());
            var file = Zeta.EnterpriseLibrary.Common.IO.PathHelper.GetTempFileName("doc");
            builder.Document.Save(file.FullName, Aspose.Words.SaveFormat.Doc);

            string text;
            using (var stream = File.OpenRead(file.FullName))
            {
                text = new Aspose.Words.Document(stream).ToString(Aspose.Words.SaveFormat.Text);
            }
            File.Delete(file.FullName);

            Assert.NotEmpty(article.DisplayProposalText);
            Assert.Contains(article.DisplayProposalText, text);
            Assert.Contains("CALDEDEX", text);
            Assert.Contains(article.Description1, text);
            Assert.All(article.TechnicalDataValues, tdv => Assert.Contains(tdv.TechnicalDataDescription.Title, text));
        }
    }
}
