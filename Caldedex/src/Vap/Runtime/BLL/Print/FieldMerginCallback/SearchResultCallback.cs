/*
 * Mail merge callback that highlights rows in the "Values" region. For each merged field, it looks
 * up the IsSuitable flag in the matching row of the DataTable given to the constructor. A matching
 * row gets grey shading and bold text. One DocumentBuilder on the document is kept and reused
 * across calls.
 */
using System.Data;
using System.Drawing;
using Aspose.Words;
using Aspose.Words.MailMerging;
using Zeta.EnterpriseLibrary.Common;

namespace Caldedex.Vap.Runtime.BLL.Print.FieldMerginCallback
{
    public class SearchResultCallback : IFieldMergingCallback
    {
        private readonly DocumentBuilder _docBuilder;
        /// <summary>
        /// Must be the same table, in the same row order, as the one merged into the "Values"
        /// region, because rows are looked up by args.RecordIndex.
        /// </summary>
        private readonly DataTable _dataSource;

        public SearchResultCallback(Document doc, DataTable dataSource)
        {
            _docBuilder = new DocumentBuilder(doc);
            _dataSource = dataSource;
        }

        public void FieldMerging(FieldMergingArgs args)
        {
            if (args.TableName == "Values")
            {
                // The second argument to ConvertHelper.ToBoolean is false.
                bool isSuitable = ConvertHelper.ToBoolean(_dataSource.Rows[args.RecordIndex]["IsSuitable"], false);

                if (isSuitable)
                {
                    // Places the shared builder at this field so the shading and bold text apply
                    // to its cell.
                    _docBuilder.MoveToField(args.Field, false);
                    _docBuilder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(231, 231, 231);
                    _docBuilder.Font.Bold = true;
                    _docBuilder.Write((string)args.FieldValue);
                    args.Text = string.Empty;
                    // Returns the shared builder to the document start after each write.
                    _docBuilder.MoveToDocumentStart();
                }
            }
        }

        public void ImageFieldMerging(ImageFieldMergingArgs args)
        {
        }
    }
}
