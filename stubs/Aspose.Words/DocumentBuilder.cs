// Stand-in for Aspose.Words, written from the callers in this tree; not the vendor's code.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Aspose.Words.Drawing;
using Aspose.Words.Fields;
using Aspose.Words.Internal;
using Aspose.Words.Tables;

namespace Aspose.Words
{
    /// <summary>
    /// Writes into a document at a cursor: a paragraph and the node the next insert goes before
    /// (none: the paragraph's end). Moving to a field takes that field's font as the builder font.
    /// </summary>
    public class DocumentBuilder
    {
        private readonly Font _font = new Font();
        private readonly CellFormat _cellFormat = new CellFormat();
        private Paragraph _paragraph;
        private Node _anchor;
        private Table _table;
        private Row _row;
        private Paragraph _afterTable;

        public DocumentBuilder() : this(new Document())
        {
        }

        public DocumentBuilder(Document doc)
        {
            Document = doc;
            MoveToDocumentStart();
        }

        public Document Document { get; }

        /// <summary>
        /// The font of the text written next.
        /// </summary>
        public Font Font => _font;

        public CellFormat CellFormat => _cellFormat;

        public PageSetup PageSetup => _paragraph.Ancestors().OfType<Section>().First().PageSetup;

        public void MoveToDocumentStart()
        {
            Section first = Document.FirstSection;
            Paragraph paragraph = first?.Body?.Descendants().OfType<Paragraph>().FirstOrDefault();
            if (paragraph == null)
            {
                paragraph = new Paragraph(Document);
                if (first == null)
                {
                    first = new Section(Document);
                    Document.AppendChild(first);
                }
                if (first.Body == null)
                {
                    first.AppendChild(new Body(Document));
                }
                first.Body.AppendChild(paragraph);
            }
            MoveTo(paragraph, paragraph.Children.FirstOrDefault());
        }

        /// <summary>
        /// Moves in front of the first merge field of that name; false when there is none.
        /// </summary>
        public bool MoveToMergeField(string fieldName)
        {
            FieldStart field = Document.Descendants().OfType<FieldStart>().FirstOrDefault(f => f.IsMergeField &&
                (string.Equals(f.MergeName, fieldName, StringComparison.OrdinalIgnoreCase)
                 || string.Equals(f.MergeName, "Image:" + fieldName, StringComparison.OrdinalIgnoreCase)));
            if (field == null)
            {
                return false;
            }
            // In this stub the cursor goes in front of the field and the merge field stays in the
            // document, whereas Aspose.Words' MoveToMergeField moves just beyond the field and
            // removes it.
            MoveToField(new Field(field), false);
            return true;
        }

        public void MoveToField(Field field, bool isAfter)
        {
            FieldStart start = field.Start;
            _font.CopyFrom(start.Font);
            MoveTo((Paragraph)start.Parent, isAfter ? start.NextSibling : start);
        }

        public void Write(string text)
        {
            Insert(new Run(Document, (text ?? string.Empty).Replace("\r\n", "\n").Replace('\r', '\n'), _font.Clone()));
        }

        public void InsertHtml(string html)
        {
            // The useBuilderFormatting argument is ignored in this stub: the inserted HTML always
            // starts from the builder font, whereas in Aspose.Words passing false makes the HTML
            // use its own default formatting instead of the builder's.
            InsertHtml(html, false);
        }

