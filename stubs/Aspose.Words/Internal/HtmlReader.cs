// Stand-in for Aspose.Words, written from the callers in this tree; not the vendor's code.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Aspose.Words.Fields;
using Aspose.Words.Tables;

namespace Aspose.Words.Internal
{
    /// <summary>
    /// Reads HTML into the document model: whole documents in the stand-in's form (README.md) and
    /// the fragments given to InsertHtml. It is forgiving about unclosed tags, as HTML from a
    /// database often is.
    /// </summary>
    internal sealed class HtmlReader
    {
        private static readonly HashSet<string> VoidTags = new HashSet<string>
        {
            "br", "img", "hr", "meta", "link", "input", "col", "area", "base", "wbr", "param", "source"
        };

        private static readonly HashSet<string> BlockTags = new HashSet<string>
        {
            "p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "li", "ul", "ol", "dl", "dt", "dd", "blockquote", "center",
            "pre", "address", "table", "tr", "td", "th", "body", "html", "section", "article", "header", "footer"
        };

        private readonly DocumentBase _doc;
        private readonly bool _wholeDocument;
        private readonly List<Frame> _frames = new List<Frame>();
        private CompositeNode _container;
        private Section _section;
        private Paragraph _paragraph;
        private Font _font;
        private ParagraphAlignment _align;
        private double _indent;
        private bool _pre;
        private bool _inHead;
        private Table _table;
        private Row _row;
        private bool _lastSpace = true;
        private string _skipTag;
        private int _skipDepth;

        private HtmlReader(DocumentBase doc, CompositeNode root, Font font, bool wholeDocument)
        {
            _doc = doc;
            _container = root;
            _font = font;
            _wholeDocument = wholeDocument;
        }

        /// <summary>
        /// Fills an empty document from a whole HTML page.
        /// </summary>
        internal static void Load(Document doc, string html)
        {
            var reader = new HtmlReader(doc, doc, new Font(), true);
            reader.Read(html);
            if (doc.FirstSection == null)
            {
                reader.EnsureContainer();
            }
            foreach (Section section in doc.Sections)
            {
                if (section.Body == null)
                {
                    section.AppendChild(new Body(doc));
                }
            }
            FixUp(doc);
        }

        /// <summary>
        /// Reads an HTML fragment into detached paragraphs and tables of the document.
        /// </summary>
        internal static List<Node> Parse(DocumentBase doc, string html, Font baseFont)
        {
            var holder = new Body(doc);
            var reader = new HtmlReader(doc, holder, baseFont, false);
            reader.Read(html);
            FixUp(holder);
            List<Node> blocks = holder.Children.ToList();
            holder.Children.Clear();
            blocks.ForEach(b => b.Parent = null);
            return blocks;
        }

        private static void FixUp(CompositeNode root)
        {
            foreach (CompositeNode container in root.Descendants().OfType<CompositeNode>().Where(n => n is Cell || n is Body).ToList())
            {
                if (container.Children.Count == 0)
                {
                    container.AppendChild(new Paragraph(root.Doc));
                }
            }
        }

        private void Read(string html)
        {
            foreach (Token token in Tokenize(html))
            {
                if (_skipTag != null)
                {
                    if (token.Name == _skipTag && token.Kind == TokenKind.Start && !token.SelfClosing) _skipDepth++;
                    if (token.Name == _skipTag && token.Kind == TokenKind.End && --_skipDepth == 0) _skipTag = null;
                    continue;
                }
                switch (token.Kind)
                {
                    case TokenKind.Text:
                        AddText(token.Text);
                        break;
                    case TokenKind.Start:
                        StartTag(token);
                        break;
                    case TokenKind.End:
                        EndTag(token.Name);
                        break;
                }
            }
        }

