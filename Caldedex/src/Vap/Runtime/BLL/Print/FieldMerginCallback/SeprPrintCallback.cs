/*
 * Handles Aspose.Words mail-merge events for a print document. A text field whose name starts with
 * "Html:" has its value inserted as HTML at the field, wrapped in a page that links the site
 * stylesheet. The image fields CertificateImage and EcoLabel have their value mapped to a file
 * under a virtual folder; a missing file is logged and the field removed. Every image field is
 * then passed to CheckHandleSvgImageMerging with getImageSize for sizing. Paths are resolved
 * through HttpContext.Current, so merging needs a current web request.
 */
using System;
using System.Drawing;
using System.IO;
using System.Web;
using Aspose.Words;
using Aspose.Words.MailMerging;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Extensions;
using Zeta.EnterpriseLibrary.Common.IO;
using IFieldMergingCallback = Aspose.Words.MailMerging.IFieldMergingCallback;

namespace Caldedex.Vap.Runtime.BLL.Print.FieldMerginCallback
{
    public class SeprPrintCallback : IFieldMergingCallback
    {
        private readonly IVapHost _appHost;

        public SeprPrintCallback(IVapHost appHost)
        {
            _appHost = appHost;
        }

        public void FieldMerging(FieldMergingArgs args)
        {
            DocumentBuilder builder = new DocumentBuilder(args.Document);
            if (args.FieldName.StartsWith("Html:"))
            {
                // Null and DBNull values skip the HTML insertion and leave the field to the
                // default merge.
                if (args.FieldValue != null && !Convert.IsDBNull(args.FieldValue))
                {
                    builder.MoveToMergeField(args.DocumentFieldName);
                    builder.InsertHtml(getStyleBasedHtml((string) args.FieldValue), true);
                    // Clearing Text keeps Aspose from also writing the raw value at the field.
                    args.Text = string.Empty;
                }
            }
        }
        private string getStyleBasedHtml(string value)
        {
            // MapPath gives a physical path, and Uri turns it into an absolute file URI so the
            // HTML importer can load the stylesheet from disk.
            return $@"<html>
                    <head><link type='text/css' rel='stylesheet' href='{new Uri(HttpContext.Current.Server.MapPath("~/Content/Css/vap.min.css")).AbsoluteUri}' /></head>
                    <body>{value}</body>
                </html>";
        }

        public void ImageFieldMerging(ImageFieldMergingArgs e)
        {
            if (e.FieldName.Equals("CertificateImage") || e.FieldName.Equals("EcoLabel"))
            {
                var imagePath = string.Empty;
                if (e.FieldName.Equals("CertificateImage"))
                {
                    imagePath = HttpContext.Current.Server.MapPath(
                        PathHelper.CombineVirtual(_appHost.Settings.WebCertificationImagesPathVirtual, (string) e.FieldValue));
                }
                if (e.FieldName.Equals("EcoLabel"))
                {
                    imagePath = HttpContext.Current.Server.MapPath(
                        PathHelper.CombineVirtual("~/Content/Images", (string) e.FieldValue));
                }
                if (File.Exists(imagePath))
                {
                    e.ImageFileName = imagePath;
                }
                else
                {
                    _appHost.Loggger.LogWarning($@"SeprPrintCallback: Image path '{imagePath}' not found");
                    e.Field.Remove();
                }
            }

            // This call runs for every image field, not only the two handled above.
            this.CheckHandleSvgImageMerging(e, getImageSize, _appHost.Loggger);
        }

        private Size getImageSize(IFieldMergingCallbackExtension.InsertImageCallbackArgs e)
        {
            switch (e.FieldName)
            {
                case "CertificateImage":
                    // The width is fixed at 75 and the height keeps the aspect ratio. Example: a
                    // 300x200 image has ratio 1.5, giving a height of 50.
                    return new Size(75,
                        (int) (75 / ((double) e.Image.Width / e.Image.Height)));

                case "EcoLabel":
                    return new Size(30,30);
            }
            // Any other field name reaching the size callback raises an exception.
            throw new ArgumentOutOfRangeException($@"SeprPrintCallback.getImageSize: Field '{e.FieldName}' not defined");
        }
    }
}
