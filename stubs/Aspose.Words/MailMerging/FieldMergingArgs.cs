// Stand-in for Aspose.Words, written from the callers in this tree; not the vendor's code.
using System;
using Aspose.Words.Fields;

namespace Aspose.Words.MailMerging
{
    /// <summary>
    /// Called for every merge field that the data source fills: FieldMerging for text fields,
    /// ImageFieldMerging for fields named "Image:Name".
    /// </summary>
    public interface IFieldMergingCallback
    {
        void FieldMerging(FieldMergingArgs args);

        void ImageFieldMerging(ImageFieldMergingArgs args);
    }

    [Flags]
    public enum MailMergeCleanupOptions
    {
        RemoveEmptyParagraphs = 1,
        RemoveUnusedRegions = 2,
        RemoveUnusedFields = 4
    }

    public abstract class FieldMergingArgsBase
    {
        internal FieldMergingArgsBase(Document document, Field field, string fieldName, string documentFieldName,
            object fieldValue, string tableName, int recordIndex)
        {
            Document = document;
            Field = field;
            FieldName = fieldName;
            DocumentFieldName = documentFieldName;
            FieldValue = fieldValue;
            TableName = tableName;
            RecordIndex = recordIndex;
        }

        public Document Document { get; }

        public Field Field { get; }

        /// <summary>
        /// The name of the data column (an image field's name without "Image:").
        /// </summary>
        public string FieldName { get; }

        /// <summary>
        /// The field's name as written in the document.
        /// </summary>
        public string DocumentFieldName { get; }

        public object FieldValue { get; }

        /// <summary>
        /// The region's table name; empty outside regions.
        /// </summary>
        public string TableName { get; }

        /// <summary>
        /// The index of the data row being merged.
        /// </summary>
        public int RecordIndex { get; }
    }

    public class FieldMergingArgs : FieldMergingArgsBase
    {
        internal FieldMergingArgs(Document document, Field field, string fieldName, string documentFieldName,
            object fieldValue, string tableName, int recordIndex, string text)
            : base(document, field, fieldName, documentFieldName, fieldValue, tableName, recordIndex)
        {
            Text = text;
        }

        /// <summary>
        /// The text put in place of the field; starts as the value's text.
        /// </summary>
        public string Text { get; set; }
    }

    public class ImageFieldMergingArgs : FieldMergingArgsBase
    {
        internal ImageFieldMergingArgs(Document document, Field field, string fieldName, string documentFieldName,
            object fieldValue, string tableName, int recordIndex)
            : base(document, field, fieldName, documentFieldName, fieldValue, tableName, recordIndex)
        {
        }

        /// <summary>
        /// A picture file to put in place of the field. When it is not set, the value is used: a
        /// file name, the bytes of a picture or a picture.
        /// </summary>
        public string ImageFileName { get; set; }
    }
}