        private void StartTag(Token token)
        {
            string name = token.Name;
            if (name == "head" || name == "title")
            {
                if (!token.SelfClosing)
                {
                    PushFrame(name);
                    _inHead = true;
                }
                return;
            }
            if (_inHead && name != "body")
            {
                return;
            }

            string code = token.Attr("data-code");
            if (code != null)
            {
                EnsureParagraph();
                Font fieldFont = _font.Clone();
                ApplyStyle(token, fieldFont, false);
                _paragraph.AppendChild(new FieldStart(_doc, code, fieldFont));
                _lastSpace = false;
                if (!token.SelfClosing && !VoidTags.Contains(name))
                {
                    _skipTag = name;
                    _skipDepth = 1;
                }
                return;
            }

            switch (name)
            {
                case "br":
                    EnsureParagraph();
                    _paragraph.AppendChild(new Run(_doc, "\n", _font.Clone()));
                    _lastSpace = true;
                    return;
                case "img":
                    AddImage(token);
                    return;
                case "hr":
                    // An hr element only ends the current paragraph in this stub. Aspose.Words
                    // instead imports it as a horizontal rule shape.
                    _paragraph = null;
                    return;
            }
            if (VoidTags.Contains(name))
            {
                return;
            }

            switch (name)
            {
                case "p":
                    AutoClose(new[] { "p" }, new[] { "div", "td", "th", "li", "body", "table", "blockquote" });
                    break;
                case "li":
                    AutoClose(new[] { "li" }, new[] { "ul", "ol" });
                    break;
                case "td":
                case "th":
                    AutoClose(new[] { "td", "th" }, new[] { "tr", "table" });
                    break;
                case "tr":
                    AutoClose(new[] { "tr", "td", "th" }, new[] { "table" });
                    break;
            }

            PushFrame(name);
            if (BlockTags.Contains(name))
            {
                _paragraph = null;
            }
            string cssClass = " " + (token.Attr("class") ?? string.Empty) + " ";

            switch (name)
            {
                case "body":
                    _inHead = false;
                    ApplyStyle(token, _wholeDocument ? _doc.Styles.Normal.Font : _font, false);
                    return;
                case "div":
                    if (_wholeDocument && cssClass.Contains(" section "))
                    {
                        StartSection(token);
                        return;
                    }
                    if (_wholeDocument && _section != null && (cssClass.Contains(" header ") || cssClass.Contains(" footer ")))
                    {
                        var headerFooter = new HeaderFooter(_doc, cssClass.Contains(" header "));
                        _section.AppendChild(headerFooter);
                        _container = headerFooter;
                        ApplyStyle(token, _font, true);
                        return;
                    }
                    break;
                case "b":
                case "strong":
                    _font.Bold = true;
                    break;
                case "i":
                case "em":
                case "cite":
                    _font.Italic = true;
                    break;
                case "u":
                case "ins":
                    _font.Underline = true;
                    break;
                case "sup":
                    _font.Superscript = true;
                    break;
                case "sub":
                    _font.Subscript = true;
                    break;
                case "font":
                    ApplyFontTag(token);
                    break;
                // Headings get only bold and, for h1 to h3, a fixed size here, and h4 to h6 keep
                // the current size. Aspose.Words instead gives headings the built-in Heading 1 to
                // Heading 6 paragraph styles.
                case "h1":
                case "h2":
                case "h3":
                case "h4":
                case "h5":
                case "h6":
                    _font.Bold = true;
                    if (name == "h1") _font.Size = 16;
                    if (name == "h2") _font.Size = 14;
                    if (name == "h3") _font.Size = 12;
                    break;
                case "center":
                    _align = ParagraphAlignment.Center;
                    break;
                case "pre":
                    _pre = true;
                    break;
                case "ul":
                case "ol":
                    _indent += 14;
                    break;
                case "table":
                    StartTable(token);
                    break;
                case "tr":
                    if (_table != null)
                    {
                        _row = new Row(_doc);
                        _table.AppendChild(_row);
                    }
                    break;
                case "td":
                case "th":
                    StartCell(token, name == "th");
                    break;
            }

            ApplyStyle(token, _font, true);
            string align = token.Attr("align");
            if (align != null && name != "table" && name != "img")
            {
                _align = ParseAlign(align, _align);
            }

            switch (name)
            {
                case "p":
                case "h1":
                case "h2":
                case "h3":
                case "h4":
                case "h5":
                case "h6":
                case "dt":
                case "dd":
                case "pre":
                case "li":
                    EnsureParagraph();
                    Dictionary<string, string> style = Style(token);
                    _paragraph.SpaceBefore = Length(style, "margin-top", 0);
                    _paragraph.SpaceAfter = Length(style, "margin-bottom", 0);
                    string markFont = token.Attr("data-font");
                    if (markFont != null)
                    {
                        var mark = new Token(TokenKind.Start, "span");
                        mark.Attributes["style"] = markFont;
                        _paragraph.ParagraphBreakFont.ClearFormatting();
                        ApplyStyle(mark, _paragraph.ParagraphBreakFont, false);
                    }
                    // List items get their bullet or number as a plain text run, plus the left
                    // indent added by ul or ol. Aspose.Words imports ul and ol as real list
                    // formatting, so the paragraphs made by this stub belong to no list.
                    if (name == "li")
                    {
                        Frame list = _frames.LastOrDefault(f => f.Tag == "ul" || f.Tag == "ol");
                        string bullet = list != null && list.Tag == "ol"
                            ? (++list.ListItems).ToString(CultureInfo.InvariantCulture) + ". "
                            : "\u2022 ";
                        _paragraph.AppendChild(new Run(_doc, bullet, _font.Clone()));
                    }
                    break;
            }
        }

