/*
 * A sub-document loaded from a resource template. Its Process first appends the content of its own
 * nested parts, then runs one mail merge per data source in list order. A parent PrintTemplate
 * later copies its WordDoc in. Save and font methods are not supported and throw.
 */
using System;
using System.IO;
using System.Web;
using Aspose.Words;
using Aspose.Words.MailMerging;
using Caldedex.Vap.Runtime.BLL.Helper;
using Caldedex.Vap.Resources;

namespace Caldedex.Vap.Runtime.BLL.Print
{
    public class PrintTemplatePart : IPrintTemplate
    {
        private readonly bool _pageBreak;

        public PrintTemplatePart(string templateFilePath, bool pageBreak)
        {
            _pageBreak = pageBreak;
            WordDoc = new Document(Manager.GetResourceStream(templateFilePath));
            Parts = new PrintTemplatePartCollection();
            DataSources = new PrintTemplateDatasourceCollection();
        }

        public Document WordDoc { get; }

        public IFieldMergingCallback FieldMergingCallback
        {
            get
            {
                return WordDoc.MailMerge.FieldMergingCallback;
            }

            set
            {
                WordDoc.MailMerge.FieldMergingCallback = value;
            }
        }

        public PrintTemplatePartCollection Parts { get; private set; }

        public PrintTemplateDatasourceCollection DataSources { get; private set; }

        /// <summary>
        /// Read by a parent PrintTemplate when it is not itself a PrintTemplate. It decides between
        /// AsposeWordsHelper.AppendDocument and AppendContent.
        /// </summary>
        public bool PageBreak { get { return _pageBreak; } }

        public void Process()
        {
            // Nested parts are always joined with AppendContent; their PageBreak flag is not read
            // here.
            foreach (IPrintTemplate part in Parts)
            {
                part.Process();
                AsposeWordsHelper.AppendContent(WordDoc, part.WordDoc);
            }

            //Execute last datasource, with options removing empty paragraphs, unused regions and fields
            for (int i = 0; i < DataSources.Count; i++)
            {
                PrintTemplateDatasource datasource = DataSources[i];

                // Cleanup is switched on only before the last merge, so fields meant for later
                // sources survive the earlier merges. With three sources, it is set when i is 2.
                // With no sources, nothing is merged and no cleanup is set.
                if (i == DataSources.Count - 1)
                {
                    WordDoc.MailMerge.CleanupOptions = MailMergeCleanupOptions.RemoveEmptyParagraphs | MailMergeCleanupOptions.RemoveUnusedRegions | MailMergeCleanupOptions.RemoveUnusedFields;
                }
                switch (datasource.Type)
                {
                    case PrintTemplateDatasourceType.Simple:
                        WordDoc.MailMerge.Execute(datasource.Value);
                        break;
                    case PrintTemplateDatasourceType.List:
                        WordDoc.MailMerge.ExecuteWithRegions(datasource.Value);
                        break;
                }
            }
        }

        /// <summary>
        /// Parts cannot be saved or re-fonted on their own; these throw NotSupportedException.
        /// </summary>
        public void SaveDoc(Stream output)
        {
            throw new NotSupportedException();
        }

        public void SavePdf(Stream output)
        {
            throw new NotSupportedException();
        }

		public void ChangeFont(string name)
		{
			throw new NotSupportedException();
		}
    }
}
