/*
 * Mail merge callback that renders fields named with an "Html:" prefix as HTML in place of their
 * text. Null or DBNull values leave the field empty. Image fields are passed over with no change.
 */
using Aspose.Words.MailMerging;
using Aspose.Words;

namespace Caldedex.Vap.Runtime.BLL.Print.FieldMerginCallback
{
    public class FootnotePrintCallback : IFieldMergingCallback
    {
        public void FieldMerging(FieldMergingArgs args)
        {
            DocumentBuilder builder = new DocumentBuilder(args.Document);

            if (args.FieldName.StartsWith("Html:"))
            {
                builder.MoveToMergeField(args.DocumentFieldName);
                if (args.FieldValue != null && args.FieldValue != System.DBNull.Value)
                    builder.InsertHtml((string)args.FieldValue, true);
                // Clearing the text stops the raw field value from being written next to the
                // inserted HTML.
                args.Text = string.Empty;
            }
        }

        public void ImageFieldMerging(ImageFieldMergingArgs args)
        {
            
        }
    }
}