        private void EndTag(string name)
        {
            int index = _frames.FindLastIndex(f => f.Tag == name);
            if (index < 0)
            {
                return;
            }
            bool block = false;
            for (int i = _frames.Count - 1; i >= index; i--)
            {
                Frame frame = _frames[i];
                block |= BlockTags.Contains(frame.Tag);
                _font = frame.Font;
                _align = frame.Align;
                _indent = frame.Indent;
                _pre = frame.Pre;
                _inHead = frame.InHead;
                _container = frame.Container;
                _section = frame.Section;
                _table = frame.Table;
                _row = frame.Row;
            }
            _frames.RemoveRange(index, _frames.Count - index);
            if (block)
            {
                _paragraph = null;
            }
        }

        private Frame PushFrame(string name)
        {
            var frame = new Frame
            {
                Tag = name,
                Font = _font,
                Align = _align,
                Indent = _indent,
                Pre = _pre,
                InHead = _inHead,
                Container = _container,
                Section = _section,
                Table = _table,
                Row = _row
            };
            _frames.Add(frame);
            _font = _font.Clone();
            return frame;
        }

        private void AutoClose(string[] closable, string[] stops)
        {
            for (int i = _frames.Count - 1; i >= 0; i--)
            {
                if (stops.Contains(_frames[i].Tag)) return;
                if (closable.Contains(_frames[i].Tag))
                {
                    EndTag(_frames[i].Tag);
                    return;
                }
            }
        }

        private void AddText(string text)
        {
            if (_inHead)
            {
                return;
            }
            if (_pre)
            {
                text = text.Replace("\r\n", "\n").Replace('\r', '\n');
            }
            else
            {
                text = Regex.Replace(text, "[ \t\r\n\f]+", " ");
            }
            if (_paragraph == null)
            {
                if (!_pre && text.Trim(' ').Length == 0) return;
                EnsureParagraph();
            }
            if (!_pre && _lastSpace)
            {
                text = text.TrimStart(' ');
            }
            if (text.Length == 0)
            {
                return;
            }
            _paragraph.AppendChild(new Run(_doc, text, _font.Clone()));
            _lastSpace = text.EndsWith(" ") || text.EndsWith("\n");
        }

