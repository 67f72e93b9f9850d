using System.Data;
using System.IO;
using Aspose.Words;
using Aspose.Words.Reporting;
using Aspose.Words.Saving;
using Caldedex.Vap.Runtime.Bll.Documents;
using Caldedex.Vap.Runtime.Helper;
using Caldedex.Vap.Tools.Aspose;
using Caldedex.Vap.Runtime.Base.AppHost;
using Caldedex.Vap.Resources;

namespace Caldedex.Vap.Runtime.Print
{
    /// <summary>
    /// Word template loaded from an embedded resource; Process combines the parts and runs the mail
    /// merges, and the Save methods write the result.
    /// </summary>
    public class PrintTemplate : IPrintTemplate
    {
        private readonly DocumentBuilder _docBuilder;

        public PrintTemplate(string templateFilePath)
        {
            WordDoc = new Document(Manager.GetResourceStream(templateFilePath));
            _docBuilder = new DocumentBuilder(WordDoc);

            Parts = new PrintTemplatePartCollection();
            DataSources = new PrintTemplateDatasourceCollection();
        }

        public Document WordDoc
        {
            get; private set;
        }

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

        /// <summary>
        /// Parts must be appended before the merges run so that their merge fields are filled as
        /// well; the font change comes last so it also covers merged text.
        /// </summary>
        public void Process()
        {
            // make and print the part documents
            for (var i = 0; i < Parts.Count; i++)
            {
                // Each part is processed first, so its own nested parts and data sources are
                // resolved before it is appended.
                Parts[i].Process();

                if (Parts[i] is PrintTemplate)
                {
                    // containing additional parts inside
                    WordDoc.AppendDocument(Parts[i].WordDoc, ImportFormatMode.KeepSourceFormatting);
                }
                else
                {
                    // the very first part goes into the main doc and all following are appended
                    if (i == 0)
                        AsposeWordsHelper.AppendContent(WordDoc, Parts[i].WordDoc);
                    else
                        AsposeWordsHelper.AppendDocument(WordDoc, Parts[i].WordDoc);
                }
            }

            // merge the datasources
            for (var i = 0; i < DataSources.Count; i++)
            {
                var datasource = DataSources[i];

                // The cleanup options are set only before the last merge. Earlier merges therefore
                // leave fields they don't fill for later data sources, and only the final pass
                // removes what is left.
                if (i == DataSources.Count - 1)
                {
                    // keep merge fields blank for last executing datasource
                    WordDoc.MailMerge.CleanupOptions = MailMergeCleanupOptions.RemoveUnusedFields | MailMergeCleanupOptions.RemoveUnusedRegions | MailMergeCleanupOptions.RemoveEmptyParagraphs;
                }

                // ReSharper disable SwitchStatementMissingSomeCases
                switch (datasource.Type)
                {
                    // Value must be a DataTable; other types throw on the cast. Types not listed
                    // in the switch are skipped.
                    case PrintTemplateDatasourceType.Simple:
                        // join the datatable to simple placeholders
                        WordDoc.MailMerge.Execute((DataTable)datasource.Value);
                        break;
                    case PrintTemplateDatasourceType.List:
                        // join the datatable to list placeholders
                        WordDoc.MailMerge.ExecuteWithRegions((DataTable)datasource.Value);
                        break;
                }
                // ReSharper restore SwitchStatementMissingSomeCases
            }

            // These languages need a font that has their glyphs, so the whole document, including
            // its styles, is switched over.
            if (Host.Current.Settings.UserLanguage == "zh-cn")
            {
                ChangeFont("SimSun");
            }

            if (Host.Current.Settings.UserLanguage == "ko")
            {
                ChangeFont("Gulim");
            }
        }

        /// <summary>
        /// The document is saved as Doc and reloaded before table layout is updated and the PDF is
        /// written; the resulting copy is what gets saved.
        /// </summary>
        public void SavePdf(Stream output)
        {
            using (var xps = new MemoryStream())
            {
                // ReSharper disable once RedundantArgumentName
                WordDoc.Save(xps, SaveFormat.Doc);
                xps.Position = 0;
                var xpsdoc = new Document(xps);
                xpsdoc.UpdateTableLayout();

                // set JpegQuality to max quality
                // https://docs.aspose.com/display/wordsnet/Saving+as+PDF
                // embedding font because many users have installed different font versions on their machines
                var options = new PdfSaveOptions
                {
                    EmbedFullFonts = false,
                    // ReSharper disable once RedundantArgumentName
                    JpegQuality = 100,
                    TextCompression = PdfTextCompression.None,
                    // ReSharper disable once RedundantArgumentName
                    SaveFormat = SaveFormat.Pdf
                };
                xpsdoc.Save(output, options);
            }
        }

        public void SavePdf(string path)
        {
            using (var xps = new MemoryStream())
            {
                // ReSharper disable once RedundantArgumentName
                WordDoc.Save(xps, SaveFormat.Doc);
                xps.Position = 0;
                var xpsdoc = new Document(xps);
                xpsdoc.UpdateTableLayout();

                // set JpegQuality to max quality
                // https://docs.aspose.com/display/wordsnet/Saving+as+PDF
                // embedding font because many users have installed different font versions on their machines
                var options = new PdfSaveOptions
                {
                    EmbedFullFonts = false,
                    // ReSharper disable once RedundantArgumentName
                    JpegQuality = 100,
                    TextCompression = PdfTextCompression.None,
                    // ReSharper disable once RedundantArgumentName
                    SaveFormat = SaveFormat.Pdf
                };
                xpsdoc.Save(path, options);
            }
        }

        /// <summary>
        /// The visitor changes fonts on the nodes; the style loop covers text that takes its font
        /// from a style.
        /// </summary>
        public void ChangeFont(string name)
        {
            var fontHandler = new FontChanger(name);
            WordDoc.Accept(fontHandler);

            foreach (var item in WordDoc.Styles)
            {
                var style = (Style) item;
                if (style.Font != null)
                    style.Font.Name = name;

            }
        }

        public void SaveDoc(Stream output)
        {
            WordDoc.Save(output, SaveFormat.Doc);
        }

        public PrintTemplatePartCollection Parts
        {
            get; private set;
        }

        public PrintTemplateDatasourceCollection DataSources
        {
            get; private set;
        }
    }
}
