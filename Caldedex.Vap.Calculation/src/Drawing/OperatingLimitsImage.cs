/*
 * Draws an operating-limits chart as a bitmap, with a T0 scale across and a Tc scale down, and
 * optionally writes it to a stream as PNG. Render builds 10-unit axis ticks that cover the
 * smallest and largest T0 and Tc of all capacity data sets, then fixes integer pixel scales from
 * them. It paints the grid, labels and frame, then each set's three limit polygons, then the
 * position markers, all through one shared mapping from data units to pixels. The overloads and
 * RenderAsync only build the argument object or move the same work onto the thread pool.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Caldedex.Vap.Calculation.Units;
using Caldedex.Vap.Resources;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;
using Zeta.EnterpriseLibrary.Tools;

namespace Caldedex.Vap.Calculation.Drawing
{
    public static class OperatingLimitsImage
    {
        /// <summary>
        /// Each Description text becomes an axis title in Render, after {UnitT} and {UnitP} are
        /// replaced with the description of the chosen temperature or pressure unit.
        /// </summary>
        public enum AxisType
        {
            [Description("to [{UnitT}]")]
            t0,

            [Description("tc [{UnitT}]")]
            tc,

            [Description("pv2 [{UnitP}]")]
            pV2,

            [Description("po [{UnitP}]")]
            p0
        }

        /// <summary>
        /// Selects which shape the marker loop in Render fills or strokes, and which glyph Symbol
        /// returns.
        /// </summary>
        public enum PositionMarkerType
        {
            Cross,

            Point,

            Diamond,

            TriangleUp,

            TriangleDown
        }

        /// <summary>
        /// A point drawn over the chart; XAxisPos and YAxisPos use the same units as the T0 and TC
        /// values of the limit points, so they pass through the same pixel mapping.
        /// </summary>
        public class PositionMarker
        {
            public double YAxisPos { get; set; }

            public double XAxisPos { get; set; }

            public PositionMarkerType Type { get; set; }

            public Color Color { get; set; }

            public string Title { get; set; }

            /// <summary>
            /// Gives a one-character glyph with the same shape Render draws for Type; a Type
            /// outside the enum throws ArgumentOutOfRangeException.
            /// </summary>
            public string Symbol
            {
                get
                {
                    switch (Type)
                    {
                        case PositionMarkerType.Cross:
                            return "✖";

                        case PositionMarkerType.Point:
                            return "●";

                        case PositionMarkerType.Diamond:
                            return "♦";

                        case PositionMarkerType.TriangleUp:
                            return "▲";

                        case PositionMarkerType.TriangleDown:
                            return "▼";

                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        /// <summary>
        /// Runs the synchronous Render on a thread-pool thread and hands back the same bitmap, so
        /// exceptions from Render surface at the await.
        /// </summary>
        public static async Task<Bitmap> RenderAsync(OperatingLimitsImageRenderArgs args)
        {
            var renderTask = Task.Run(() => Render(args));
            var bitmap = await renderTask;
            return bitmap;
        }

        /// <summary>
        /// Wraps a single capacity data set in a one-element list; FillBackground keeps its default
        /// of true, so the limit areas are filled.
        /// </summary>
        public static Bitmap Render(Stream output, VapCapacityData data, string refrigerant, AxisType yAxisType,
            AxisType xAxisType, List<PositionMarker> markers, Unit temperatureUnit, Unit pressureUnit)
        {
            return Render(new OperatingLimitsImageRenderArgs
            {
                Output = output,
                VapCapacityData = new List<VapCapacityData>
                {
                    data
                },
                Refrigerant = refrigerant,
                YAxisType = yAxisType,
                XAxisType = xAxisType,
                Markers = markers,
                TemperatureUnit = temperatureUnit,
                PressureUnit = pressureUnit
            });
        }

        /// <summary>
        /// VapCapacityData must hold at least one item, because LINQ Min and Max throw
        /// InvalidOperationException on an empty sequence. The caller owns the returned bitmap and
        /// must dispose it.
        /// </summary>
        public static Bitmap Render(OperatingLimitsImageRenderArgs args)
        {
            var minX = args.VapCapacityData.Min(d => CalculationManager.GetSmallestT0(d));
            // A minimum equal to double.MaxValue or double.MinValue is replaced by 0, so the first
            // tick comes from RoundInt(0, 10) instead of an extreme value.
            var xAxis = new List<double>
            {
                CalculationManager.RoundInt(minX < double.MaxValue && minX > double.MinValue ? minX : 0, 10) - 10
            };
            var mx = args.VapCapacityData.Max(d => CalculationManager.GetLargestT0(d));
            // Steps are added until the last tick exceeds the largest T0, so the grid always
            // closes above the data. xAxis[1] below relies on at least one tick being added.
            while (xAxis[xAxis.Count - 1] <= mx)
            {
                xAxis.Add(xAxis[xAxis.Count - 1] + 10);
            }

            if (xAxis.Count == 1)
            {
                xAxis.Add(xAxis[0] + 10);
            }

            // The Tc axis is built the same way as the T0 axis, from the smallest and largest Tc
            // of all data sets.
            var minY = args.VapCapacityData.Min(d => CalculationManager.GetSmallestTc(d));
            var yAxis = new List<double>
            {
                CalculationManager.RoundInt(minY < double.MaxValue && minY > double.MinValue ? minY : 0, 10) - 10
            };
            mx = args.VapCapacityData.Max(d => CalculationManager.GetLargestTc(d));
            while (yAxis[yAxis.Count - 1] <= mx)
            {
                yAxis.Add(yAxis[yAxis.Count - 1] + 10);
            }

            if (yAxis.Count == 1)
            {
                yAxis.Add(yAxis[0] + 10);
            }

            // After reversing, yAxis[0] is the highest tick, drawn at the top, and yAxis[Count -
            // 1] is the lowest, which every vertical pixel mapping below uses as its origin.
            yAxis.Reverse();

            // Both values come out as 10, since the ticks are 10 apart; the reversal does not
            // change them because of Math.Abs.
            int xDistance = Math.Abs((int)(xAxis[1] - xAxis[0]));
            int yDistance = Math.Abs((int)(yAxis[1] - yAxis[0]));

            // It stays 0, so each "bmp.Height - legendHeight" below equals the bitmap height.
            var legendHeight = 0;
            // Integer division fits the T0 span into about 460 pixels, and Tc gets half that
            // scale. Example: ticks -40 to 20 span 60, so 460 / 60 = 7 pixels per degree,
            // pixelPerTc = 3, and width = 60 * 7 + 120 = 540. A span above 460 makes pixelPerT0 0.
            var pixelPerT0 = 460 / ((xAxis.Count - 1) * xDistance);
            var pixelPerTc = (int)(pixelPerT0 * 0.5);

            var width = (xAxis.Count - 1) * xDistance * pixelPerT0 + 120;
            var height = (yAxis.Count - 1) * yDistance * pixelPerTc + 60;

            height += legendHeight;

            // Tall charts are scaled down once, by the ratio 580 / height. Example: width 540,
            // height 660 (Tc span 200) gives 540 * 580 / 660 = 474, then (474 - 120) / 60 = 5, so
            // pixelPerTc = 2, width = 420 and height = 460.
            if (height > 580)
            {
                pixelPerT0 = ((width * 580 / height) - 120) / ((xAxis.Count - 1) * xDistance);
                pixelPerTc = (int)(pixelPerT0 * 0.5);
                width = (xAxis.Count - 1) * xDistance * pixelPerT0 + 120;
                height = (yAxis.Count - 1) * yDistance * pixelPerTc + 60;
                height += legendHeight;
            }

            // The width and height hold the plot plus fixed margins: 60 pixels on the left and
            // right, and 30 at the top and bottom.
            var bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (var gr = Graphics.FromImage(bmp))
            {
                using (var f = new Font(FontFamily.GenericSansSerif, 8))
                {
                    gr.SmoothingMode = SmoothingMode.HighQuality;
                    gr.InterpolationMode = InterpolationMode.HighQualityBicubic;

                    var sfR = new StringFormat(StringFormat.GenericDefault)
                    {
                        Alignment = StringAlignment.Far,
                        LineAlignment = StringAlignment.Center
                    };
                    var sfC = new StringFormat(sfR)
                    {
                        Alignment = StringAlignment.Center
                    };
                    var sfCxCy = new StringFormat(StringFormat.GenericDefault)
                    {
                        Alignment = StringAlignment.Center,
                        LineAlignment = StringAlignment.Center
                    };

                    gr.FillRectangle(Brushes.White, 0, 0, bmp.Width, bmp.Height);
                    // The three outline pens share one colour. They are 1 pixel wide when areas
                    // are filled and 2 pixels when only outlines are drawn.
                    var pen = new Pen(Color.FromArgb(0, 147, 221), args.FillBackground ? 1 : 2);
                    var pen1 = new Pen(Color.FromArgb(0, 147, 221), args.FillBackground ? 1 : 2);
                    var pen2 = new Pen(Color.FromArgb(0, 147, 221), args.FillBackground ? 1 : 2);
                    // One brush per limit layer: brush fills ValidApplicationLimits, brush1 fills
                    // ValidApplicationLimits1, and brush2 fills ValidApplicationLimits2 with the
                    // tiled embedded background image.
                    var brush = new SolidBrush(Color.FromArgb(104, 190, 234));
                    var brush1 = new SolidBrush(Color.FromArgb(222, 240, 252));
                    var brush2 = new TextureBrush(getLimits3BackgroundImage());
                    var render = true;
                    var minT0 = args.VapCapacityData
                        .Min(vcd => CalculationManager.GetSmallestT0(vcd));
                    var maxT0 = args.VapCapacityData
                        .Max(vcd => CalculationManager.GetLargestT0(vcd));
                    var minTc = args.VapCapacityData
                        .Min(vcd => CalculationManager.GetSmallestTc(vcd));
                    var maxTc = args.VapCapacityData
                        .Max(vcd => CalculationManager.GetLargestTc(vcd));
                    // Titles, grid, tick labels and frame are drawn only if none of the four
                    // extremes equals double.MaxValue or double.MinValue. The limit polygons and
                    // markers below are drawn either way.
                    var renderCheck = minT0 < double.MaxValue && minT0 > double.MinValue;
                    render &= renderCheck;
                    renderCheck = maxT0 < double.MaxValue && maxT0 > double.MinValue;
                    render &= renderCheck;
                    renderCheck = minTc < double.MaxValue && minTc > double.MinValue;
                    render &= renderCheck;
                    renderCheck = maxTc < double.MaxValue && maxTc > double.MinValue;
                    render &= renderCheck;
                    if (render)
                    {
                        // The axis type picks the title text and the unit enums fill its
                        // placeholders. For example, t0 with a temperature unit becomes "to ["
                        // plus that unit's description plus "]".
                        var xAxisTitle = StringHelper.GetEnumDescription(args.XAxisType);
                        xAxisTitle = xAxisTitle.Replace("{UnitT}", StringHelper.GetEnumDescription(args.TemperatureUnit));
                        xAxisTitle = xAxisTitle.Replace("{UnitP}", StringHelper.GetEnumDescription(args.PressureUnit));
                        var yAxisTitle = StringHelper.GetEnumDescription(args.YAxisType);
                        yAxisTitle = yAxisTitle.Replace("{UnitT}", StringHelper.GetEnumDescription(args.TemperatureUnit));
                        yAxisTitle = yAxisTitle.Replace("{UnitP}", StringHelper.GetEnumDescription(args.PressureUnit));
                        gr.DrawString(yAxisTitle, f, Brushes.Black, 54, 15, sfCxCy);
                        gr.DrawString(xAxisTitle, f, Brushes.Black, bmp.Width - 30, bmp.Height - legendHeight - 30,
                            sfCxCy);

                        // Major grid lines start at the left frame edge (x = 60) and are one tick
                        // interval, pixelPerT0 * xDistance pixels, apart.
                        var x = 60;
                        for (var i = 0; i < xAxis.Count; i++)
                        {
                            var d = xAxis[i];
                            gr.DrawLine(Pens.Silver, x, 30, x, bmp.Height - legendHeight - 30);
                            // A dashed-free minor line halfway between ticks; none follows the
                            // last tick, because that one is the right frame edge.
                            if (i < xAxis.Count - 1)
                            {
                                gr.DrawLine(Pens.Silver, x + (pixelPerT0 * xDistance / 2), 30,
                                    x + (pixelPerT0 * xDistance / 2), bmp.Height - legendHeight - 30);
                            }

                            var num = d;
                            // The tick values are in T0 units; only the t0 and p0 axis types
                            // convert them to the chosen display unit, and any other type prints
                            // the raw value.
                            switch (args.XAxisType)
                            {
                                case AxisType.t0:
                                    num = UnitConverter.ConvertTemperatureForDisplay(d, args.TemperatureUnit);
                                    break;

                                case AxisType.p0:
                                    num = UnitConverter.ConvertPressureForDisplay(d, args.PressureUnit);
                                    break;
                            }

                            gr.DrawString(num.ToString("N0"), f, Brushes.Black, x, bmp.Height - legendHeight - 15,
                                sfC);
                            x += pixelPerT0 * xDistance;
                        }

                        // Horizontal lines run from the top frame edge (y = 30) downwards,
                        // starting with the highest Tc tick because yAxis was reversed.
                        var y = 30;
                        foreach (var d in yAxis)
                        {
                            gr.DrawLine(Pens.Silver, 60, y, bmp.Width - 60, y);
                            var num = d;
                            switch (args.YAxisType)
                            {
                                case AxisType.tc:
                                    num = UnitConverter.ConvertTemperatureForDisplay(d, args.TemperatureUnit);
                                    break;

                                case AxisType.pV2:
                                    num = UnitConverter.ConvertPressureForDisplay(d, args.PressureUnit);
                                    break;
                            }

                            gr.DrawString(num.ToString("N0"), f, Brushes.Black, 54, y, sfR);
                            y += pixelPerTc * yDistance;
                        }

                        // The frame covers exactly the plot area between the margins, so it lies
                        // on the outermost grid lines.
                        gr.DrawRectangle(Pens.Black, 60, 30, bmp.Width - 120, bmp.Height - legendHeight - 60);
                    }
                    
                    // Layers are painted ValidApplicationLimits2 first, then 1, then 0, so the
                    // later layer's fill covers the earlier ones where they overlap.
                    foreach (var vcArg in args.VapCapacityData)
                    {
                        var pointAls0 = vcArg.ValidApplicationLimits;
                        var pointAls1 = vcArg.ValidApplicationLimits1;
                        var pointAls2 = vcArg.ValidApplicationLimits2;
                        
                        var points0 = new PointF[pointAls0.Length];
                        var points1 = new PointF[pointAls1.Length];
                        var points2 = new PointF[pointAls2.Length];
                        if (pointAls2.Length > 0)
                        {
                            var m = 0;
                            foreach (var pointAL in pointAls2)
                            {
                                // Data to pixels: px = 60 + (T0 - xAxis[0]) * pixelPerT0, py =
                                // height - (30 + (TC - lowest Tc tick) * pixelPerTc). Example: T0
                                // = -10, xAxis[0] = -40 and scale 7 give px = 270; TC = 40, lowest
                                // tick 10, scale 3 and height 240 give py = 120.
                                points2[m] = new PointF((float)(60 + ((pointAL.T0 - xAxis[0]) * pixelPerT0)),
                                    (float)(bmp.Height - legendHeight - (30 + ((pointAL.TC - yAxis[yAxis.Count - 1]) * pixelPerTc))));
                                ++m;
                            }

                            if (args.FillBackground)
                            {
                                // A tension of 0 makes the closed curve a straight-edged polygon
                                // through the points in their given order.
                                gr.FillClosedCurve(brush2, points2, FillMode.Winding, 0);
                            }

                            gr.DrawClosedCurve(pen2, points2, 0, FillMode.Alternate);
                        }
                        
                        if (pointAls1.Length > 0)
                        {
                            var m = 0;
                            foreach (var pointAL in pointAls1)
                            {
                                points1[m] = new PointF((float)(60 + ((pointAL.T0 - xAxis[0]) * pixelPerT0)),
                                    (float)(bmp.Height - legendHeight - (30 + ((pointAL.TC - yAxis[yAxis.Count - 1]) * pixelPerTc))));
                                ++m;
                            }

                            if (args.FillBackground)
                            {
                                gr.FillClosedCurve(brush1, points1, FillMode.Winding, 0);
                            }

                            gr.DrawClosedCurve(pen1, points1, 0, FillMode.Alternate);
                        }
                        
                        if (pointAls0.Length > 0)
                        {
                            var m = 0;
                            foreach (var pointAL in pointAls0)
                            {
                                points0[m] = new PointF((float)(60 + ((pointAL.T0 - xAxis[0]) * pixelPerT0)),
                                    (float)(bmp.Height - legendHeight - (30 + ((pointAL.TC - yAxis[yAxis.Count - 1]) * pixelPerTc))));
                                ++m;
                            }

                            if (args.FillBackground)
                            {
                                gr.FillClosedCurve(brush, points0, FillMode.Winding, 0);
                            }

                            gr.DrawClosedCurve(pen, points0, 0, FillMode.Alternate);
                        }
                        
                        // A later layer's fill can paint over an earlier layer's outline, so all
                        // non-empty outlines are stroked again on top of every fill, with layer 2
                        // last.
                        if (points0.Length > 0)
                        {
                            gr.DrawClosedCurve(pen, points0, 0, FillMode.Alternate);
                        }

                        if (points1.Length > 0)
                        {
                            gr.DrawClosedCurve(pen1, points1, 0, FillMode.Alternate);
                        }

                        if (points2.Length > 0)
                        {
                            gr.DrawClosedCurve(pen2, points2, 0, FillMode.Alternate);
                        }
                    }

                    // Markers go on last so they sit above the limit areas. Their centre uses the
                    // same mapping as the polygons, with x = 60 + ... and y = height - (30 + ...);
                    // the 56/64 and ±4/±5 terms are pixel offsets around that centre.
                    if (args.Markers != null && args.Markers.Any())
                    {
                        foreach (var marker in args.Markers)
                        {
                            switch (marker.Type)
                            {
                                // Two 2-pixel diagonals from (cx - 4, cy - 4) to (cx + 4, cy + 4)
                                // and from (cx + 4, cy - 4) to (cx - 4, cy + 4) form the cross.
                                case PositionMarkerType.Cross:
                                    var markerPen = new Pen(marker.Color, 2);
                                    gr.DrawLine(markerPen,
                                        new PointF((float)(56 + ((marker.XAxisPos - xAxis[0]) * pixelPerT0)),
                                            (float)(bmp.Height -
                                                    legendHeight -
                                                    (30 + 4 + ((marker.YAxisPos - yAxis[yAxis.Count - 1]) * pixelPerTc)))),
                                        new PointF((float)(64 + ((marker.XAxisPos - xAxis[0]) * pixelPerT0)),
                                            (float)(bmp.Height -
                                                    legendHeight -
                                                    (30 - 4 + ((marker.YAxisPos - yAxis[yAxis.Count - 1]) * pixelPerTc))))
                                    );
                                    gr.DrawLine(markerPen,
                                        new PointF((float)(64 + ((marker.XAxisPos - xAxis[0]) * pixelPerT0)),
                                            (float)(bmp.Height -
                                                    legendHeight -
                                                    (30 + 4 + ((marker.YAxisPos - yAxis[yAxis.Count - 1]) * pixelPerTc)))),
                                        new PointF((float)(56 + ((marker.XAxisPos - xAxis[0]) * pixelPerT0)),
                                            (float)(bmp.Height -
                                                    legendHeight -
                                                    (30 - 4 + ((marker.YAxisPos - yAxis[yAxis.Count - 1]) * pixelPerTc)))));
                                    break;
                                case PositionMarkerType.Point:
                                    // The top-left corner of the 8 by 8 ellipse is (cx - 4, cy -
                                    // 4), so the dot is centred on the position.
                                    gr.FillEllipse(new SolidBrush(marker.Color),
                                        (float)(56 + ((marker.XAxisPos - xAxis[0]) * pixelPerT0)),
                                        (float)(bmp.Height -
                                                legendHeight -
                                                (30 + 4 + ((marker.YAxisPos - yAxis[yAxis.Count - 1]) * pixelPerTc))),
                                        8,
                                        8);
                                    break;
                                case PositionMarkerType.Diamond:
                                    // Vertices go clockwise: top (cx, cy - 5), right (cx + 4, cy),
                                    // bottom (cx, cy + 5), left (cx - 4, cy). They are truncated
                                    // to whole pixels by the int casts.
                                    gr.FillPolygon(new SolidBrush(marker.Color), new[]
                                    {
                                        new Point((int)(60 + ((marker.XAxisPos - xAxis[0]) * pixelPerT0)),
                                            (int)(bmp.Height -
                                                  legendHeight -
                                                  (30 + 5 + ((marker.YAxisPos - yAxis[yAxis.Count - 1]) * pixelPerTc)))),
                                        new Point((int)(64 + ((marker.XAxisPos - xAxis[0]) * pixelPerT0)),
                                            (int)(bmp.Height -
                                                  legendHeight -
                                                  (30 + ((marker.YAxisPos - yAxis[yAxis.Count - 1]) * pixelPerTc)))),
                                        new Point((int)(60 + ((marker.XAxisPos - xAxis[0]) * pixelPerT0)),
                                            (int)(bmp.Height -
                                                  legendHeight -
                                                  (30 - 5 + ((marker.YAxisPos - yAxis[yAxis.Count - 1]) * pixelPerTc)))),
                                        new Point((int)(56 + ((marker.XAxisPos - xAxis[0]) * pixelPerT0)),
                                            (int)(bmp.Height -
                                                  legendHeight -
                                                  (30 + ((marker.YAxisPos - yAxis[yAxis.Count - 1]) * pixelPerTc))))
                                    });
                                    break;
                                case PositionMarkerType.TriangleUp:
                                    // The apex is at (cx, cy - 4) and the base corners at (cx ± 4,
                                    // cy + 4).
                                    gr.FillPolygon(new SolidBrush(marker.Color), new[]
                                    {
                                        new Point((int)(60 + ((marker.XAxisPos - xAxis[0]) * pixelPerT0)),
                                            (int)(bmp.Height -
                                                  legendHeight -
                                                  (30 + 4 + ((marker.YAxisPos - yAxis[yAxis.Count - 1]) * pixelPerTc)))),
                                        new Point((int)(64 + ((marker.XAxisPos - xAxis[0]) * pixelPerT0)),
                                            (int)(bmp.Height -
                                                  legendHeight -
                                                  (30 - 4 + ((marker.YAxisPos - yAxis[yAxis.Count - 1]) * pixelPerTc)))),
                                        new Point((int)(56 + ((marker.XAxisPos - xAxis[0]) * pixelPerT0)),
                                            (int)(bmp.Height -
                                                  legendHeight -
                                                  (30 - 4 + ((marker.YAxisPos - yAxis[yAxis.Count - 1]) * pixelPerTc))))
                                    });
                                    break;
                                case PositionMarkerType.TriangleDown:
                                    // This mirrors TriangleUp: the apex is at (cx, cy + 4) and the
                                    // base corners at (cx ± 4, cy - 4).
                                    gr.FillPolygon(new SolidBrush(marker.Color), new[]
                                    {
                                        new Point((int)(60 + ((marker.XAxisPos - xAxis[0]) * pixelPerT0)),
                                            (int)(bmp.Height -
                                                  legendHeight -
                                                  (30 - 4 + ((marker.YAxisPos - yAxis[yAxis.Count - 1]) * pixelPerTc)))),
                                        new Point((int)(64 + ((marker.XAxisPos - xAxis[0]) * pixelPerT0)),
                                            (int)(bmp.Height -
                                                  legendHeight -
                                                  (30 + 4 + ((marker.YAxisPos - yAxis[yAxis.Count - 1]) * pixelPerTc)))),
                                        new Point((int)(56 + ((marker.XAxisPos - xAxis[0]) * pixelPerT0)),
                                            (int)(bmp.Height -
                                                  legendHeight -
                                                  (30 + 4 + ((marker.YAxisPos - yAxis[yAxis.Count - 1]) * pixelPerTc))))
                                    });
                                    break;

                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                        }
                    }
                    
                    // The PNG is first encoded into a MemoryStream and then copied into Output as
                    // a whole. Output is left open and is not rewound, so the caller handles its
                    // position and disposal.
                    if (args.Output != null)
                    {
                        var memoryStream = new MemoryStream();
                        bmp.Save(memoryStream, ImageFormat.Png);
                        memoryStream.WriteTo(args.Output);
                        memoryStream.Flush();
                        memoryStream.Close();
                    }
                }
            }

            return bmp;
        }

        /// <summary>
        /// Loads the embedded GIF that TextureBrush tiles across ValidApplicationLimits2 when
        /// FillBackground is set.
        /// </summary>
        private static Image getLimits3BackgroundImage()
        {
            return Image.FromStream(Manager.GetResourceStream("Images.VapCellLimit3Background.gif")) as Bitmap;
        }

        /// <summary>
        /// Carries every input of Render. VapCapacityData must not be empty, and Markers may be
        /// null.
        /// </summary>
        public class OperatingLimitsImageRenderArgs
        {
            public Stream Output { get; set; }

            /// <summary>
            /// All sets are drawn on one chart; the axis ranges span the extremes of every set
            /// together.
            /// </summary>
            public List<VapCapacityData> VapCapacityData { get; set; }

            public string Refrigerant { get; set; }

            public AxisType YAxisType { get; set; }

            public AxisType XAxisType { get; set; }

            /// <summary>
            /// When true, the limit areas are filled under 1-pixel outlines; when false, only
            /// 2-pixel outlines are drawn.
            /// </summary>
            public bool FillBackground { get; set; } = true;

            public List<PositionMarker> Markers { get; set; }

            public Unit TemperatureUnit { get; set; }

            public Unit PressureUnit { get; set; }
        }
    }
}
