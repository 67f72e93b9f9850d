/*
 * Customizes an Aspose.Words mail merge: fields whose names begin with "Html:" get rendered HTML
 * instead of plain text, and three named image fields are filled either from the bitmap passed to
 * the constructor or from files found under configured folders.
 */
using System;
using System.Drawing;
using System.IO;
using Aspose.Words;
using Aspose.Words.Reporting;
using Caldedex.Vap.Runtime.Base;
using Zeta.EnterpriseLibrary.Common.IO;

namespace Caldedex.Vap.Runtime.Print.FieldMerginCallback
{
    public class ArticlePrintCallback : IFieldMergingCallback
    {
        private readonly Bitmap _olImage;

        public ArticlePrintCallback(Bitmap olImage)
        {
            _olImage = olImage;
        }

        public void FieldMerging(FieldMergingArgs args)
        {
            var builder = new DocumentBuilder(args.Document);

            if (args.FieldName.StartsWith("Html:"))
            {
                builder.MoveToMergeField(args.DocumentFieldName);
                builder.InsertHtml((String)args.FieldValue);
                // Clearing the merge text stops the raw HTML string from being written next to the
                // rendered content.
                args.Text = string.Empty;
            }
        }

        public void ImageFieldMerging(ImageFieldMergingArgs e)
        {
            if (e.FieldName.Equals("OperationLimitsImage"))
                e.Image = _olImage;

            if (e.FieldName.Equals("ProductPhotoFile"))
            {
                // The field value is a file name relative to the configured folder; when that file
                // is missing the field is removed, so no empty image placeholder stays in the
                // document.
                string path = PathHelper.Combine(AppHost.Host.Current.Settings.ArticleImagesPath, (string) e.FieldValue);

                if (File.Exists(path))
                    e.ImageFileName = path;
                else
                    e.Field.Remove();
            }
            // Works like the product photo case, but looks in the construction-image folder.
            if (e.FieldName.Equals("Maßzeichnung"))
            {
                string path = PathHelper.Combine(AppHost.Host.Current.Settings.ArticleConstructionImagesPath, (string) e.FieldValue);

                    if (File.Exists(path))
                    e.ImageFileName = path;
                    else
                    e.Field.Remove();
            }
        }
    }
}
