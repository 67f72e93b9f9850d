/*
 * Builds the finished print document from a Word template read as a resource stream. Process first
 * processes and appends each part in list order. It then runs one mail merge per data source,
 * swaps the font for Chinese or Korean users, and removes table rows left empty. The caller is
 * expected to add parts, data sources and the merge callback before calling Process, and to save
 * afterwards. The PDF save methods first write the document to Word .doc format in memory, then
 * reload it and update its table layout before writing the PDF.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using Aspose.Words.MailMerging;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Helper;
using Caldedex.Vap.Resources;
using Aspose.Words;
using Aspose.Words.Tables;
using Aspose.Words.Saving;
using Caldedex.Vap.Tools.Aspose;

namespace Caldedex.Vap.Runtime.BLL.Print
{
    public class PrintTemplate : IPrintTemplate
    {
        /// <summary>
        /// Only UserLanguage is read, to pick the replacement font in Process.
        /// </summary>
        private readonly HostSettings _settings;
        private readonly DocumentBuilder _docBuilder;

        public PrintTemplate(string templateFilePath, HostSettings settings)
        {
            _settings = settings;
            WordDoc = new Document(Manager.GetResourceStream(templateFilePath));
            _docBuilder = new DocumentBuilder(WordDoc);
            Parts = new PrintTemplatePartCollection();
            DataSources = new PrintTemplateDatasourceCollection();
        }

        public Document WordDoc { get; }
        
        /// <summary>
        /// Passes through to the document's mail merge callback, so it must be set before Process
        /// for the merges below to use it.
        /// </summary>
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
        
        public PrintTemplatePartCollection Parts { get; }

        public PrintTemplateDatasourceCollection DataSources { get; }

        /// <summary>
        /// Never assigned, so it is always false for a PrintTemplate.
        /// </summary>
        public bool PageBreak { get; }

        public void Process()
        {
            // Each part runs its own merges on its own document before its content is copied here.
            foreach (IPrintTemplate sTemplate in Parts)
            {
                sTemplate.Process();
                if (sTemplate is PrintTemplate)
                {
                    // A nested PrintTemplate is appended through Document.AppendDocument, which
                    // adds its sections and keeps their source formatting. Its PageBreak flag is
                    // not checked.
                    WordDoc.AppendDocument(sTemplate.WordDoc, ImportFormatMode.KeepSourceFormatting);
                }
                else if (sTemplate.PageBreak)
                {
                    AsposeWordsHelper.AppendDocument(WordDoc, sTemplate.WordDoc);
                }
                else
                {
                    AsposeWordsHelper.AppendContent(WordDoc, sTemplate.WordDoc);
                }
            }

            // Set before the loop, so this cleanup applies to every merge here, not just the last
            // one as in PrintTemplatePart.
            WordDoc.MailMerge.CleanupOptions = MailMergeCleanupOptions.RemoveEmptyParagraphs | MailMergeCleanupOptions.RemoveUnusedRegions | MailMergeCleanupOptions.RemoveUnusedFields;
            for (int i = 0; i < DataSources.Count; i++)
            {
                PrintTemplateDatasource datasource = DataSources[i];
                // Simple tables fill plain merge fields. List tables fill regions whose name
                // matches the table name. Any other type is skipped.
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
            
            // Exact, case-sensitive match, so "zh-CN" would not switch the font. This runs after
            // the merges so that merged text gets the new font as well.
            if (_settings.UserLanguage == "zh-cn")
            {
                ChangeFont("SimSun");
            }
            if (_settings.UserLanguage == "ko")
            {
                ChangeFont("Gulim");
            }

			RemoveEmptyTableRows();
		}

		public void SavePdf(Stream output)
        {
            using (MemoryStream docStream = new MemoryStream())
            {
                // Converts a copy, leaving WordDoc unchanged. The position reset is needed so the
                // reload reads from the start of the stream.
                WordDoc.Save(docStream, SaveFormat.Doc);
                docStream.Position = 0;

                // Read stream back as aspose document
                var content = new Document(docStream);

                // Update the layout, so auto-fit tables get respected
                content.UpdateTableLayout();

                // The PDF embeds font subsets rather than full fonts, stores JPEGs at quality 100
                // and leaves text uncompressed.
                PdfSaveOptions pdfOptions = new PdfSaveOptions()
                {
                    EmbedFullFonts = false,
                    JpegQuality = 100,
                    TextCompression = PdfTextCompression.None,
                    SaveFormat = SaveFormat.Pdf
                };

                content.Save(output, pdfOptions);
            }
        }

        /// <summary>
        /// The whole PDF is built in memory before it is copied to the response. No headers are set
        /// here.
        /// </summary>
        public void SavePdf(HttpResponse response)
        {
            using (MemoryStream docStream = new MemoryStream())
            {
                SavePdf(docStream);
                
                // Write the temporary memory stream to the http response
                docStream.WriteTo(response.OutputStream);
            }
        }

        /// <summary>
        /// Same conversion as the stream overload, but the PDF is written to the file at path.
        /// </summary>
        public void SavePdf(string path)
        {
            using (MemoryStream docStream = new MemoryStream())
            {
                WordDoc.Save(docStream, SaveFormat.Doc);
                docStream.Position = 0;

                // Read stream back as aspose document
                var content = new Document(docStream);

                // Update the layout, so auto-fit tables get respected
                content.UpdateTableLayout();

                PdfSaveOptions pdfOptions = new PdfSaveOptions()
                {
                    EmbedFullFonts = false,
                    JpegQuality = 100,
                    TextCompression = PdfTextCompression.None,
                    SaveFormat = SaveFormat.Pdf
                };

                content.Save(path, pdfOptions);
            }
        }

		/// <summary>
		/// Runs the FontChanger over the document, then sets every style that has a font to the new
		/// name.
		/// </summary>
		public void ChangeFont(string name)
		{
			var changer = new FontChanger(name);
			WordDoc.Accept(changer);

			// Also update name of styles, so other added
			// doc parts follow the 'Master' doc.
			foreach (Aspose.Words.Style style in WordDoc.Styles)
			{
				if (style.Font != null)
				{
					style.Font.Name = name;
				}
			}
		}

		/// <summary>
		/// Fields are updated first so each cell's text reflects current field results. A row
		/// counts as empty when every cell's text is blank or whitespace; a row with no cells also
		/// counts. Rows are collected first and removed afterwards, so the row collections are not
		/// changed while they are being enumerated. Nested tables are included, because the node
		/// search is deep.
		/// </summary>
		public void RemoveEmptyTableRows()
		{
			// Default Fill-In does not remove empty lines. Which causes problems for article offer placeholders.
			WordDoc.UpdateFields();

			var allTables = WordDoc.GetChildNodes(NodeType.Table, true).ToArray();
			var emptyRows = new List<Row>();
			foreach (Table table in allTables)
			{
				foreach (Row row in table.Rows)
				{
					var allCellsEmpty = true;
					foreach (Cell cell in row.Cells)
					{
						if (!string.IsNullOrWhiteSpace(cell.ToString(SaveFormat.Text)))
						{
							allCellsEmpty = false;
							break;
						}
					}
					if (allCellsEmpty)
					{
						emptyRows.Add(row);
					}
				}
			}
			foreach (Row emptyRow in emptyRows)
			{
				emptyRow?.Remove();
			}
		}

        /// <summary>
        /// Saves WordDoc in .doc format as it is, without the layout update the PDF path does.
        /// </summary>
        public void SaveDoc(Stream output)
        {
			WordDoc.Save(output, SaveFormat.Doc);
		}
    }
}
