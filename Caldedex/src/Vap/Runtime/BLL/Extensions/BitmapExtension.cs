/*
 * Scales a bitmap to a given width and height by drawing it into a new bitmap with high-quality
 * compositing, bicubic interpolation and smoothing. The source bitmap is only read, and the caller
 * owns and must dispose the returned one.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Caldedex.Vap.Runtime.BLL.Extensions
{
    public static class BitmapExtension
    {
        /// <summary>
        /// Resizes a bitmap.
        /// </summary>
        /// <param name="sourceBMP">The source BMP.</param>
        /// <param name="width">new width.</param>
        /// <param name="height">The height.</param>
        /// <returns></returns>
        public static Bitmap Resize(this Bitmap sourceBMP, int width, int height)
        {
            var result = new Bitmap(width, height);
            using (var g = Graphics.FromImage(result))
            {
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = SmoothingMode.HighQuality;
                // The whole source is stretched to fill the target rectangle, so its aspect ratio
                // is not kept; for example, a 200 by 100 source resized to 50 by 50 comes out
                // squashed.
                g.DrawImage(sourceBMP, 0, 0, width, height);
            }
            return result;
        }
    }
}
