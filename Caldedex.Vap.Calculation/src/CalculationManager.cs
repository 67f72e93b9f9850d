/*
 * Static, stateless helpers shared by the calculation code. GetCalculationProvider picks a
 * provider class from an article's type flags. The rounding methods snap a value either to about
 * three significant digits or to a fixed number of decimals. The T0 and Tc bound methods scan the
 * three application-limit polygons of one capacity data record, and the DboManager overloads fold
 * those bounds over every article of the selected product groups for one refrigerant.
 * IsPointInsidePolygon tests an operating point against a limit polygon by drawing the polygon
 * into a bitmap, and GenericCalcPowerAtPos evaluates a ten-coefficient cubic in T0 and Tc.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using Caldedex.Vap.Calculation.Provider;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Enums;
using Caldedex.Vap.Runtime.DAL.Managers;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;
using static Caldedex.Vap.Runtime.BLL.Extensions.DoubleExtensions;
namespace Caldedex.Vap.Calculation;

public static class CalculationManager
{
    /// <summary>
    /// Offset between degrees Celsius and kelvin, for turning temperatures into absolute values.
    /// </summary>
    public static double TemperatureOffset
    {
        get
        {
            return 273.15;
        }
    }

    /// <summary>
    /// The checks run in a fixed order and the first match wins, so an article that sets several
    /// flags gets the earlier provider. Returns null when no flag matches, and callers must handle
    /// that.
    /// </summary>
    public static ICalculationProvider GetCalculationProvider(Article article, IVapHost appHost)
    {
        if (article.IsCO2TArticle)
        {
            return new CalculationProviderCO2T(appHost);
        }

        if (article.IsHaCo2Article || article.IsHgCo2Article)
        {
            return new CalculationProviderCO2(appHost);
        }

        if (article.IsHgzArticle)
        {
            return new CalculationProviderHGZ(appHost);
        }

        if (article.IsSHGZArticle)
        {
            return new CalculationProviderSHGZ(appHost);
        }

        if (article.IsDuplexArticle)
        {
            return new CalculationProviderDHG(appHost);
        }

        // Within the F and SFD group the Z and K variants are tested first; any other F or SFD
        // article falls back to the plain F provider.
        if (article.IsFArticle || article.IsSFDArticle)
        {
            if (article.IsFZArticle)
            {
                return new CalculationProviderFZ(appHost);
            }

            if (article.IsFKArticle)
            {
                return new CalculationProviderFK(appHost);
            }

            return new CalculationProviderF(appHost);
        }

        if (article.IsShaLArticle || article.IsShgLArticle || article.IsShgPBArticle)
        {
            return new CalculationProviderSHGL(appHost);
        }

        if (article.IsHGArticle || article.IsHAArticle || article.IsShaRUArticle || article.IsShgRUArticle)
        {
            return new CalculationProviderHG(appHost);
        }

        return null;
    }

    /// <summary>
    /// Rounds away from zero depending on the magnitude of the value.
    /// </summary>
    public static double RoundUp(double value)
    {
        // Works on the magnitude and negates again at the end, so negative values also move away
        // from zero.
        if (value.IsNegative(out bool isNegative))
        {
            value = value.Negate();
        }

        // Each band rounds to a step three decades below its lower bound, which keeps about three
        // significant digits: 12345 falls in [10000, 100000) and becomes Ceiling(12345, 100) =
        // 12400, and 5.671 becomes 5.68. Values of 1,000,000 or more, or below 0.01, match no band
        // and come back unchanged.
        if (value >= 100000 && value < 1000000)
        {
            value = Ceiling(value, 1000);
        }
        else if (value >= 10000 && value < 100000)
        {
            value = Ceiling(value, 100);
        }
        else if (value >= 1000 && value < 10000)
        {
            value = Ceiling(value, 10);
        }
        else if (value >= 100 && value < 1000)
        {
            value = Ceiling(value, 1);
        }
        else if (value >= 10 && value < 100)
        {
            value = Ceiling(value, 0.1);
        }
        else if (value >= 1 && value < 10)
        {
            value = Ceiling(value, 0.01);
        }
        else if (value >= 0.1 && value < 1)
        {
            value = Ceiling(value, 0.001);
        }
        else if (value >= 0.01 && value < 0.1)
        {
            value = Ceiling(value, 0.0001);
        }

        return isNegative ? value.Negate() : value;
    }

    /// <summary>
    /// Rounds towards zero depending on the magnitude of the value.
    /// </summary>
    public static double RoundDown(double value)
    {
        // Uses the same bands and steps as RoundUp but floors the magnitude, so -12345 becomes
        // -12300.
        if (value.IsNegative(out bool isNegative))
        {
            value = value.Negate();
        }

        if (value >= 100000 && value < 1000000)
        {
            value = Floor(value, 1000);
        }
        else if (value >= 10000 && value < 100000)
        {
            value = Floor(value, 100);
        }
        else if (value >= 1000 && value < 10000)
        {
            value = Floor(value, 10);
        }
        else if (value >= 100 && value < 1000)
        {
            value = Floor(value, 1);
        }
        else if (value >= 10 && value < 100)
        {
            value = Floor(value, 0.1);
        }
        else if (value >= 1 && value < 10)
        {
            value = Floor(value, 0.01);
        }
        else if (value >= 0.1 && value < 1)
        {
            value = Floor(value, 0.001);
        }
        else if (value >= 0.01 && value < 0.1)
        {
            value = Floor(value, 0.0001);
        }

        return isNegative ? value.Negate() : value;
    }

    /// <summary>
    /// Rounds down to the number of decimal places given.
    /// </summary>
    public static double RoundDown(double value, int decimalPlaces)
    {
        // Scales, floors and scales back: 2.567 with 2 places gives floor(256.7) / 100 = 2.56.
        // Math.Floor goes toward negative infinity, so -2.567 gives -2.57.
        double factor = Math.Pow(10, decimalPlaces);
        return Math.Floor(value * factor) / factor;
    }

    /// <summary>
    /// Rounds up to the number of decimal places given.
    /// </summary>
    public static double RoundUp(double value, int decimalPlaces)
    {
        // Same as the decimal RoundDown but with Math.Ceiling: 2.561 with 2 places gives 2.57.
        double factor = Math.Pow(10, decimalPlaces);
        return Math.Ceiling(value * factor) / factor;
    }

    /// <summary>
    /// Rounds up towards a multiple.
    /// </summary>
    public static double Ceiling(double value, double multiple)
    {
        // 12345 with multiple 100 gives ceiling(123.45) = 124, times 100, which is 12400.
        return Math.Ceiling(value / multiple) * multiple;
    }

    /// <summary>
    /// Rounds down towards a multiple.
    /// </summary>
    public static double Floor(double value, double multiple)
    {
        return Math.Floor(value / multiple) * multiple;
    }

    /// <summary>
    /// Returns an integer string when val is a whole number, otherwise val rounded to two decimals
    /// in the current culture: 5.0 gives "5" and 2.456 gives "2.46" with the culture's decimal
    /// separator. val must fit in Int32, because Convert.ToInt32 throws OverflowException
    /// otherwise.
    /// </summary>
    public static string ConvertToIntOrRound(double val)
    {
        // IEEERemainder(val, nearest integer) is zero only for whole numbers. For 0 the divisor is
        // zero and the remainder is NaN, so the fallback branch runs and formats it as "0".
        if (Math.IEEERemainder(val, Convert.ToInt32(val)) == 0)
        {
            return Convert.ToInt32(val).ToString();
        }

        return Math.Round(val, 2).ToString(CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// Rounds the integer part of v to the nearest multiple of n: v = 17, n = 5 gives q = 3, m = 2,
    /// v = 15, and since 2 is below Round(2.5) = 3 the result stays 15. v = 18 gives m = 3 and
    /// rounds up to 20. Any fraction is dropped first, and n must be non-zero because of the
    /// integer division.
    /// </summary>
    public static double RoundInt(double v, int n)
    {
        var q = (int)v / n;
        var m = (int)v % n;
        v = q * n;

        // The threshold is half of n rounded away from zero, so for odd n the remainder must reach
        // the upper half: n = 5 needs m of at least 3.
        if (m >= (int)Math.Round(n / 2.0, MidpointRounding.AwayFromZero))
        {
            v += n;
        }

        return v;
    }

    #region Methods for articles with smallest and largest range of refrigerant and temperatures.

    /// <summary>
    /// Returns double.MinValue for null data. Otherwise it returns the lowest T0 across all three
    /// limit polygons, or double.MaxValue if all three are empty.
    /// </summary>
    public static double GetSmallestT0(VapCapacityData data)
    {
        if (data == null)
        {
            return double.MinValue;
        }

        return Math.Min(
            Math.Min(
                GetSmallestT0(data.ValidApplicationLimits),
                GetSmallestT0(data.ValidApplicationLimits1)
            ),
            GetSmallestT0(data.ValidApplicationLimits2)
        );
    }

    /// <summary>
    /// The double.MaxValue sentinel keeps Min from throwing on an empty polygon, which then yields
    /// double.MaxValue. The largest-value overloads use double.MinValue the same way.
    /// </summary>
    public static double GetSmallestT0(PointAL[] polygon)
    {
        return polygon.Select(p => p.T0).Concat(new double[] { double.MaxValue }).Min();
    }

    public static double GetLargestT0(PointAL[] polygon)
    {
        return polygon.Select(p => p.T0).Concat(new double[] { double.MinValue }).Max();
    }

    /// <summary>
    /// data must be non-null here. The Tc overloads below follow the same pattern with p.TC.
    /// </summary>
    public static double GetLargestT0(VapCapacityData data)
    {
        return Math.Max(
            Math.Max(
                GetLargestT0(data.ValidApplicationLimits),
                GetLargestT0(data.ValidApplicationLimits1)
            ),
            GetLargestT0(data.ValidApplicationLimits2)
        );
    }

    public static double GetSmallestTc(VapCapacityData data)
    {
        return Math.Min(
            Math.Min(
                GetSmallestTc(data.ValidApplicationLimits),
                GetSmallestTc(data.ValidApplicationLimits1)
            ),
            GetSmallestTc(data.ValidApplicationLimits2)
        );
    }

    public static double GetSmallestTc(PointAL[] polygon)
    {
        return polygon.Select(p => p.TC).Concat(new double[] { double.MaxValue }).Min();
    }

    public static double GetLargestTc(VapCapacityData data)
    {
        return Math.Max(
            Math.Max(
                GetLargestTc(data.ValidApplicationLimits),
                GetLargestTc(data.ValidApplicationLimits1)
            ),
            GetLargestTc(data.ValidApplicationLimits2)
        );
    }

    public static double GetLargestTc(PointAL[] polygon)
    {
        return polygon.Select(p => p.TC).Concat(new double[] { double.MinValue }).Max();
    }

    #endregion

        #region Helpers to apply test point against a polygon

        public static bool IsPointInsidePolygon(double t0, double tc, PointAL[] polygon)
    {
        PointAL pos = new() { T0 = t0, TC = tc };
        return IsPointInsidePolygon(pos, polygon);
    }

    /// <summary>
    /// Rasterizes the polygon at 20 pixels per degree and reads the pixels around the test point,
    /// so a point on the border or within about one pixel (1/20 degree) of it counts as inside. An
    /// empty polygon, or a point whose pixel falls outside the bitmap, gives false.
    /// </summary>
    public static bool IsPointInsidePolygon(PointAL pos, PointAL[] polygon)
    {
        if (polygon.Length == 0)
        {
            return false;
        }

        double smallestT0 = GetSmallestT0(polygon);
        double largestT0 = GetLargestT0(polygon);
        double smallestTc = GetSmallestTc(polygon);
        double largestTc = GetLargestTc(polygon);
        // A negative minimum is shifted to zero so that every vertex lands on a non-negative
        // pixel. A non-negative minimum is left unshifted.
        double deltaT0Smallest = smallestT0 < 0 ? -smallestT0 : 0;
        double deltaTcSmallest = smallestTc < 0 ? -smallestTc : 0;

        // Span plus one per axis. For example, T0 from -40 to 10 and Tc from 20 to 60 give delta
        // T0 = 40, delta Tc = 0, width 51 and height 41. Height is then raised to 61 because the
        // unshifted Tc values reach 60, and scaling gives a 1020 × 1220 pixel bitmap.
        double width = largestT0 - smallestT0 + 1;
        double height = largestTc - smallestTc + 1;

        // Make sure the bitmap spans at least from zero to the largest shifted coordinate.
        if (width < largestT0 + deltaT0Smallest)
        {
            width = largestT0 + deltaT0Smallest + 1;
        }

        if (height < largestTc + deltaTcSmallest)
        {
            height = largestTc + deltaTcSmallest + 1;
        }

        // Scales by 20 pixels per degree. The vertex and test-point mappings below use the same
        // factor and shift, so all of them must change together.
        width *= 20;
        height *= 20;
        PointF[] pointsArray = new PointF[polygon.Length];

        for (int i = 0; i < polygon.Length; i++)
        {
            pointsArray[i].X = (float)((polygon[i].T0 + deltaT0Smallest) * 20);
            pointsArray[i].Y = (float)((polygon[i].TC + deltaTcSmallest) * 20);
        }

        using (Bitmap bmp = new Bitmap((int)width, (int)height))
        {
            using (Graphics gr = Graphics.FromImage(bmp))
            {
                gr.FillRectangle(Brushes.White, 0, 0, (float)width, (float)height);
                // Tension 0 makes FillClosedCurve join the vertices with straight segments, and
                // winding mode fills areas where the outline overlaps itself.
                gr.FillClosedCurve(Brushes.Black, pointsArray, FillMode.Winding, 0);
                // With the example above, the point T0 = -10, Tc = 40 maps to pixel (600, 800).
                int x = (int)((pos.T0 + deltaT0Smallest) * 20);
                int y = (int)((pos.TC + deltaTcSmallest) * 20);
                bool colorFound = false;

                if (x >= 0 && x < bmp.Width &&
                    y >= 0 && y < bmp.Height)
                {
                    // Scans the 3 × 3 block around the pixel row by row and stops at the first
                    // black pixel. Neighbours outside the bitmap are skipped.
                    for (int iy = y - 1; iy <= y + 1; iy++)
                    {
                        bool pointFound = false;

                        for (int ix = x - 1; ix <= x + 1; ix++)
                        {
                            if (ix >= 0 && ix < bmp.Width &&
                                iy >= 0 && iy < bmp.Height)
                            {
                                Color colorPix =
                                    bmp.GetPixel(ix, iy);

                                if (colorPix.R == Color.Black.R &&
                                    colorPix.G == Color.Black.G &&
                                    colorPix.B == Color.Black.B)
                                {
                                    colorFound = true;
                                    pointFound = true;
                                    break;
                                }
                            }
                        }

                        if (pointFound)
                        {
                            break;
                        }
                    }
                }

                return colorFound;
            }
        }
    }

    /// <summary>
    /// True when pHDopt exceeds pV2 by no more than tolerance: pV2 = 20 with tolerance 0.5 accepts
    /// pHDopt = 20.4 and rejects 20.6. No lower bound is checked.
    /// </summary>
    public static bool IsPressureInsidePressureTolerance(double pV2, double pHDopt, double tolerance)
    {
        return pHDopt <= pV2 + tolerance;
    }

    #endregion


        #region Methods for computing generic operating behaviour

        public static double GenericCalcPowerAtPos(double t0, double tc, double[] coefficients)
    {
        PointAL pos = new() { T0 = t0, TC = tc };
        return GenericCalcPowerAtPos(pos, coefficients);
    }

    /// <summary>
    /// Calculate power consumption of a point via the provided coefficients.
    /// </summary>
    public static double GenericCalcPowerAtPos(PointAL pos, double[] coefficients)
    {
        // The coefficients form a full cubic in T0 and Tc, in the order constant, T0, Tc, T0²,
        // T0·Tc, Tc², T0³, T0²·Tc, T0·Tc², Tc³. Debug.Assert only fires in debug builds, and in
        // release a shorter array throws IndexOutOfRangeException. Example: with only c0 = 2 and
        // c1 = 0.1 set, T0 = -10 gives 2 - 1 = 1.
        Debug.Assert(coefficients != null && coefficients.Length == 10, "The number of coefficients must be a total of 10.");
        double power =
                    coefficients[0] +
                    coefficients[1] * pos.T0 +
                    coefficients[2] * pos.TC +
                    coefficients[3] * pos.T0 * pos.T0 +
                    coefficients[4] * pos.T0 * pos.TC +
                    coefficients[5] * pos.TC * pos.TC +
                    coefficients[6] * pos.T0 * pos.T0 * pos.T0 +
                    coefficients[7] * pos.T0 * pos.T0 * pos.TC +
                    coefficients[8] * pos.T0 * pos.TC * pos.TC +
                    coefficients[9] * pos.TC * pos.TC * pos.TC;
        return power;
    }
    #endregion


        #region Helpers for the main user interface

        /// <summary>
        /// LINQ Min and Max throw InvalidOperationException on an empty array.
        /// </summary>
        public static decimal GetSmallestAxisValue(decimal[] axisValues)
    {
        return axisValues.Min();
    }

    public static decimal GetLargestAxisValue(decimal[] axisValues)
    {
        return axisValues.Max();
    }

    /// <summary>
    /// Applies GetSmallestT0 to the capacity data of every article in the selected product groups
    /// for one refrigerant, looking up data by each article's EffectiveVapArticle. Groups without
    /// articles and articles without data are skipped, and if nothing is found the result stays
    /// double.MaxValue. The three overloads below run the same loop for the largest T0, the
    /// smallest Tc and the largest Tc.
    /// </summary>
    public static double GetSmallestT0(DboManager dboManager,
        string[] selectedProductGroups,
        string selectedRefrigerantAshrae)
    {
        double smallestT0 = double.MaxValue;

        foreach (string productGroup in selectedProductGroups)
        {
            var articles = dboManager.GetArticlesByProductGroupObjectID(productGroup);

            if (articles != null)
            {
                foreach (Article article in articles)
                {
                    var data = dboManager.GetVapCapacityDataByArticleAndAshrae(article.EffectiveVapArticle,
                        selectedRefrigerantAshrae);

                    if (data != null)
                    {
                        double dataSmalledT0 = GetSmallestT0(data);

                        if (dataSmalledT0 < smallestT0)
                        {
                            smallestT0 = dataSmalledT0;
                        }
                    }
                }
            }
        }

        return smallestT0;
    }

    public static double GetLargestT0(DboManager dboManager,
        string[] selectedProductGroups,
        string selectedRefrigerantAshrae)
    {
        // Starts at double.MinValue so the first maximum found replaces it. The same value is
        // returned when no data exists.
        double largestT0 = double.MinValue;

        foreach (string productGroup in selectedProductGroups)
        {
            var articles = dboManager.GetArticlesByProductGroupObjectID(productGroup);

            if (articles != null)
            {
                foreach (Article article in articles)
                {
                    var data = dboManager.GetVapCapacityDataByArticleAndAshrae(article.EffectiveVapArticle,
                        selectedRefrigerantAshrae);

                    if (data != null)
                    {
                        double dataMaxT0 = GetLargestT0(data);

                        if (dataMaxT0 > largestT0)
                        {
                            largestT0 = dataMaxT0;
                        }
                    }
                }
            }
        }

        return largestT0;
    }

    public static double GetSmallestTc(DboManager dboManager,
        string[] selectedProductGroups,
        string selectedRefrigerantAshrae)
    {
        double smallestTc = double.MaxValue;

        foreach (string productGroup in selectedProductGroups)
        {
            var articles = dboManager.GetArticlesByProductGroupObjectID(productGroup);

            if (articles != null)
            {
                foreach (Article article in articles)
                {
                    var data = dboManager.GetVapCapacityDataByArticleAndAshrae(article.EffectiveVapArticle,
                        selectedRefrigerantAshrae);

                    if (data != null)
                    {
                        double dataSmalledT0 = GetSmallestTc(data);

                        if (dataSmalledT0 < smallestTc)
                        {
                            smallestTc = dataSmalledT0;
                        }
                    }
                }
            }
        }

        return smallestTc;
    }

    public static double GetLargestTc(DboManager dboManager,
        string[] selectedProductGroups,
        string selectedRefrigerantAshrae)
    {
        double largestTc = double.MinValue;

        foreach (string productGroup in selectedProductGroups)
        {
            var articles = dboManager.GetArticlesByProductGroupObjectID(productGroup);

            if (articles != null)
            {
                foreach (Article article in articles)
                {
                    var data = dboManager.GetVapCapacityDataByArticleAndAshrae(article.EffectiveVapArticle,
                        selectedRefrigerantAshrae);

                    if (data != null)
                    {
                        double dataMaxT0 = GetLargestTc(data);

                        if (dataMaxT0 > largestTc)
                        {
                            largestTc = dataMaxT0;
                        }
                    }
                }
            }
        }

        return largestTc;
    }

    #endregion
}
