using System;
using System.Linq;
using System.Web;
using Caldedex.Vap.Runtime.DataLayer.Vap;
using Caldedex.Vap.Resources;
using System.Drawing;
using Zeta.EnterpriseLibrary.Logging;

namespace Caldedex.Vap.Calculation.Helper
{
    /// <summary>
    /// Contains helper functions for the calculation engine.
    /// </summary>
    public static class CalculationHelper
    {
        /// <summary>
        /// Value that will be used to convert between °C and K
        /// </summary>
        public static double TemperatureOffset
        {
            get
            {
                // 0 °C equals 273.15 K. Add this to convert °C to K, and subtract it to go back.
                return 273.15;
            }
        }

        /// <summary>
        /// Rounds the specified value up.
        /// </summary>
        /// <param name="value">value to round up.</param>
        public static double RoundUp(double value)
        {
            // Each band rounds to a step that keeps about four significant digits. 1234.5 becomes
            // 1240, and 0.012345 becomes 0.0124. Values of 1,000,000 and above, values below 0.01,
            // negatives, and NaN are returned unchanged.
            if (value >= 100000 && value < 1000000)
            {
                return Caldedex.Vap.Calculation.Helper.CalculationHelper.Ceiling(value, 1000);
            }
            else if (value >= 10000 && value < 100000)
            {
                return Caldedex.Vap.Calculation.Helper.CalculationHelper.Ceiling(value, 100);
            }
            else if (value >= 1000 && value < 10000)
            {
                return Caldedex.Vap.Calculation.Helper.CalculationHelper.Ceiling(value, 10);
            }
            else if (value >= 100 && value < 1000)
            {
                return Caldedex.Vap.Calculation.Helper.CalculationHelper.Ceiling(value, 1);
            }
            else if (value >= 10 && value < 100)
            {
                // Fractional steps are binary doubles, so results such as 12.3 may carry small
                // representation errors.
                return Caldedex.Vap.Calculation.Helper.CalculationHelper.Ceiling(value, 0.1);
            }
            else if (value >= 1 && value < 10)
            {
                return Caldedex.Vap.Calculation.Helper.CalculationHelper.Ceiling(value, 0.01);
            }
            else if (value >= 0.1 && value < 1)
            {
                return Caldedex.Vap.Calculation.Helper.CalculationHelper.Ceiling(value, 0.001);
            }
            else if (value >= 0.01 && value < 0.1)
            {
                return Caldedex.Vap.Calculation.Helper.CalculationHelper.Ceiling(value, 0.0001);
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Rounds the specified value down.
        /// </summary>
        /// <param name="value">value to round down.</param>
        public static double RoundDown(double value)
        {
            // Uses the same bands as RoundUp, but toward negative infinity: 1234.5 becomes 1230.
            if (value >= 100000 && value < 1000000)
            {
                return Floor(value, 1000);
            }
            else if (value >= 10000 && value < 100000)
            {
                return Floor(value, 100);
            }
            else if (value >= 1000 && value < 10000)
            {
                return Floor(value, 10);
            }
            else if (value >= 100 && value < 1000)
            {
                return Floor(value, 1);
            }
            else if (value >= 10 && value < 100)
            {
                return Floor(value, 0.1);
            }
            else if (value >= 1 && value < 10)
            {
                return Floor(value, 0.01);
            }
            else if (value >= 0.1 && value < 1)
            {
                return Floor(value, 0.001);
            }
            else if (value >= 0.01 && value < 0.1)
            {
                return Floor(value, 0.0001);
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Returns the smallest multiple that is greater than or equal to the specified value.
        /// </summary>
        /// <param name="value">The value to round up</param>
        /// <param name="multiple">The multiple to multiply the rounded up value with.</param>
        public static double Ceiling(double value, double multiple)
        {
            // multiple must be non-zero. With zero, value/0 gives infinity or NaN instead of a
            // rounded number.
            double tmp = Math.Ceiling(value / multiple) * multiple;

            return tmp;
        }

        /// <summary>
        /// Returns the largest multiple that is less than or equal to the specified value.
        /// </summary>
        /// <param name="value">The value to round down</param>
        /// <param name="multiple">The multiple to multiply the rounded up down with.</param>
        public static double Floor(double value, double multiple)
        {
            double tmp = Math.Floor(value / multiple) * multiple;

            return tmp;
        }

        public static string ConvertToIntOrRound(double val)
        {
            string s;

            try
            {
                // Convert.ToInt32 rounds to the nearest even integer, so the remainder is 0 only
                // for whole numbers. 4.0 gives "4" and 2.5 gives "2.5". Values that round to 0
                // produce a NaN remainder and take the rounded branch.
                if (Math.IEEERemainder(val, Convert.ToInt32(val)) != 0d)
                {
                    s = Math.Round(val, 2).ToString();
                }
                else
                {
                    s = Convert.ToInt32(val).ToString();
                }
            }
            catch (OverflowException oe)
            {
                LogCentral.Current.LogError(string.Format("Overflow exception while converting double '{0}' to int.", val), oe);
                throw;
            }

            return s;
        }

        /// <summary>
        /// Rounds the given integer value to the next step of the given size.
        /// </summary>
        /// <param name="v"></param>
        /// <param name="n"></param>
        /// <returns></returns>
        public static double RoundInt(double v, int n)
        {
            // The integer casts truncate toward zero before the step is applied. Example: v = 17,
            // n = 5 gives iv = 3 and rest = 2. Math.Round(2.5) away from zero is 3, so the result
            // is 15. n = 0 throws DivideByZeroException.
            int iv = (int)v / n;
            int rest = (int)v % n;
            v = (double)(iv * n);

            // For negative v, rest is never positive, so the value is only truncated toward zero:
            // -7 with step 5 gives -5.
            if (rest >= (int)Math.Round((double)n / 2.0, MidpointRounding.AwayFromZero)) v += n;
            
            return v;
        }

        /// <summary>
        /// Gets the smallest T0 of all four points of the data.
        /// </summary>
        /// <param name="data">The data object.</param>
        public static double GetSmallestT0(VapCapacityData data)
        {
            // Only this overload tolerates null, returning MinValue. The other data overloads
            // dereference data directly.
            if (data == null)
            {
                return double.MinValue;
            }

            // Takes the minimum over all three limit polygons. Each array must be non-null, and an
            // empty array contributes MaxValue.
            return Math.Min(Math.Min(GetSmallestT0(data.ValidApplicationLimits), GetSmallestT0(data.ValidApplicationLimits1)), GetSmallestT0(data.ValidApplicationLimits2));
        }

        /// <summary>
        /// Gets the smallest T0 of all four points of the polygon.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <returns></returns>
        public static double GetSmallestT0(PointAL[] polygon)
        {
            // The result stays double.MaxValue for an empty array, and the largest-value helpers
            // return MinValue in the same case. Callers must not treat these as real temperatures.
            double smallestT = double.MaxValue;
            foreach (PointAL p in polygon)
            {
                if (p.T0 < smallestT)
                {
                    smallestT = p.T0;
                }
            }
            return smallestT;
        }

        /// <summary>
        /// Gets the largest T0 of all four points of the polygon.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <returns></returns>
        public static double GetLargestT0(PointAL[] polygon)
        {
            double largestT = double.MinValue;
            foreach (PointAL p in polygon)
            {
                if (p.T0 > largestT)
                {
                    largestT = p.T0;
                }
            }
            return largestT;
        }

        /// <summary>
        /// Gets the largest T0 of all points of the data.
        /// </summary>
        /// <param name="data">The data object.</param>
        public static double GetLargestT0(VapCapacityData data)
        {
            return Math.Max(Math.Max(GetLargestT0(data.ValidApplicationLimits), GetLargestT0(data.ValidApplicationLimits1)), GetLargestT0(data.ValidApplicationLimits2));
        }

        /// <summary>
        /// Gets the smallest tc of all four points of the data.
        /// </summary>
        /// <param name="data">The data object.</param>
        public static double GetSmallestTc(VapCapacityData data)
        {
            return Math.Min(Math.Min(GetSmallestTc(data.ValidApplicationLimits), GetSmallestTc(data.ValidApplicationLimits1)), GetSmallestTc(data.ValidApplicationLimits2));
        }

        /// <summary>
        /// Gets the smallest tc of all four points of the polygon.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <returns></returns>
        public static double GetSmallestTc(PointAL[] polygon)
        {
            double smallestT = double.MaxValue;
            foreach (PointAL p in polygon)
            {
                if (p.TC < smallestT)
                {
                    smallestT = p.TC;
                }
            }
            return smallestT;
        }

        /// <summary>
        /// Gets the largest tc of all points of the data.
        /// </summary>
        /// <param name="data">The data object.</param>
        public static double GetLargestTc(VapCapacityData data)
        {
            return Math.Max(Math.Max(GetLargestTc(data.ValidApplicationLimits), GetLargestTc(data.ValidApplicationLimits1)), GetLargestTc(data.ValidApplicationLimits2));
        }

        /// <summary>
        /// Gets the largest tc of all four points of the polygon.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <returns></returns>
        public static double GetLargestTc(PointAL[] polygon)
        {
            double largestT = double.MinValue;
            foreach (PointAL p in polygon)
            {
                if (p.TC > largestT)
                {
                    largestT = p.TC;
                }
            }
            return largestT;
        }

        /// <summary>
        /// Determines whether the specified point is in side the polygon.
        /// </summary>
        /// <param name="t0">The t0.</param>
        /// <param name="tc">The tc.</param>
        /// <param name="polygon">The polygon.</param>
        public static bool IsPointInsidePolygon(double t0, double tc, PointAL[] polygon)
        {
            PointAL p = new PointAL() { T0 = t0, TC = tc };
            return IsPointInsidePolygon(p, polygon);
        }

        /// <summary>
        /// Returns a <see cref="System.Boolean"/>, indicating whether the specified point is inside the polygon.
        /// </summary>
        /// <param name="pos">The position.</param>
        /// <param name="polygon">The polygon is defined by a point array.</param>
        /// <returns><c>true</c> if the polygon contains the point; <c>false</c> otherwise.</returns>
        public static bool IsPointInsidePolygon(PointAL pos, PointAL[] polygon)
        {
            // An empty polygon contains nothing. This check also avoids a bitmap built from the
            // MaxValue/MinValue results the extremum helpers return for empty arrays.
            if (polygon.Length <= 0)
            {
                return false;
            }

            double smallestT = GetSmallestT0(polygon);
            double largestT = GetLargestT0(polygon);
            double smallestTc = GetSmallestTc(polygon);
            double largestTc = GetLargestTc(polygon);
            // The offset is only non-zero when the polygon reaches below zero. Example: smallest
            // T0 of -30 gives offsetT = 30.
            double offsetT = smallestT < 0 ? -smallestT : 0;
            double offsetTc = smallestTc < 0 ? -smallestTc : 0;

            //The width and height of the bitmap the polygon is converted to. 
            //The +1 is very important because of the math under this!
            double width = largestT - smallestT + 1;
            double height = largestTc - smallestTc + 1;

            //Because of the offsetstuff we have to enlarge the region a bit
            if (width < largestT + offsetT)
            {
                width = largestT + offsetT + 1;
            }
            if (height < largestTc + offsetTc)
            {
                height = largestTc + offsetTc + 1;
            }

            //We would run into full numbers when we just scale the dimensions. Because of this we have to scale
            //it by 10.
            width = width * 10;
            height = height * 10;

            //Scale some variables
            PointF[] pointArray = new PointF[polygon.Length];
            for (int i = 0; i < polygon.Length; i++)
            {
                // Polygon points are shifted by the offset so that negative temperatures land on
                // non-negative pixel coordinates, then scaled by 10. One pixel is 0.1 of a
                // temperature unit, so T0 = -25.3 with offset 30 becomes x = 47.
                pointArray[i].X = (float)((polygon[i].T0 + offsetT) * 10);
                pointArray[i].Y = (float)((polygon[i].TC + offsetTc) * 10);
            }

            //Create a canvas for the polygon
            using (Bitmap bitmap = new Bitmap((int)width, (int)height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    //Draw a white background and draw the polygon in black onto it.
                    g.FillRectangle(Brushes.White, 0,0, (float)width, (float)height);
                    // A tension of 0 draws straight edges between the points. The Winding fill
                    // mode fills self-intersecting outlines fully rather than leaving holes.
                    g.FillClosedCurve(Brushes.Black, pointArray, System.Drawing.Drawing2D.FillMode.Winding, 0.0f);

                    //Scale the position the same way as the polygon.
                    int x = (int)((pos.T0 + offsetT) * 10);
                    int y = (int)((pos.TC + offsetTc) * 10);

                    //Now check if the point is inside of the polygon
                    bool insideRegion = false;
                    // A point outside the bitmap is never inside; without this check, GetPixel
                    // would throw.
                    if (x >= 0 && x < bitmap.Width && y >= 0 && y < bitmap.Height)
                    {
                        // Checks the 3x3 pixel block around the point. A point on or within one
                        // pixel of an edge counts as inside, which absorbs anti-aliasing and
                        // truncation at the border.
                        for (int y2 = y - 1; y2 <= y + 1; y2++)
                        {
                            bool foundPixel = false;
                            for (int x2 = x - 1; x2 <= x + 1; x2++)
                            {
                                if (x2 >= 0 && x2 < bitmap.Width && y2 >= 0 && y2 < bitmap.Height)
                                {
                                    Color c = bitmap.GetPixel(x2, y2);
                                    insideRegion = (c.R == Color.Black.R && c.G == Color.Black.G && c.B == Color.Black.B);
                                    if (insideRegion)
                                    {
                                        foundPixel = true;
                                        break;
                                    }
                                }
                            }
                            // The inner break only leaves the x loop, so this flag is needed to
                            // stop scanning the remaining rows once a black pixel is found.
                            if (foundPixel)
                            {
                                break;
                            }
                        }
                    }
                    return insideRegion;
                }
            }
        }

        /// <summary>
        /// Generic function to calculate performance values. It doesn't respect min/max-values!
        /// </summary>
        /// <param name="t0">The T0 value.</param>
        /// <param name="tc">The Tc value.</param>
        /// <param name="coefficients">The coefficents.</param>
        /// <returns>The calculated value.</returns>
        public static double GenericCalcPowerAtPos(double t0, double tc, double[] coefficients)
        {
            PointAL pos = new PointAL() { T0 = t0, TC = tc };

            return GenericCalcPowerAtPos(pos, coefficients);
        }

        /// <summary>
        /// Generic function to calculate performance values. It doesn't respect min/max-values!
        /// </summary>
        /// <param name="pos">The position.</param>
        /// <param name="coefficients">The coefficents.</param>
        /// <returns>The calculated value.</returns>
        public static double GenericCalcPowerAtPos(PointAL pos, double[] coefficients)
        {
            // This is a full cubic in T0 and TC with ten terms in fixed order: constant, linear
            // terms, quadratic terms, then cubic terms. coefficients needs at least 10 entries,
            // otherwise IndexOutOfRangeException is thrown. The result is not clamped to any
            // limits.
            double result = coefficients[0]
                + coefficients[1] * pos.T0
                + coefficients[2] * pos.TC
                + coefficients[3] * pos.T0 * pos.T0
                + coefficients[4] * pos.T0 * pos.TC
                + coefficients[5] * pos.TC * pos.TC
                + coefficients[6] * pos.T0 * pos.T0 * pos.T0
                + coefficients[7] * pos.T0 * pos.T0 * pos.TC
                + coefficients[8] * pos.T0 * pos.TC * pos.TC
                + coefficients[9] * pos.TC * pos.TC * pos.TC;

            return result;
        }

        /// <summary>
        /// Gets the smallest axis value.
        /// </summary>
        /// <param name="axisValues">The axis values.</param>
        /// <returns>The smallest axis value</returns>
        public static decimal GetSmallestAxisValue(decimal[] axisValues)
        {
            // For an empty array, the result stays decimal.MaxValue.
            decimal smallestAxisValue = decimal.MaxValue;
            foreach (decimal axisValue in axisValues)
            {
                if (axisValue < smallestAxisValue)
                {
                    smallestAxisValue = axisValue;
                }
            }

            return smallestAxisValue;
        }

        /// <summary>
        /// Gets the largest axis value.
        /// </summary>
        /// <param name="axisValues">The axis values.</param>
        /// <returns>The largest axis value.</returns>
        public static decimal GetLargestAxisValue(decimal[] axisValues)
        {
            // For an empty array, the result stays decimal.MinValue.
            decimal largestAxisValue = decimal.MinValue;
            foreach (decimal axisValue in axisValues)
            {
                if (axisValue > largestAxisValue)
                {
                    largestAxisValue = axisValue;
                }
            }

            return largestAxisValue;
        }
    }
}
