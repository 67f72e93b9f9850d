/*
 * Aspose.Words calls this mail merge callback while it fills an article print document. Text
 * fields whose names start with "Html:" are replaced by rendered HTML. The Value1 to Value10 table
 * fields carry a text marker at the front of their value, and that marker picks the background
 * shading of their table cell. Image fields either get the operation-limits bitmap passed to the
 * constructor or a file path built from the host's folder settings. The sizes for every inserted
 * image come from getImageSize.
 */
using System;
using System.Collections.Generic;
using Aspose.Words.MailMerging;
using Aspose.Words;
using Zeta.EnterpriseLibrary.Common;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using System.Drawing;
using Caldedex.Vap.Runtime.BLL.Extensions;
using Zeta.EnterpriseLibrary.Common.IO;
using System.Web;
using Caldedex.Vap.Resources;
using System.IO;

namespace Caldedex.Vap.Runtime.BLL.Print.FieldMerginCallback
{
    public class ArticlePrintCallback : IFieldMergingCallback
    {
        private readonly IVapHost _appHost;
        /// <summary>
        /// Bitmap written into the OperationLimitsImage field; the constructor stores it and
        /// nothing here disposes it.
        /// </summary>
        private readonly Bitmap _olImage;

        public ArticlePrintCallback(IVapHost appHost, Bitmap olImage)
        {
            this._appHost = appHost;
            this._olImage = olImage;
        }

        /// <summary>
        /// Aspose calls this once for each text merge field; setting args.Text to an empty string
        /// keeps the field's own text out, because the content has already been written through the
        /// builder.
        /// </summary>
        public void FieldMerging(FieldMergingArgs args)
        {
            DocumentBuilder builder = new DocumentBuilder(args.Document);

            if (args.FieldName.StartsWith("Html:"))
            {
                builder.MoveToMergeField(args.DocumentFieldName);
                // A null or DBNull value leaves the field empty, since args.Text is still cleared
                // below.
                if (args.FieldValue != null && args.FieldValue != DBNull.Value)
                    builder.InsertHtml((string)args.FieldValue, true);
                args.Text = String.Empty;
            }
            

            // The table value fields carry a marker that sets the cell's look. For example,
            // "VapCellLimit2:12.5" writes "12.5" on light blue shading (#d5edfa). A value with the
            // VapCellLimit1 marker only loses the marker and gets no shading. A value with no
            // marker keeps its text as merged.
            if (args.FieldName == "Value1" ||
                args.FieldName == "Value2" ||
                args.FieldName == "Value3" ||
                args.FieldName == "Value4" ||
                args.FieldName == "Value5" ||
                args.FieldName == "Value6" ||
                args.FieldName == "Value7" ||
                args.FieldName == "Value8" ||
                args.FieldName == "Value9" ||
                args.FieldName == "Value10") 
            {
                // The value must be a non-null string, because StartsWith is called on it
                // directly.
                string val = (string)args.FieldValue;
                if (val.StartsWith("VapCellLimit1:"))
                {
                    args.Text = val.Replace("VapCellLimit1:", String.Empty);
                }
                if (val.StartsWith("VapCellLimit2:"))
                {
                    // The builder must stand on the merge field before Write and before the
                    // shading is set, so that both apply to that field's cell.
                    builder.MoveToMergeField(args.DocumentFieldName);
                    builder.Write(val.Replace("VapCellLimit2:", String.Empty));
                    builder.CellFormat.Shading.BackgroundPatternColor = ColorTranslator.FromHtml("#d5edfa");
                    args.Text = String.Empty;
                }
                if (val.StartsWith("VapCellLimit3:"))
                {
                    builder.MoveToMergeField(args.DocumentFieldName);
                    builder.Write(val.Replace("VapCellLimit3:", String.Empty));
                    builder.CellFormat.Shading.BackgroundPatternColor = ColorTranslator.FromHtml("#91AFD1");
                    args.Text = String.Empty;
                }
                // This marker gets orange shading (#fdc07d) and is matched without its colon.
                if (val.StartsWith("VapCellOutsideEfcFq"))
                {
                    builder.MoveToMergeField(args.DocumentFieldName);
                    builder.Write(val.Replace("VapCellOutsideEfcFq:", String.Empty));
                    builder.CellFormat.Shading.BackgroundPatternColor = ColorTranslator.FromHtml("#fdc07d");
                    args.Text = String.Empty;
                }
            }

        }
        
        /// <summary>
        /// Aspose calls this once for each image merge field; the handling below chooses how the
        /// image is supplied.
        /// </summary>
        public void ImageFieldMerging(ImageFieldMergingArgs e)
        {
            if (e.FieldName.Equals("OperationLimitsImage"))
            {
                // Uses the bitmap from the constructor instead of a file, with getImageSize giving
                // its size.
                this.InsertImage(e, this._olImage, getImageSize);
            }

            if (e.FieldName.Equals("ProductPhotoFile") || 
                e.FieldName.Equals("Maßzeichnung") ||
                e.FieldName.Equals("CertificateImage"))
            {
                var path = string.Empty;
                if (e.FieldName.Equals("ProductPhotoFile"))
                {
                    // Each image field resolves its file name against its folder on disk from the
                    // host settings, the one the article page reads.
                    path = PathHelper.Combine(_appHost.Settings.ArticleImagesPath, (string)e.FieldValue);
                }
                if (e.FieldName.Equals("Maßzeichnung"))
                {
                    path = PathHelper.Combine(_appHost.Settings.ArticleConstructionImagesPath, (string)e.FieldValue);
                }
                if (e.FieldName.Equals("CertificateImage"))
                {
                    path = PathHelper.Combine(_appHost.Settings.CertificationImagesPath, (string)e.FieldValue);
                }


                // Aspose loads the image from the file named in ImageFileName. When the file is
                // missing, a warning is logged and the field is removed, so no empty image field
                // remains in the output.
                if (System.IO.File.Exists(path))
                {
                    e.ImageFileName = path;
                }
                else
                {
                    _appHost.Loggger.LogWarning("ArticlePrintCallback: Image path '" + path + "' not found");
                    e.Field.Remove();
                }
            }

            // Runs for every image field, including the ones handled above, with the same size
            // callback and logger.
            this.CheckHandleSvgImageMerging(e, getImageSize, _appHost.Loggger);
        }

        /// <summary>
        /// Returns the size for each known image field. A certificate gets a width of 75, with the
        /// height kept in proportion: a 300 by 200 image gives 75 / 1.5 = 50, so the result is 75
        /// by 50. The other three fields get -1 by -1. Any other field name throws, so only these
        /// four fields may reach this method.
        /// </summary>
        private Size getImageSize(IFieldMergingCallbackExtension.InsertImageCallbackArgs e)
        {
            switch (e.FieldName)
            {
                case "CertificateImage":
                    return new Size(75, (int)(75.0 / ((double)e.Image.Width / (double)e.Image.Height)));
                case "OperationLimitsImage":
                case "ProductPhotoFile":
                case "Maßzeichnung":
                    return new Size(-1, -1);
                default:
                    throw new ArgumentOutOfRangeException("ArticlePrintCallback.getImageSize: Field '" + e.FieldName + "' not defined");
            }
        }
    }
}