        private void AddImage(Token token)
        {
            string src = token.Attr("src");
            if (string.IsNullOrEmpty(src))
            {
                return;
            }
            byte[] bytes = null;
            try
            {
                if (src.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
                {
                    int comma = src.IndexOf(',');
                    bytes = Convert.FromBase64String(src.Substring(comma + 1));
                }
                else
                {
                    // Only data URIs and local file paths yield an image in this stub, and an http
                    // or https src is dropped without notice. Aspose.Words by default tries to
                    // fetch such images.
                    string path = src.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(src).LocalPath : src;
                    if (File.Exists(path)) bytes = File.ReadAllBytes(path);
                }
            }
            catch (FormatException)
            {
                return;
            }
            if (bytes == null)
            {
                return;
            }
            Dictionary<string, string> style = Style(token);
            double width = Length(style, "width", -1);
            double height = Length(style, "height", -1);
            if (width < 0 && token.Attr("width") != null) width = ParseLength(token.Attr("width"), "px", -1);
            if (height < 0 && token.Attr("height") != null) height = ParseLength(token.Attr("height"), "px", -1);
            var shape = Pictures.FromBytes(_doc, bytes, width, height);
            if (shape != null)
            {
                EnsureParagraph();
                _paragraph.AppendChild(shape);
                _lastSpace = false;
            }
        }

        private void StartSection(Token token)
        {
            _section = new Section(_doc);
            string page = token.Attr("data-page");
            if (page != null)
            {
                double[] v = page.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                PageSetup p = _section.PageSetup;
                if (v.Length > 1) { p.PageWidth = v[0]; p.PageHeight = v[1]; }
                if (v.Length > 5) { p.TopMargin = v[2]; p.RightMargin = v[3]; p.BottomMargin = v[4]; p.LeftMargin = v[5]; }
                if (v.Length > 7) { p.HeaderDistance = v[6]; p.FooterDistance = v[7]; }
            }
            if (string.Equals(token.Attr("data-start"), "continuous", StringComparison.OrdinalIgnoreCase))
            {
                _section.PageSetup.SectionStart = SectionStart.Continuous;
            }
            var body = new Body(_doc);
            _section.AppendChild(body);
            _doc.AppendChild(_section);
            _container = body;
        }

        private void StartTable(Token token)
        {
            EnsureContainer();
            var table = new Table(_doc);
            string border = token.Attr("border");
            if (border != null && border != "0")
            {
                table.SetBorders(LineStyle.Single, 0.5, Color.Black);
            }
            string borders = token.Attr("data-borders");
            if (borders != null)
            {
                string[] parts = borders.Split(',');
                for (int i = 0; i < parts.Length && i < table.Borders.Length; i++)
                {
                    string[] p = parts[i].Trim().Split(' ');
                    LineStyle lineStyle = p[0].Equals("single", StringComparison.OrdinalIgnoreCase) ? LineStyle.Single : LineStyle.None;
                    double width = p.Length > 1 ? double.Parse(p[1], CultureInfo.InvariantCulture) : 0.5;
                    Color color = p.Length > 2 ? ParseColor(p[2]) : Color.Black;
                    table.Borders[i].Set(lineStyle, width, color.IsEmpty ? Color.Black : color);
                }
            }
            table.PreferredWidth = Width(token);
            _container.AppendChild(table);
            _table = table;
            _row = null;
        }

        private void StartCell(Token token, bool header)
        {
            if (_table == null)
            {
                return;
            }
            if (_row == null)
            {
                _row = new Row(_doc);
                _table.AppendChild(_row);
            }
            var cell = new Cell(_doc);
            // Only colspan is read in this stub, and rowspan is ignored. Aspose.Words merges cells
            // vertically for rowspan.
            if (int.TryParse(token.Attr("colspan"), out int span) && span > 1)
            {
                cell.ColSpan = span;
            }
            cell.CellFormat.Width = Width(token);
            Dictionary<string, string> style = Style(token);
            Color background = ParseColor(Value(style, "background-color") ?? Value(style, "background") ?? token.Attr("bgcolor"));
            cell.CellFormat.Shading.BackgroundPatternColor = background;
            if (style.TryGetValue("padding", out string padding))
            {
                double[] v = padding.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => ParseLength(s, "pt", 0)).ToArray();
                if (v.Length == 1) v = new[] { v[0], v[0], v[0], v[0] };
                if (v.Length == 2) v = new[] { v[0], v[1], v[0], v[1] };
                if (v.Length == 3) v = new[] { v[0], v[1], v[2], v[1] };
                cell.CellFormat.TopPadding = v[0];
                cell.CellFormat.RightPadding = v[1];
                cell.CellFormat.BottomPadding = v[2];
                cell.CellFormat.LeftPadding = v[3];
            }
            _row.AppendChild(cell);
            _container = cell;
            if (header)
            {
                _font.Bold = true;
                _align = ParagraphAlignment.Center;
            }
        }

        private void EnsureContainer()
        {
            if (_container == null || _container is Document)
            {
                StartSection(new Token(TokenKind.Start, "div"));
            }
        }

        private void EnsureParagraph()
        {
            if (_paragraph != null)
            {
                return;
            }
            EnsureContainer();
            var paragraph = new Paragraph(_doc) { Alignment = _align, LeftIndent = _indent };
            paragraph.ParagraphBreakFont.CopyFrom(_font);
            _container.AppendChild(paragraph);
            _paragraph = paragraph;
            _lastSpace = true;
        }

        private void ApplyFontTag(Token token)
        {
            string face = token.Attr("face");
            if (face != null) _font.Name = face.Split(',')[0].Trim().Trim('\'', '"');
            string color = token.Attr("color");
            if (color != null) _font.Color = ParseColor(color);
            if (int.TryParse(token.Attr("size"), out int size) && size >= 1 && size <= 7)
            {
                _font.Size = new[] { 7.5, 10, 12, 13.5, 18, 24, 36 }[size - 1];
            }
        }

