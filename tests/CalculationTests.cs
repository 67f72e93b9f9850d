/*
 * Runs each compressor kind's calculation on catalogue data and checks the results against broad
 * ranges. The host must already be started, which the shared "Host" collection fixture does once
 * before any test here runs. parameters builds a CalculationParameters from the article's
 * Defaults. calculate asks CalculationManager for the provider matching the article and disposes
 * it after one call. Further tests check OperatingLimitsState on changed operating points, call
 * IsPointInsidePolygon directly, and render the operating-limits bitmap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Caldedex.Vap.Calculation;
using Caldedex.Vap.Calculation.Drawing;
using Caldedex.Vap.Calculation.Specifications;
using Caldedex.Vap.Calculation.Units;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;
using Xunit;

namespace Caldedex.Tests
{
    /// <summary>
    /// The calculation of each compressor type on the shipped catalogue, with the program's defaults.
    /// </summary>
    [Collection("Host")]
    public class CalculationTests
    {
        /// <summary>
        /// The fixture is taken only so xUnit creates it, and with it Host.Current, before the
        /// tests; nothing of it is kept.
        /// </summary>
        public CalculationTests(HostFixture fixture)
        {
        }

        private static CalculationParameters parameters(int articleId)
        {
            var article = Host.Current.DboManager.GetArticleByID(articleId);
            var refrigerants = Host.Current.DboManager.GetDistinctVapRefrigerantsByArticleID(articleId).Select(r => r.Ashrae).ToList();
            // The default refrigerant is used when the article lists it, otherwise the first
            // listed one; an article with no refrigerants throws on refrigerants[0].
            string ashrae = refrigerants.Contains(Defaults.GetAshrea(article)) ? Defaults.GetAshrea(article) : refrigerants[0];
            var capacityData = article.VapCapacityData[ashrae];
            var p = new CalculationParameters
            {
                AppHost = Host.Current, Compressor = article, CapacityData = capacityData, Motor = article.DefaultVapMotor,
                RefrigerantAshrae = ashrae, To = Defaults.GetTo(article), Tc = Defaults.GetTc(article),
                Tv1 = capacityData.SuctionGasFlag ? capacityData.SuctionGasValue : 10, IsSuctionGasTemp = capacityData.SuctionGasFlag,
                Dtc2u = Defaults.GetDtc2u(article), Dto2h = Defaults.GetDto2h(article), IsDto2h100P = true, Frequency1 = Defaults.GetFrequency(article), Frequency2 = Defaults.GetFrequency(article),
                FrequencyMotor = 50, RotationSpeed = Defaults.GetRotationSpeed(article), Tle = null
            };
            // Only one branch adds values: CO2T articles replace Tc by EmptyDoubleValue and get
            // Phd and Tg2, SHGL and SHGZ articles get Tle, and the rest keep Tle null.
            if (article.IsCO2TArticle)
            {
                p.Phd = Defaults.GetPhd(article);
                p.Tc = CalculationParameters.EmptyDoubleValue;
                p.Tg2 = Defaults.GetTga(article);
            }
            else if (article.IsShgLArticle || article.IsSHGZArticle)
            {
                p.Tle = Defaults.GetTle(article);
            }
            return p;
        }

        private static CalculationResults calculate(CalculationParameters p)
        {
            // Each call gets its own provider, so the two calculations in a theory share no
            // provider state.
            using (var provider = CalculationManager.GetCalculationProvider(p.Compressor, p.AppHost))
            {
                return provider.Calculate(p);
            }
        }

        [Theory]
        [InlineData(1, "CalculationProviderHG")]
        [InlineData(4, "CalculationProviderHGZ")]
        [InlineData(5, "CalculationProviderDHG")]
        [InlineData(6, "CalculationProviderF")]
        [InlineData(7, "CalculationProviderFK")]
        [InlineData(8, "CalculationProviderFZ")]
        [InlineData(9, "CalculationProviderCO2")]
        [InlineData(11, "CalculationProviderSHGL")]
        [InlineData(12, "CalculationProviderSHGZ")]
        public void EachCompressorType_CalculatesAndLosesCapacityWhenCondensingRises(int articleId, string provider)
        {
            var p = parameters(articleId);
            // The provider's class name shows which calculation CalculationManager picked for the
            // article's kind.
            Assert.Equal(provider, CalculationManager.GetCalculationProvider(p.Compressor, p.AppHost).GetType().Name);

            var r = calculate(p);
            Assert.InRange(r.Qo_VerdichterTotal, 0.5, 500);
            Assert.InRange(r.PelTotal, 0.1, 200);
            Assert.InRange(r.Mcomp, 1, 5000);
            // ITotal is checked only when IsFArticle is false.
            if (!p.Compressor.IsFArticle)
            {
                Assert.InRange(r.ITotal, 0.1, 1000);
            }

            // Fresh parameters leave the first run's inputs untouched; articles with Tle get it
            // raised by 5, the others get Tc raised by 5, and either way Qo_VerdichterTotal must
            // drop below the first result.
            var hotter = parameters(articleId);
            if (hotter.Tle.HasValue)
            {
                hotter.Tle += 5;
            }
            else
            {
                hotter.Tc += 5;
            }
            Assert.True(calculate(hotter).Qo_VerdichterTotal < r.Qo_VerdichterTotal);
        }

        [Fact]
        public void Co2Transcritical_AboveCriticalPressure()
        {
            var p = parameters(10);
            // The default Phd of article 10 must lie above pKrit for its refrigerant, so the
            // transcritical path is taken.
            Assert.True(p.Phd > Caldedex.Vap.Calculation.Formula.CO2.pKrit(p.RefrigerantAshrae));
            Assert.Equal(LimitsState.Inside, p.OperatingLimitsState);

            var r = calculate(p);
            Assert.InRange(r.Qo_VerdichterTotal, 0.5, 500);
            Assert.InRange(r.PelTotal, 0.1, 200);
            // New parameters, then only Phd is changed; at 140 the state must flip from Inside to
            // Outside.
            p = parameters(10);
            p.Phd = 140;
            Assert.Equal(LimitsState.Outside, p.OperatingLimitsState);
        }

        [Fact]
        public void OperatingPointOutsideEnvelope_IsOutside()
        {
            var p = parameters(1);
            Assert.Equal(LimitsState.Inside, p.OperatingLimitsState);
            // Both values move at once, so the point lies outside the envelope that held the
            // defaults.
            p.To = -45;
            p.Tc = 70;
            Assert.Equal(LimitsState.Outside, p.OperatingLimitsState);
        }

        [Fact]
        public void PointJustPastAFractionalLimit_IsOutside()
        {
            // The search panel and the article page call this directly: a limit at -40.03 °C makes
            // the drawn polygon's width fractional, and a point at its right edge was read past the
            // bitmap.
            var polygon = new[]
            {
                new PointAL { T0 = -40.03, TC = 20 }, new PointAL { T0 = 10, TC = 20 },
                new PointAL { T0 = 10, TC = 50 }, new PointAL { T0 = -40.03, TC = 50 }
            };
            // The rectangle spans T0 from -40.03 to 10 (width 50.03) and TC from 20 to 50, so (0,
            // 30) lies well inside.
            Assert.True(CalculationManager.IsPointInsidePolygon(0, 30, polygon));
            // 10.99 is 0.99 past the right edge at T0 = 10 and must come back false.
            Assert.False(CalculationManager.IsPointInsidePolygon(10.99, 30, polygon));
        }

        [Fact]
        public void OperatingLimitsImage_WithoutLimitPoints_RendersAnEmptyFrame()
        {
            var data = (VapCapacityData)parameters(1).CapacityData.Clone();
            // All three limit arrays are emptied on the clone; Render must still give a bitmap of
            // positive width.
            data.ApplicationLimits = data.ApplicationLimits1 = data.ApplicationLimits2 = new PointAL[0];
            using (var output = new MemoryStream())
            using (Bitmap bmp = OperatingLimitsImage.Render(output, data, "R134a", OperatingLimitsImage.AxisType.tc,
                OperatingLimitsImage.AxisType.t0, new List<OperatingLimitsImage.PositionMarker>(), Unit.Celsius, Unit.bar))
            {
                Assert.True(bmp.Width > 0);
            }
        }

        [Fact]
        public void OperatingLimitsImage_MarksCurrentPoint()
        {
            var p = parameters(1);
            var marker = new OperatingLimitsImage.PositionMarker
            {
                XAxisPos = p.To, YAxisPos = p.Tc, Type = OperatingLimitsImage.PositionMarkerType.Point, Color = Color.Red
            };
            using (var output = new MemoryStream())
            using (Bitmap bmp = OperatingLimitsImage.Render(output, p.CapacityData, p.RefrigerantAshrae, OperatingLimitsImage.AxisType.tc,
                OperatingLimitsImage.AxisType.t0, new List<OperatingLimitsImage.PositionMarker> { marker }, Unit.Celsius, Unit.bar))
            {
                // The scan accepts shades close to red, not only exact Color.Red, and stops at the
                // first hit.
                bool red = false;
                for (int x = 0; x < bmp.Width && !red; x++)
                {
                    for (int y = 0; y < bmp.Height && !red; y++)
                    {
                        Color c = bmp.GetPixel(x, y);
                        red = c.R > 200 && c.G < 60 && c.B < 60;
                    }
                }
                Assert.True(red);
                // Render also writes the image into the passed stream, which must not stay empty.
                Assert.True(output.Length > 0);
            }
        }
    }
}