        /// <summary>
        /// Reads the HTML (paragraphs, line breaks, bold/italic/underline, sup/sub, fonts, lists,
        /// tables, pictures) starting from the builder font and puts it at the cursor; block content
        /// splits the paragraph there.
        /// </summary>
        public void InsertHtml(string html, bool useBuilderFormatting)
        {
            List<Node> blocks = HtmlReader.Parse(Document, html ?? string.Empty, _font.Clone());
            if (blocks.Count == 0)
            {
                return;
            }
            ValidateAnchor();
            if (blocks.Count == 1 && blocks[0] is Paragraph single)
            {
                foreach (Node inline in single.Children.ToList())
                {
                    Insert(inline);
                }
                return;
            }

            CompositeNode container = _paragraph.Parent;
            Paragraph tail = _paragraph.CloneFormatOnly(Document);
            MoveRest(_paragraph, _anchor, tail);
            Node last = _paragraph;
            int first = 0;
            if (blocks[0] is Paragraph head)
            {
                foreach (Node inline in head.Children.ToList())
                {
                    _paragraph.AppendChild(inline);
                }
                first = 1;
            }
            for (int i = first; i < blocks.Count; i++)
            {
                container.InsertAfter(blocks[i], last);
                last = blocks[i];
            }
            if (last is Paragraph lastParagraph && last != _paragraph)
            {
                Node cursor = tail.Children.FirstOrDefault();
                MoveRest(tail, cursor, lastParagraph);
                MoveTo(lastParagraph, cursor);
            }
            else
            {
                container.InsertAfter(tail, last);
                MoveTo(tail, tail.Children.FirstOrDefault());
            }
        }

        /// <summary>
        /// Width or height below 0 takes the picture's own size (or keeps its aspect ratio).
        /// </summary>
        public Shape InsertImage(Image image, double width, double height)
        {
            Shape shape = Pictures.FromImage(Document, image, width, height);
            if (shape != null)
            {
                Insert(shape);
            }
            return shape;
        }

        /// <summary>
        /// Starts a table (single 0.5 pt black borders) in front of the cursor's paragraph.
        /// </summary>
        public Table StartTable()
        {
            ValidateAnchor();
            var table = new Table(Document);
            table.SetBorders(LineStyle.Single, 0.5, Color.Black);
            CompositeNode container = _paragraph.Parent;
            bool atStart = _anchor == null ? _paragraph.Children.Count == 0 : _paragraph.Children.IndexOf(_anchor) == 0;
            if (atStart)
            {
                container.InsertBefore(table, _paragraph);
            }
            else
            {
                Paragraph after = _paragraph.CloneFormatOnly(Document);
                MoveRest(_paragraph, _anchor, after);
                container.InsertAfter(after, _paragraph);
                container.InsertAfter(table, _paragraph);
                _paragraph = after;
            }
            _afterTable = _paragraph;
            _table = table;
            _row = null;
            return table;
        }

        /// <summary>
        /// Adds a cell to the current row (a new row after EndRow); it starts with the builder's
        /// cell format.
        /// </summary>
        public Cell InsertCell()
        {
            if (_table == null)
            {
                StartTable();
            }
            if (_row == null)
            {
                _row = new Row(Document);
                _table.AppendChild(_row);
            }
            var cell = new Cell(Document);
            _cellFormat.Link(null);
            _cellFormat.CopyTo(cell.CellFormat);
            var paragraph = new Paragraph(Document);
            paragraph.ParagraphBreakFont.CopyFrom(_font);
            cell.AppendChild(paragraph);
            _row.AppendChild(cell);
            MoveTo(paragraph, null);
            return cell;
        }

        public Row EndRow()
        {
            Row row = _row;
            _row = null;
            _cellFormat.Link(null);
            return row;
        }

        public Table EndTable()
        {
            EndRow();
            Table table = _table;
            _table = null;
            if (_afterTable != null)
            {
                MoveTo(_afterTable, _afterTable.Children.FirstOrDefault());
            }
            return table;
        }

        private void MoveTo(Paragraph paragraph, Node anchor)
        {
            _paragraph = paragraph;
            _anchor = anchor;
            _cellFormat.Link(paragraph.Ancestors().OfType<Cell>().FirstOrDefault()?.CellFormat);
        }

        private void ValidateAnchor()
        {
            if (_anchor != null && _anchor.Parent != _paragraph)
            {
                _anchor = null;
            }
        }

        private void Insert(Node node)
        {
            ValidateAnchor();
            _paragraph.InsertBefore(node, _anchor);
        }

        private static void MoveRest(Paragraph from, Node start, Paragraph to)
        {
            if (start == null || start.Parent != from)
            {
                return;
            }
            int index = from.Children.IndexOf(start);
            foreach (Node n in from.Children.Skip(index).ToList())
            {
                to.AppendChild(n);
            }
        }
    }
}