        private void ApplyStyle(Token token, Font font, bool paragraphToo)
        {
            Dictionary<string, string> style = Style(token);
            if (style.Count == 0)
            {
                return;
            }
            string family = Value(style, "font-family");
            if (family != null) font.Name = family.Split(',')[0].Trim().Trim('\'', '"');
            string size = Value(style, "font-size");
            if (size != null)
            {
                double basis = font.Size > 0 ? font.Size : _doc.Styles.Normal.Font.Size;
                double points = size.EndsWith("em") || size.EndsWith("%")
                    ? basis * ParseLength(size.TrimEnd('m', 'e', '%'), "pt", 1) / (size.EndsWith("%") ? 100 : 1)
                    : ParseLength(size, "pt", 0);
                if (points > 0) font.Size = points;
            }
            string weight = Value(style, "font-weight");
            if (weight != null) font.Bold = weight == "bold" || weight == "bolder" || (int.TryParse(weight, out int w) && w >= 600);
            string fontStyle = Value(style, "font-style");
            if (fontStyle != null) font.Italic = fontStyle == "italic" || fontStyle == "oblique";
            string decoration = Value(style, "text-decoration");
            if (decoration != null) font.Underline = decoration.Contains("underline");
            string color = Value(style, "color");
            if (color != null) font.Color = ParseColor(color);
            string vertical = Value(style, "vertical-align");
            if (vertical == "super") font.Superscript = true;
            if (vertical == "sub") font.Subscript = true;
            string align = Value(style, "text-align");
            if (paragraphToo && align != null) _align = ParseAlign(align, _align);
        }

        private static PreferredWidth Width(Token token)
        {
            string width = Value(Style(token), "width") ?? token.Attr("width");
            if (string.IsNullOrEmpty(width))
            {
                return PreferredWidth.Auto;
            }
            if (width.EndsWith("%"))
            {
                return PreferredWidth.FromPercent(ParseLength(width.TrimEnd('%'), "pt", 100));
            }
            return PreferredWidth.FromPoints(ParseLength(width, "px", 0));
        }

        private static ParagraphAlignment ParseAlign(string value, ParagraphAlignment current)
        {
            switch (value.Trim().ToLowerInvariant())
            {
                case "center":
                    return ParagraphAlignment.Center;
                case "right":
                    return ParagraphAlignment.Right;
                case "left":
                // In this stub, justify maps to Left. Aspose.Words imports text-align: justify as
                // ParagraphAlignment.Justify.
                case "justify":
                    return ParagraphAlignment.Left;
                default:
                    return current;
            }
        }

        internal static Color ParseColor(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return Color.Empty;
            }
            value = value.Trim();
            Match rgb = Regex.Match(value, @"rgb\(\s*(\d+)\s*,\s*(\d+)\s*,\s*(\d+)\s*\)");
            if (rgb.Success)
            {
                return Color.FromArgb(int.Parse(rgb.Groups[1].Value), int.Parse(rgb.Groups[2].Value), int.Parse(rgb.Groups[3].Value));
            }
            if (Regex.IsMatch(value, "^[0-9a-fA-F]{6}$"))
            {
                value = "#" + value;
            }
            try
            {
                return ColorTranslator.FromHtml(value.Split(' ')[0]);
            }
            catch (Exception)
            {
                return Color.Empty;
            }
        }

