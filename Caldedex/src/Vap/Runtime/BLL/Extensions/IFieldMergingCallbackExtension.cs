/*
 * Lets an Aspose.Words image merge field take an SVG file. When the field's file name ends in
 * .svg, the SVG is opened, drawn at its own size into a bitmap and handed to InsertImage.
 * InsertImage places the image at the field, sized by a caller-supplied callback, and then removes
 * the field. In a development environment, a PNG copy is also saved under ~/Debug. Errors are
 * logged with the file name and then rethrown.
 */
using System;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Helper;
using Svg;
using Aspose.Words.MailMerging;
using System.Drawing;
using Aspose.Words;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Web;
using System.IO;

namespace Caldedex.Vap.Runtime.BLL.Extensions
{
    public static class IFieldMergingCallbackExtension
    {
        public static void CheckHandleSvgImageMerging(this IFieldMergingCallback callback, ImageFieldMergingArgs e, 
            Func<InsertImageCallbackArgs,Size> getImageSize, IVapLogging logger)
        {
            try
            {
                // A null file name, or any other extension, returns without touching the field.
                // The test ignores case, so 'Logo.SVG' qualifies.
                if (e.ImageFileName != null && e.ImageFileName.ToLower().EndsWith(".svg"))
                {
                    logger.LogInfo("[CheckHandleSvgImageMerging] Lade SVG ...");
                    var img = SvgDocument.Open(e.ImageFileName);
                    // ToSize truncates the SVG's own dimensions to whole pixels, e.g. 120.7 by
                    // 40.2 becomes 120 by 40. The size shown on the page is decided later by
                    // getImageSize.
                    var size = img.GetDimensions().ToSize();
                    logger.LogInfo(string.Format("[{0}] Svg Größe: Höhe: {1}, Breite: {2}", nameof(CheckHandleSvgImageMerging), size.Height, size.Width));
                    using (var bitmap = new Bitmap(size.Width, size.Height))
                    {
                        using (var graphics = Graphics.FromImage(bitmap))
                        {
                            graphics.CompositingQuality = CompositingQuality.HighQuality;
                            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                            graphics.SmoothingMode = SmoothingMode.HighQuality;

                            logger.LogInfo("[CheckHandleSvgImageMerging] Zeichne SVG nach Bitmap ...");
                            img.Draw(graphics);
                            if (ApplicationHelper.IsDevelopmentEnvironment)
                            {
                                logger.LogInfo("[CheckHandleSvgImageMerging] Speichere erstelltes Bild in PNG-Datei ...");
                                var fn = Path.GetFileNameWithoutExtension(e.ImageFileName);
                                // This needs a current HTTP request to map the virtual path. The
                                // PNG keeps the SVG's base name, so logo.svg is saved as
                                // ~/Debug/logo.png.
                                bitmap.Save(HttpContext.Current.Server.MapPath("~/Debug/" + fn + ".png"));
                            }
                            // InsertImage disposes the bitmap in its finally block, and the
                            // enclosing using disposes it a second time afterwards.
                            callback.InsertImage(e, bitmap, getImageSize);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.LogError("[CheckHandleSvgImageMerging] Error while handling svg image '"+ e.ImageFileName+"'", ex);
                // A bare throw keeps the original stack trace, so the merge still fails after
                // logging.
                throw;
            }
        }
        
        public static void InsertImage(this IFieldMergingCallback callback, ImageFieldMergingArgs e, Image image, 
            Func<InsertImageCallbackArgs, Size> getImageSize)
        {
            try
            {
                var builder = new DocumentBuilder(e.Document);
                // With isAfter set to true, the cursor goes just after the field, so the image
                // takes the field's place once the field is removed.
                builder.MoveToField(e.Field, true);
                // The caller chooses the display size from the field name and the image, and its
                // width and height go straight to the builder.
                var foundSize = getImageSize.Invoke(new InsertImageCallbackArgs(e.FieldName, image));
                builder.InsertImage(image, foundSize.Width, foundSize.Height);
                e.Field.Remove();
            }
            finally
            {
                // The image is disposed whether or not the insertion succeeds, so callers must not
                // use it after this call.
                image.Dispose();
            }
        }

        /// <summary>
        /// Carries the merge field name and the image to the size callback.
        /// </summary>
        public class InsertImageCallbackArgs
        {
            public InsertImageCallbackArgs(string fieldName, Image image)
            {
                FieldName = fieldName;
                Image = image;
            }

            public string FieldName { get; set; }
            public Image Image { get; set; }
        }
    }
}
