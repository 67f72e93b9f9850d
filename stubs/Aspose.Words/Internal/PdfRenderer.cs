// Stand-in for Aspose.Words, written from the callers in this tree; not the vendor's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Aspose.Words.Drawing;
using Aspose.Words.Fields;
using Aspose.Words.Saving;
using Aspose.Words.Tables;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace Aspose.Words.Internal
{
    /// <summary>
    /// Lays the document out on pages and draws it with PDFsharp: paragraphs wrap at spaces,
    /// table rows are kept whole on a page, each page gets its section's header and footer (or the
    /// last one before it), and PAGE / NUMPAGES fields show the page number and count. Text whose
    /// characters all exist in WinAnsi is written with a WinAnsi font, so it stays readable in an
    /// uncompressed file; other text is written as Unicode glyphs.
    /// </summary>
    internal sealed class PdfRenderer
    {
        private const string WinAnsiUpper = "\u20AC\u201A\u0192\u201E\u2026\u2020\u2021\u02C6\u2030\u0160\u2039\u0152\u017D\u2018\u2019\u201C\u201D\u2022\u2013\u2014\u02DC\u2122\u0161\u203A\u0153\u017E\u0178";

        private readonly Document _doc;
        private readonly PdfSaveOptions _options;
        private readonly XGraphics _measure;
        private readonly Dictionary<string, XFont> _fonts = new Dictionary<string, XFont>();
        private readonly Dictionary<XFont, double> _spaces = new Dictionary<XFont, double>();
        private readonly Dictionary<byte[], XImage> _images = new Dictionary<byte[], XImage>();
        private readonly List<PageLayout> _pages = new List<PageLayout>();
        private DrawContext _layoutContext;

        internal PdfRenderer(Document doc, PdfSaveOptions options)
        {
            FontFiles.Install();
            _doc = doc;
            _options = options;
            _measure = XGraphics.CreateMeasureContext(new XSize(2000, 2000), XGraphicsUnit.Point, XPageDirection.Downwards, null);
        }

        internal int CountPages()
        {
            Paginate();
            return _pages.Count;
        }

        internal PdfDocument Render()
        {
            Paginate();
            var pdf = new PdfDocument();
            pdf.Options.CompressContentStreams = _options.TextCompression != PdfTextCompression.None;
            for (int i = 0; i < _pages.Count; i++)
            {
                PageLayout layout = _pages[i];
                PageSetup setup = layout.Setup;
                PdfPage page = pdf.AddPage();
                page.Width = XUnit.FromPoint(setup.PageWidth);
                page.Height = XUnit.FromPoint(setup.PageHeight);
                var context = new DrawContext(i + 1, _pages.Count);
                _layoutContext = context;
                using (XGraphics g = XGraphics.FromPdfPage(page))
                {
                    double width = BodyWidth(setup);
                    if (layout.Header != null)
                    {
                        DrawStack(g, LayoutBlocks(layout.Header.Children, width), setup.LeftMargin, setup.HeaderDistance, context);
                    }
                    if (layout.Footer != null)
                    {
                        List<Atom> footer = LayoutBlocks(layout.Footer.Children, width);
                        DrawStack(g, footer, setup.LeftMargin, setup.PageHeight - setup.FooterDistance - footer.Sum(a => a.Height), context);
                    }
                    foreach (Placed placed in layout.Items)
                    {
                        placed.Atom.Draw(g, placed.X, placed.Y, context);
                    }
                }
                _layoutContext = null;
            }
            return pdf;
        }

        private void Paginate()
        {
            _pages.Clear();
            HeaderFooter header = null;
            HeaderFooter footer = null;
            PageLayout page = null;
            double y = 0;
            foreach (Section section in _doc.Sections)
            {
                header = section.Header ?? header;
                footer = section.Footer ?? footer;
                if (page == null || section.PageSetup.SectionStart == SectionStart.NewPage)
                {
                    page = NewPage(section.PageSetup, header, footer);
                    y = page.BodyTop;
                }
                List<Atom> atoms = section.Body == null ? new List<Atom>() : LayoutBlocks(section.Body.Children, BodyWidth(page.Setup));
                foreach (Atom atom in atoms)
                {
                    // Rows and lines are placed whole, so a table row taller than the body space
                    // is put at the top of a new page and not split, whereas Aspose.Words by
                    // default lets a row break across pages.
                    if (y + atom.Height > page.BodyBottom && y > page.BodyTop + 0.01)
                    {
                        page = NewPage(page.Setup, header, footer);
                        y = page.BodyTop;
                    }
                    page.Items.Add(new Placed(atom, page.Setup.LeftMargin, y));
                    y += atom.Height;
                }
            }
            if (page == null)
            {
                NewPage(new PageSetup(), null, null);
            }
        }

        private PageLayout NewPage(PageSetup setup, HeaderFooter header, HeaderFooter footer)
        {
            var page = new PageLayout(setup, header, footer);
            double width = BodyWidth(setup);
            page.BodyTop = setup.TopMargin;
            page.BodyBottom = setup.PageHeight - setup.BottomMargin;
            if (header != null)
            {
                page.BodyTop = Math.Max(page.BodyTop, setup.HeaderDistance + LayoutBlocks(header.Children, width).Sum(a => a.Height) + 6);
            }
            if (footer != null)
            {
                page.BodyBottom = Math.Min(page.BodyBottom, setup.PageHeight - setup.FooterDistance - LayoutBlocks(footer.Children, width).Sum(a => a.Height) - 6);
            }
            _pages.Add(page);
            return page;
        }

        private static double BodyWidth(PageSetup setup)
        {
            return Math.Max(setup.PageWidth - setup.LeftMargin - setup.RightMargin, 20);
        }

        private static void DrawStack(XGraphics g, List<Atom> atoms, double x, double y, DrawContext context)
        {
            foreach (Atom atom in atoms)
            {
                atom.Draw(g, x, y, context);
                y += atom.Height;
            }
        }

        private List<Atom> LayoutBlocks(IEnumerable<Node> blocks, double width)
        {
            var atoms = new List<Atom>();
            foreach (Node block in blocks)
            {
                if (block is Paragraph paragraph)
                {
                    atoms.AddRange(LayoutParagraph(paragraph, width));
                }
                else if (block is Table table)
                {
                    atoms.AddRange(LayoutTable(table, width));
                }
            }
            return atoms;
        }

        private List<Atom> LayoutParagraph(Paragraph paragraph, double width)
        {
            double available = Math.Max(width - paragraph.LeftIndent, 10);
            var tokens = new List<Token>();
            foreach (Node node in paragraph.Children)
            {
                switch (node)
                {
                    case Run run:
                        string[] segments = run.Text.Split('\n');
                        for (int i = 0; i < segments.Length; i++)
                        {
                            if (i > 0) tokens.Add(Token.Break);
                            foreach (Match word in Regex.Matches(segments[i], @"\S+\s*|\s+"))
                            {
                                tokens.Add(TextToken(word.Value, run.Font, null));
                            }
                        }
                        break;
                    // Only PAGE, NUMPAGES and merge fields give text in this stub; any other field
                    // leaves nothing on the page, whereas Aspose.Words draws the field's result.
                    case FieldStart field:
                        string keyword = field.Keyword;
                        if (keyword == "PAGE" || keyword == "NUMPAGES")
                        {
                            // Headers and footers are laid out again for each page, with its numbers.
                            int number = _layoutContext == null ? 99 : keyword == "PAGE" ? _layoutContext.Page : _layoutContext.Pages;
                            tokens.Add(TextToken(number.ToString(CultureInfo.InvariantCulture), field.Font, keyword));
                        }
                        else if (field.IsMergeField)
                        {
                            tokens.Add(TextToken(field.DisplayText, field.Font, null));
                        }
                        break;
                    case Shape shape:
                        double w = shape.Width;
                        double h = shape.Height;
                        double scale = Math.Min(1, Math.Min(available / Math.Max(w, 1), 700 / Math.Max(h, 1)));
                        tokens.Add(new Token { Shape = shape, Width = w * scale, CoreWidth = w * scale, Height = h * scale });
                        break;
                }
            }

            var lines = new List<LineAtom>();
            var line = new LineAtom();
            double x = 0;
            foreach (Token token in tokens)
            {
                if (token == Token.Break)
                {
                    lines.Add(line);
                    line = new LineAtom();
                    x = 0;
                    continue;
                }
                if (line.Pieces.Count > 0 && x + token.CoreWidth > available)
                {
                    lines.Add(line);
                    line = new LineAtom();
                    x = 0;
                    if (token.Shape == null && token.Text.Trim().Length == 0) continue;
                }
                if (token.Shape == null && token.CoreWidth > available && token.Field == null)
                {
                    foreach (Token part in Split(token, available))
                    {
                        if (line.Pieces.Count > 0 && x + part.CoreWidth > available)
                        {
                            lines.Add(line);
                            line = new LineAtom();
                            x = 0;
                        }
                        line.Pieces.Add(new Piece(part, x));
                        x += part.Width;
                    }
                    continue;
                }
                line.Pieces.Add(new Piece(token, x));
                x += token.Width;
            }
            lines.Add(line);

            foreach (LineAtom l in lines)
            {
                Finish(l, paragraph, available);
            }
            lines[0].Height += paragraph.SpaceBefore;
            lines[0].Baseline += paragraph.SpaceBefore;
            lines[lines.Count - 1].Height += paragraph.SpaceAfter;
            return lines.Cast<Atom>().ToList();
        }

        /// <summary>
        /// Cuts a word wider than the line into pieces that fit.
        /// </summary>
        private IEnumerable<Token> Split(Token token, double available)
        {
            string rest = token.Text;
            while (rest.Length > 0)
            {
                int take = 1;
                while (take < rest.Length && Measure(rest.Substring(0, take + 1).TrimEnd(), token.Font) <= available) take++;
                yield return TextToken(rest.Substring(0, take), token.Source, null);
                rest = rest.Substring(take);
            }
        }

        private void Finish(LineAtom line, Paragraph paragraph, double available)
        {
            double ascent = 0;
            double descent = 0;
            if (line.Pieces.Count == 0)
            {
                XFont font = FontFor(paragraph.ParagraphBreakFont, true, out double unusedShift);
                Metrics(font, out ascent, out descent);
            }
            foreach (Piece piece in line.Pieces)
            {
                if (piece.Token.Shape != null)
                {
                    ascent = Math.Max(ascent, piece.Token.Height);
                }
                else
                {
                    Metrics(piece.Token.Font, out double a, out double d);
                    ascent = Math.Max(ascent, a - Math.Min(0, piece.Token.Shift));
                    descent = Math.Max(descent, d + Math.Max(0, piece.Token.Shift));
                }
            }
            line.Baseline = ascent;
            line.Height = ascent + descent;

            double used = 0;
            if (line.Pieces.Count > 0)
            {
                Piece last = line.Pieces[line.Pieces.Count - 1];
                used = last.X + last.Token.CoreWidth;
            }
            // Only Center and Right move the line, so Justify lines are drawn left-aligned here,
            // whereas Aspose.Words spreads the words of justified lines other than the last across
            // the width.
            double offset = paragraph.LeftIndent;
            if (paragraph.Alignment == ParagraphAlignment.Center) offset += Math.Max(0, (available - used) / 2);
            if (paragraph.Alignment == ParagraphAlignment.Right) offset += Math.Max(0, available - used);

            // Neighbouring words in one font are drawn as one string, so phrases stay whole in the file.
            var merged = new List<Piece>();
            foreach (Piece piece in line.Pieces)
            {
                piece.X += offset;
                Piece previous = merged.LastOrDefault();
                if (previous != null && previous.CanJoin(piece))
                {
                    previous.Text += piece.Text;
                }
                else
                {
                    merged.Add(piece);
                }
            }
            line.Pieces.Clear();
            line.Pieces.AddRange(merged);
            line.Renderer = this;
        }

        private List<Atom> LayoutTable(Table table, double width)
        {
            List<Row> rows = table.Children.OfType<Row>().ToList();
            var atoms = new List<Atom>();
            if (rows.Count == 0)
            {
                return atoms;
            }
            PreferredWidth preferred = table.PreferredWidth;
            double tableWidth = preferred.IsPercent ? width * preferred.Value / 100 : preferred.IsAuto ? width : Math.Min(preferred.Value, width);
            int columns = Math.Max(1, rows.Max(r => r.Children.OfType<Cell>().Sum(c => Math.Max(1, c.ColSpan))));
            var widths = new double?[columns];
            foreach (Row row in rows)
            {
                int c = 0;
                foreach (Cell cell in row.Children.OfType<Cell>())
                {
                    PreferredWidth w = cell.CellFormat.Width;
                    if (cell.ColSpan <= 1 && c < columns && widths[c] == null && !w.IsAuto)
                    {
                        widths[c] = w.IsPercent ? tableWidth * w.Value / 100 : w.Value;
                    }
                    c += Math.Max(1, cell.ColSpan);
                }
            }
            double fixedWidth = widths.Where(w => w.HasValue).Sum(w => w.Value);
            int open = widths.Count(w => !w.HasValue);
            double[] columnWidths = widths.Select(w => w ?? Math.Max((tableWidth - fixedWidth) / Math.Max(open, 1), 12)).ToArray();
            double total = columnWidths.Sum();
            if (total > tableWidth)
            {
                columnWidths = columnWidths.Select(w => w * tableWidth / total).ToArray();
            }

            for (int r = 0; r < rows.Count; r++)
            {
                var atom = new RowAtom(table, r == 0, r == rows.Count - 1);
                List<Cell> cells = rows[r].Children.OfType<Cell>().ToList();
                double x = 0;
                int c = 0;
                for (int i = 0; i < cells.Count && c < columns; i++)
                {
                    Cell cell = cells[i];
                    int span = Math.Min(Math.Max(1, cell.ColSpan), columns - c);
                    if (i == cells.Count - 1) span = columns - c;
                    double w = columnWidths.Skip(c).Take(span).Sum();
                    CellFormat f = cell.CellFormat;
                    List<Atom> content = LayoutBlocks(cell.Children, Math.Max(w - f.LeftPadding - f.RightPadding, 4));
                    atom.Cells.Add(new CellBox(cell, x, w, content));
                    atom.Height = Math.Max(atom.Height, content.Sum(a => a.Height) + f.TopPadding + f.BottomPadding);
                    x += w;
                    c += span;
                }
                atoms.Add(atom);
            }
            return atoms;
        }

        private Token TextToken(string text, Font font, string field)
        {
            XFont xfont = FontFor(font, IsWinAnsi(text), out double shift);
            string core = text.TrimEnd();
            double coreWidth = Measure(core, xfont);
            return new Token
            {
                Text = text,
                Source = font,
                Font = xfont,
                Shift = shift,
                Field = field,
                CoreWidth = coreWidth,
                Width = coreWidth + (text.Length - core.Length) * SpaceWidth(xfont),
                Brush = font.Color.IsEmpty ? XBrushes.Black : new XSolidBrush(XColor.FromArgb(font.Color.R, font.Color.G, font.Color.B)),
                Underline = font.Underline
            };
        }

        private XFont FontFor(Font font, bool winAnsi, out double shift)
        {
            Font normal = _doc.Styles.Normal.Font;
            string name = font.Name ?? normal.Name ?? "Arial";
            double size = font.Size > 0 ? font.Size : normal.Size > 0 ? normal.Size : 10;
            shift = 0;
            if (font.Superscript || font.Subscript)
            {
                shift = font.Superscript ? -size * 0.33 : size * 0.15;
                size *= 0.65;
            }
            XFontStyleEx style = (font.Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular) | (font.Italic ? XFontStyleEx.Italic : XFontStyleEx.Regular);
            string key = string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}|{3}", name, size, (int)style, winAnsi);
            if (!_fonts.TryGetValue(key, out XFont xfont))
            {
                var options = new XPdfFontOptions(winAnsi ? PdfFontEncoding.WinAnsi : PdfFontEncoding.Unicode,
                    _options.EmbedFullFonts ? PdfFontEmbedding.EmbedCompleteFontFile : PdfFontEmbedding.TryComputeSubset);
                _fonts[key] = xfont = new XFont(name, size, style, options);
            }
            return xfont;
        }

        private double Measure(string text, XFont font)
        {
            return text.Length == 0 ? 0 : _measure.MeasureString(text, font).Width;
        }

        private double SpaceWidth(XFont font)
        {
            if (!_spaces.TryGetValue(font, out double width))
            {
                _spaces[font] = width = Math.Max(Measure("n n", font) - Measure("nn", font), font.Size * 0.25);
            }
            return width;
        }

        private static void Metrics(XFont font, out double ascent, out double descent)
        {
            double height = font.GetHeight();
            double a = Math.Abs((double)font.Metrics.Ascent);
            double d = Math.Abs((double)font.Metrics.Descent);
            ascent = a + d > 0 ? height * a / (a + d) : height * 0.8;
            descent = height - ascent;
        }

        private static bool IsWinAnsi(string text)
        {
            foreach (char c in text)
            {
                bool ok = (c >= 0x20 && c < 0x7F) || (c >= 0xA0 && c <= 0xFF) || WinAnsiUpper.IndexOf(c) >= 0 || c == '\t';
                if (!ok) return false;
            }
            return true;
        }

        private XImage Image(Shape shape)
        {
            if (!_images.TryGetValue(shape.ImageBytes, out XImage image))
            {
                try
                {
                    image = XImage.FromStream(new MemoryStream(shape.ImageBytes));
                }
                catch (Exception)
                {
                    image = null;
                }
                _images[shape.ImageBytes] = image;
            }
            return image;
        }

        private static void Line(XGraphics g, Border border, double x1, double y1, double x2, double y2)
        {
            // Every style other than None is drawn as one solid line of the border's width,
            // whereas Aspose.Words draws double, dotted and other styles in their own pattern.
            if (border.LineStyle == LineStyle.None)
            {
                return;
            }
            var color = border.Color.IsEmpty ? XColors.Black : XColor.FromArgb(border.Color.R, border.Color.G, border.Color.B);
            g.DrawLine(new XPen(color, Math.Max(border.Width, 0.1)), x1, y1, x2, y2);
        }

        private sealed class DrawContext
        {
            internal DrawContext(int page, int pages)
            {
                Page = page;
                Pages = pages;
            }

            internal int Page { get; }

            internal int Pages { get; }
        }

        private sealed class PageLayout
        {
            internal PageLayout(PageSetup setup, HeaderFooter header, HeaderFooter footer)
            {
                Setup = setup;
                Header = header;
                Footer = footer;
            }

            internal PageSetup Setup { get; }

            internal HeaderFooter Header { get; }

            internal HeaderFooter Footer { get; }

            internal double BodyTop { get; set; }

            internal double BodyBottom { get; set; }

            internal List<Placed> Items { get; } = new List<Placed>();
        }

        private sealed class Placed
        {
            internal Placed(Atom atom, double x, double y)
            {
                Atom = atom;
                X = x;
                Y = y;
            }

            internal Atom Atom { get; }

            internal double X { get; }

            internal double Y { get; }
        }

        private sealed class Token
        {
            internal static readonly Token Break = new Token();

            internal string Text = string.Empty;
            internal Font Source;
            internal XFont Font;
            internal XBrush Brush;
            internal double Shift;
            internal bool Underline;
            internal string Field;
            internal Shape Shape;
            internal double Width;
            internal double CoreWidth;
            internal double Height;
        }

        private sealed class Piece
        {
            internal Piece(Token token, double x)
            {
                Token = token;
                X = x;
                Text = token.Text;
            }

            internal Token Token { get; }

            internal double X { get; set; }

            internal string Text { get; set; }

            internal bool CanJoin(Piece next)
            {
                Token a = Token;
                Token b = next.Token;
                return a.Shape == null && b.Shape == null && a.Field == null && b.Field == null && a.Font == b.Font
                       && a.Shift == b.Shift && a.Underline == b.Underline && SameBrush(a.Brush, b.Brush);
            }

            private static bool SameBrush(XBrush a, XBrush b)
            {
                return a == b || (a is XSolidBrush sa && b is XSolidBrush sb && sa.Color == sb.Color);
            }
        }

        private abstract class Atom
        {
            internal double Height;

            internal abstract void Draw(XGraphics g, double x, double y, DrawContext context);
        }

        private sealed class LineAtom : Atom
        {
            internal readonly List<Piece> Pieces = new List<Piece>();
            internal double Baseline;
            internal PdfRenderer Renderer;

            internal override void Draw(XGraphics g, double x, double y, DrawContext context)
            {
                double baseline = y + Baseline;
                foreach (Piece piece in Pieces)
                {
                    Token t = piece.Token;
                    if (t.Shape != null)
                    {
                        XImage image = Renderer.Image(t.Shape);
                        if (image != null) g.DrawImage(image, x + piece.X, baseline - t.Height, t.Width, t.Height);
                        continue;
                    }
                    string text = t.Field == "PAGE" ? context.Page.ToString(CultureInfo.InvariantCulture)
                        : t.Field == "NUMPAGES" ? context.Pages.ToString(CultureInfo.InvariantCulture)
                        : piece.Text.TrimEnd();
                    if (text.Length == 0) continue;
                    g.DrawString(text, t.Font, t.Brush, x + piece.X, baseline + t.Shift, XStringFormats.BaseLineLeft);
                    if (t.Underline)
                    {
                        double width = g.MeasureString(text, t.Font).Width;
                        var pen = new XPen(t.Brush is XSolidBrush solid ? solid.Color : XColors.Black, Math.Max(t.Font.Size / 18, 0.4));
                        g.DrawLine(pen, x + piece.X, baseline + t.Shift + 1.5, x + piece.X + width, baseline + t.Shift + 1.5);
                    }
                }
            }
        }

        private sealed class CellBox
        {
            internal CellBox(Cell cell, double x, double width, List<Atom> content)
            {
                Cell = cell;
                X = x;
                Width = width;
                Content = content;
            }

            internal Cell Cell { get; }

            internal double X { get; }

            internal double Width { get; }

            internal List<Atom> Content { get; }
        }

        private sealed class RowAtom : Atom
        {
            private readonly Table _table;
            private readonly bool _first;
            private readonly bool _last;

            internal RowAtom(Table table, bool first, bool last)
            {
                _table = table;
                _first = first;
                _last = last;
            }

            internal List<CellBox> Cells { get; } = new List<CellBox>();

            internal override void Draw(XGraphics g, double x, double y, DrawContext context)
            {
                foreach (CellBox box in Cells)
                {
                    System.Drawing.Color shade = box.Cell.CellFormat.Shading.BackgroundPatternColor;
                    if (!shade.IsEmpty && shade.A > 0)
                    {
                        g.DrawRectangle(new XSolidBrush(XColor.FromArgb(shade.R, shade.G, shade.B)), x + box.X, y, box.Width, Height);
                    }
                    double cy = y + box.Cell.CellFormat.TopPadding;
                    foreach (Atom atom in box.Content)
                    {
                        atom.Draw(g, x + box.X + box.Cell.CellFormat.LeftPadding, cy, context);
                        cy += atom.Height;
                    }
                }
                if (Cells.Count == 0)
                {
                    return;
                }
                double right = x + Cells[Cells.Count - 1].X + Cells[Cells.Count - 1].Width;
                Line(g, _table.Borders[(int)(_first ? BorderType.Top : BorderType.Horizontal)], x, y, right, y);
                if (_last)
                {
                    Line(g, _table.Borders[(int)BorderType.Bottom], x, y + Height, right, y + Height);
                }
                for (int i = 0; i < Cells.Count; i++)
                {
                    Line(g, _table.Borders[(int)(i == 0 ? BorderType.Left : BorderType.Vertical)], x + Cells[i].X, y, x + Cells[i].X, y + Height);
                }
                Line(g, _table.Borders[(int)BorderType.Right], right, y, right, y + Height);
            }
        }
    }
}