        /// <summary>
        /// A length in points; a bare number counts in the given unit ("pt" or "px").
        /// </summary>
        private static double ParseLength(string value, string bareUnit, double fallback)
        {
            if (value == null)
            {
                return fallback;
            }
            value = value.Trim().ToLowerInvariant();
            double factor = bareUnit == "px" ? 0.75 : 1;
            if (value.EndsWith("pt")) { factor = 1; value = value.Substring(0, value.Length - 2); }
            else if (value.EndsWith("px")) { factor = 0.75; value = value.Substring(0, value.Length - 2); }
            else if (value.EndsWith("cm")) { factor = 72 / 2.54; value = value.Substring(0, value.Length - 2); }
            else if (value.EndsWith("mm")) { factor = 72 / 25.4; value = value.Substring(0, value.Length - 2); }
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number) ? number * factor : fallback;
        }

        private static double Length(Dictionary<string, string> style, string key, double fallback)
        {
            return style.TryGetValue(key, out string value) ? ParseLength(value, "pt", fallback) : fallback;
        }

        private static string Value(Dictionary<string, string> style, string key)
        {
            return style.TryGetValue(key, out string value) ? value : null;
        }

        private static Dictionary<string, string> Style(Token token)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string style = token.Attr("style");
            if (style == null)
            {
                return result;
            }
            foreach (string declaration in style.Split(';'))
            {
                int colon = declaration.IndexOf(':');
                if (colon > 0)
                {
                    string key = declaration.Substring(0, colon).Trim().ToLowerInvariant();
                    string value = declaration.Substring(colon + 1).Trim();
                    result[key] = key == "font-family" ? value : value.ToLowerInvariant();
                }
            }
            return result;
        }

        private static IEnumerable<Token> Tokenize(string html)
        {
            int i = 0;
            int n = html.Length;
            while (i < n)
            {
                if (html[i] != '<')
                {
                    int next = html.IndexOf('<', i);
                    if (next < 0) next = n;
                    yield return new Token(TokenKind.Text, null) { Text = WebUtility.HtmlDecode(html.Substring(i, next - i)) };
                    i = next;
                    continue;
                }
                if (string.CompareOrdinal(html, i, "<!--", 0, 4) == 0)
                {
                    int end = html.IndexOf("-->", i + 4, StringComparison.Ordinal);
                    i = end < 0 ? n : end + 3;
                    continue;
                }
                if (i + 1 < n && (html[i + 1] == '!' || html[i + 1] == '?'))
                {
                    int end = html.IndexOf('>', i);
                    i = end < 0 ? n : end + 1;
                    continue;
                }
                bool closing = i + 1 < n && html[i + 1] == '/';
                int p = i + (closing ? 2 : 1);
                int nameStart = p;
                while (p < n && (char.IsLetterOrDigit(html[p]) || html[p] == ':' || html[p] == '-')) p++;
                if (p == nameStart)
                {
                    yield return new Token(TokenKind.Text, null) { Text = "<" };
                    i++;
                    continue;
                }
                var token = new Token(closing ? TokenKind.End : TokenKind.Start, html.Substring(nameStart, p - nameStart).ToLowerInvariant());
                while (p < n && html[p] != '>')
                {
                    if (char.IsWhiteSpace(html[p])) { p++; continue; }
                    if (html[p] == '/') { token.SelfClosing = true; p++; continue; }
                    int attrStart = p;
                    while (p < n && !char.IsWhiteSpace(html[p]) && html[p] != '=' && html[p] != '>' && html[p] != '/') p++;
                    string attrName = html.Substring(attrStart, p - attrStart).ToLowerInvariant();
                    string value = string.Empty;
                    while (p < n && char.IsWhiteSpace(html[p])) p++;
                    if (p < n && html[p] == '=')
                    {
                        p++;
                        while (p < n && char.IsWhiteSpace(html[p])) p++;
                        if (p < n && (html[p] == '"' || html[p] == '\''))
                        {
                            char quote = html[p];
                            int end = html.IndexOf(quote, p + 1);
                            if (end < 0) end = n;
                            value = html.Substring(p + 1, end - p - 1);
                            p = Math.Min(n, end + 1);
                        }
                        else
                        {
                            int valueStart = p;
                            while (p < n && !char.IsWhiteSpace(html[p]) && html[p] != '>') p++;
                            value = html.Substring(valueStart, p - valueStart);
                        }
                    }
                    if (attrName.Length > 0) token.Attributes[attrName] = WebUtility.HtmlDecode(value);
                }
                i = Math.Min(n, p + 1);
                // The content of style elements is thrown away here, so stylesheet rules never
                // reach the fonts or paragraphs. Aspose.Words reads the CSS in style elements and
                // applies it during import.
                if (!closing && (token.Name == "script" || token.Name == "style"))
                {
                    int end = html.IndexOf("</" + token.Name, i, StringComparison.OrdinalIgnoreCase);
                    int close = end < 0 ? -1 : html.IndexOf('>', end);
                    i = close < 0 ? n : close + 1;
                    continue;
                }
                yield return token;
            }
        }

        private enum TokenKind
        {
            Text,
            Start,
            End
        }

        private sealed class Token
        {
            internal Token(TokenKind kind, string name)
            {
                Kind = kind;
                Name = name;
            }

            internal TokenKind Kind { get; }

            internal string Name { get; }

            internal string Text { get; set; }

            internal bool SelfClosing { get; set; }

            internal Dictionary<string, string> Attributes { get; } = new Dictionary<string, string>();

            internal string Attr(string name)
            {
                return Attributes.TryGetValue(name, out string value) ? value : null;
            }
        }

        private sealed class Frame
        {
            internal string Tag;
            internal Font Font;
            internal ParagraphAlignment Align;
            internal double Indent;
            internal bool Pre;
            internal bool InHead;
            internal CompositeNode Container;
            internal Section Section;
            internal Table Table;
            internal Row Row;
            internal int ListItems;
        }
    }
}
