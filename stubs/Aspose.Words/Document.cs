// Stand-in for Aspose.Words, written from the callers in this tree; not the vendor's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Words.Internal;
using Aspose.Words.MailMerging;
using Aspose.Words.Saving;

namespace Aspose.Words
{
    public abstract class DocumentBase : CompositeNode
    {
        internal DocumentBase() : base(null)
        {
            Doc = this;
            Styles = new StyleCollection();
        }

        public StyleCollection Styles { get; }

        /// <summary>
        /// Copies a node of another document into this one. The text keeps the source's default
        /// font where it had no font of its own (KeepSourceFormatting, the one mode there is).
        /// </summary>
        public Node ImportNode(Node srcNode, bool isImportChildren, ImportFormatMode importFormatMode)
        {
            Node copy = srcNode.Clone(isImportChildren, this);
            if (srcNode.Doc != null && srcNode.Doc != this)
            {
                Font source = srcNode.Doc.Styles.Normal.Font;
                IEnumerable<Node> nodes = copy is CompositeNode composite ? composite.Descendants() : new[] { copy };
                foreach (Node n in nodes)
                {
                    if (n is Run run) Inherit(run.Font, source);
                    if (n is Paragraph p) Inherit(p.ParagraphBreakFont, source);
                    if (n is Fields.FieldStart f) Inherit(f.Font, source);
                }
            }
            return copy;
        }

        private static void Inherit(Font font, Font source)
        {
            if (font.Name == null) font.Name = source.Name;
            if (font.Size <= 0) font.Size = source.Size;
        }
    }

    public class Document : DocumentBase
    {
        private MailMerge _mailMerge;

        /// <summary>
        /// A blank document: one section with one empty paragraph.
        /// </summary>
        public Document()
        {
            var section = new Section(this);
            var body = new Body(this);
            body.AppendChild(new Paragraph(this));
            section.AppendChild(body);
            AppendChild(section);
        }

        /// <summary>
        /// Reads a document in the stand-in's HTML form (see README.md), as the templates and the
        /// Doc files it writes are, from the stream's current position.
        /// </summary>
        public Document(Stream stream)
        {
            string html;
            using (var reader = new StreamReader(stream, Encoding.UTF8, true, 4096, true))
            {
                html = reader.ReadToEnd();
            }
            HtmlReader.Load(this, html);
        }

        public override NodeType NodeType => NodeType.Document;

        public MailMerge MailMerge => _mailMerge ?? (_mailMerge = new MailMerge(this));

        public SectionCollection Sections => new SectionCollection(this);

        public Section FirstSection => Children.OfType<Section>().FirstOrDefault();

        public Section LastSection => Children.OfType<Section>().LastOrDefault();

        /// <summary>
        /// Appends every section of the other document as sections of this one; each begins as
        /// its own page setup says.
        /// </summary>
        public void AppendDocument(Document srcDoc, ImportFormatMode importFormatMode)
        {
            foreach (Section section in srcDoc.Sections)
            {
                AppendChild(ImportNode(section, true, importFormatMode));
            }
        }

        public bool Accept(DocumentVisitor visitor)
        {
            return base.Accept(visitor) != VisitorAction.Stop;
        }

        /// <summary>
        /// Merge fields keep their names until merged; page number fields are worked out when the
        /// pages are laid out, so there is nothing to update beforehand.
        /// </summary>
        public void UpdateFields()
        {
        }

        /// <summary>
        /// Lays the document out on pages (as the PDF writer does), which loads the fonts.
        /// </summary>
        public void UpdatePageLayout()
        {
            new PdfRenderer(this, new PdfSaveOptions()).CountPages();
        }

        /// <summary>
        /// Column widths are fitted to the cells when the pages are laid out.
        /// </summary>
        public void UpdateTableLayout()
        {
        }

        public void Save(string fileName)
        {
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            SaveFormat format = ext == ".pdf" ? SaveFormat.Pdf
                : ext == ".txt" ? SaveFormat.Text
                : SaveFormat.Doc;
            Save(fileName, format);
        }

        public void Save(string fileName, SaveFormat saveFormat)
        {
            Save(fileName, SaveOptions.For(saveFormat));
        }

        public void Save(string fileName, SaveOptions saveOptions)
        {
            using (var file = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                Save(file, saveOptions);
            }
        }

        public void Save(Stream stream, SaveFormat saveFormat)
        {
            Save(stream, SaveOptions.For(saveFormat));
        }

        public void Save(Stream stream, SaveOptions saveOptions)
        {
            switch (saveOptions.SaveFormat)
            {
                case SaveFormat.Pdf:
                    var pdf = new PdfRenderer(this, saveOptions as PdfSaveOptions ?? new PdfSaveOptions()).Render();
                    pdf.Save(stream, false);
                    break;
                case SaveFormat.Text:
                    Write(stream, ToString(SaveFormat.Text));
                    break;
                default:
                    Write(stream, HtmlWriter.WriteDocument(this));
                    break;
            }
        }

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = new UTF8Encoding(false).GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        internal override Node Clone(bool deep, DocumentBase owner)
        {
            throw new NotSupportedException("A document is copied section by section.");
        }
    }

    public class SectionCollection : IEnumerable<Section>
    {
        private readonly Document _doc;

        internal SectionCollection(Document doc)
        {
            _doc = doc;
        }

        public void Add(Section section)
        {
            _doc.AppendChild(section);
        }

        public IEnumerator<Section> GetEnumerator()
        {
            return _doc.Children.OfType<Section>().ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// No licence is made for this stand-in: setting one always fails, and the program runs in its
    /// unlicensed mode.
    /// </summary>
    public class License
    {
        public void SetLicense(Stream stream)
        {
            throw new InvalidOperationException("This Aspose.Words stand-in accepts no licence; the program runs unlicensed.");
        }
    }
}
