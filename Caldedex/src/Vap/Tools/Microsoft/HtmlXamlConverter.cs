// Converts the HTML of the catalogue and the tender text into WPF flow-document XAML; written from its callers in this tree.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Caldedex.Vap.Tools.Microsoft
{
    /// <summary>
    /// Turns the HTML of the catalogue and of the tender text into flow-document XAML. No WPF types
    /// are used: the result is XAML text that the WPF callers load with TextRange.Load
    /// (DataFormats.Xaml) or XamlReader.Parse.
    /// </summary>
    public static class HtmlXamlConverter
    {
        /// <summary>
        /// Every element is written in this namespace. The root declares it, so the XmlWriter
        /// writes the xmlns declaration only once and nested elements inherit it.
        /// </summary>
        private const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        /// <summary>
        /// Matches HTML white space only. A non-breaking space decoded from &amp;nbsp; does not
        /// match, so writeText does not collapse it, hasContent counts it, and
        /// "&lt;p&gt;&amp;nbsp;&lt;/p&gt;" still gives a paragraph.
        /// </summary>
        private static readonly Regex WhiteSpace = new Regex("[ \t\r\n\f]+", RegexOptions.Compiled);

        /// <summary>Elements without content or end tag.</summary>
        private static readonly HashSet<string> VoidTags = new HashSet<string>
            { "br", "hr", "img", "col", "meta", "link", "input", "area", "base", "basefont", "wbr", "param", "source" };

        /// <summary>Elements that start a block of their own (they end an open paragraph).</summary>
        private static readonly HashSet<string> BlockTags = new HashSet<string>
        {
            "p", "div", "ul", "ol", "li", "table", "thead", "tbody", "tfoot", "tr", "td", "th", "caption",
            "h1", "h2", "h3", "h4", "h5", "h6", "blockquote", "center", "hr", "dl", "dt", "dd", "pre", "address"
        };

        /// <summary>Elements dropped with their content.</summary>
        private static readonly HashSet<string> SkippedTags = new HashSet<string>
            { "head", "title", "script", "style", "meta", "link", "img", "col", "colgroup" };

        /// <summary>
        /// Scopes for closeTo: the search for an element to close stops at the first open element
        /// named in the set. For example, ParagraphScope lets a block inside a cell or item leave a
        /// p outside it open, and ListScope keeps a new li from closing an li that holds a nested
        /// list.
        /// </summary>
        private static readonly HashSet<string> ParagraphScope = new HashSet<string> { "td", "th", "li", "table", "caption" };
        private static readonly HashSet<string> ListScope = new HashSet<string> { "ul", "ol", "table", "td", "th" };
        private static readonly HashSet<string> RowScope = new HashSet<string> { "tr", "table" };
        private static readonly HashSet<string> TableScope = new HashSet<string> { "table" };
        private static readonly HashSet<string> CellScope = new HashSet<string> { "td", "th", "table", "caption" };
        /// <summary>
        /// Used for &lt;/table&gt;, which searches the whole stack and so closes the innermost open
        /// table with everything still open inside it.
        /// </summary>
        private static readonly HashSet<string> NoScope = new HashSet<string>();

        /// <summary>
        /// Converts the whole HTML (a fragment or a complete page; head, script and style are
        /// dropped) into one complete XAML element with the presentation namespace: a Section, the
        /// root TextRange.Load accepts, or a FlowDocument when <paramref name="asFlowDocument"/> is
        /// set. Non-well-formed HTML (unclosed p, li, td, br, attributes without quotes) is
        /// tolerated; unknown tags are ignored but their text is kept.
        /// </summary>
        public static string ConvertHtmlToXamlFull(string html, bool asFlowDocument)
        {
            // Null input is read as empty and gives a root element without content.
            Node root = parse(html ?? string.Empty);

            var output = new StringWriter();
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true, Indent = false };
            using (XmlWriter writer = XmlWriter.Create(output, settings))
            {
                writer.WriteStartElement(asFlowDocument ? "FlowDocument" : "Section", XamlNamespace);
                // The converter writes no whitespace of its own, so the text's spaces are kept as
                // they are.
                writer.WriteAttributeString("xml", "space", null, "preserve");
                // A new builder is made for each conversion because it carries line-start and
                // trailing-space state. The block count it returns is not needed here.
                new XamlBuilder(writer).WriteBlocks(root.Children);
                writer.WriteEndElement();
            }
            return output.ToString();
        }

        #region parsing

        /// <summary>
        /// Text nodes have Name null and Text set; elements have a lower-case Name and children. Br
        /// nodes made for a stray &lt;/br&gt; and rows implied by openElement have no Attributes.
        /// </summary>
        private sealed class Node
        {
            public string Name;
            public string Text;
            public Dictionary<string, string> Attributes;
            public readonly List<Node> Children = new List<Node>();

            /// <summary>
            /// Returns null when the attribute is missing or the node has no attribute table.
            /// </summary>
            public string Attribute(string name)
            {
                string value;
                return Attributes != null && Attributes.TryGetValue(name, out value) ? value : null;
            }
        }

        /// <summary>
        /// Builds an element tree the way a browser would for the cases the data holds: missing end
        /// tags are implied, stray end tags are ignored.
        /// </summary>
        private static Node parse(string html)
        {
            // The stack holds the open elements, innermost last. The root at index 0 is never
            // removed, because closeTo and nearest stop before it.
            var root = new Node { Name = "#root" };
            var stack = new List<Node> { root };
            int i = 0;
            int length = html.Length;

            while (i < length)
            {
                // A '<' that ends the input, or one followed by anything other than a comment,
                // '!', '?', a letter or "/letter", falls through and is read as text. For example,
                // "1 < 2" gives the texts "1 " and "< 2".
                if (html[i] == '<' && i + 1 < length)
                {
                    char next = html[i + 1];
                    // An unclosed comment swallows the rest of the input.
                    if (string.CompareOrdinal(html, i, "<!--", 0, 4) == 0)
                    {
                        int end = html.IndexOf("-->", i + 4, StringComparison.Ordinal);
                        i = end < 0 ? length : end + 3;
                        continue;
                    }
                    // Doctype, CDATA sections and processing instructions are dropped up to the
                    // next '>'.
                    if (next == '!' || next == '?')
                    {
                        int end = html.IndexOf('>', i);
                        i = end < 0 ? length : end + 1;
                        continue;
                    }
                    // Anything after an end tag's name up to '>' is ignored. A missing '>' ends
                    // the parse.
                    if (next == '/' && i + 2 < length && char.IsLetter(html[i + 2]))
                    {
                        string name = readName(html, i + 2, out int afterName);
                        int end = html.IndexOf('>', afterName);
                        i = end < 0 ? length : end + 1;
                        closeElement(stack, name);
                        continue;
                    }
                    if (char.IsLetter(next))
                    {
                        i = readStartTag(html, i + 1, out string name, out Dictionary<string, string> attributes, out bool selfClosing);
                        // Script and style never get a node, so a '<' in their content is never
                        // parsed as a tag. A missing end tag drops the rest of the input.
                        if (name == "script" || name == "style")
                        {
                            // Raw text: skipped up to and with its end tag.
                            int end = html.IndexOf("</" + name, i, StringComparison.OrdinalIgnoreCase);
                            int close = end < 0 ? -1 : html.IndexOf('>', end);
                            i = close < 0 ? length : close + 1;
                            continue;
                        }
                        openElement(stack, name, attributes, selfClosing);
                        continue;
                    }
                }

                // The search starts after i, so a '<' that was not markup stays in this text run.
                int textEnd = html.IndexOf('<', i + 1);
                if (textEnd < 0)
                {
                    textEnd = length;
                }
                // Consecutive runs may give neighbouring text nodes; the builder writes them as
                // one stream.
                stack[stack.Count - 1].Children.Add(new Node { Text = decode(html.Substring(i, textEnd - i)) });
                i = textEnd;
            }
            return root;
        }

        /// <summary>
        /// Before the node is added, the end tags that HTML implies are applied. For example,
        /// "&lt;ul&gt;&lt;li&gt;a&lt;li&gt;b" closes the first li, while
        /// "&lt;li&gt;a&lt;ul&gt;&lt;li&gt;b" leaves the outer li open because ListScope stops at
        /// the ul.
        /// </summary>
        private static void openElement(List<Node> stack, string name, Dictionary<string, string> attributes, bool selfClosing)
        {
            if (name == "li")
            {
                closeTo(stack, new[] { "li" }, ListScope);
            }
            else if (name == "tr")
            {
                // A new row closes the open row and its cells, but only within the innermost
                // table.
                closeTo(stack, new[] { "tr" }, TableScope);
            }
            else if (name == "thead" || name == "tbody" || name == "tfoot")
            {
                // A row group closes the open row and any open row group of the same table.
                closeTo(stack, new[] { "tr", "thead", "tbody", "tfoot" }, TableScope);
            }
            else if (name == "td" || name == "th")
            {
                // A new cell closes the open cell of the current row only; RowScope stops at the
                // tr.
                closeTo(stack, new[] { "td", "th" }, RowScope);
                // A cell without an open row gets one, as a browser would.
                if (nearest(stack, RowScope) == "table")
                {
                    openElement(stack, "tr", null, false);
                }
            }
            else if (BlockTags.Contains(name))
            {
                // Other blocks end an open p, so "<p>a<div>b" makes the div a sibling of the p,
                // not its child.
                closeTo(stack, new[] { "p" }, ParagraphScope);
            }

            var node = new Node { Name = name, Attributes = attributes };
            stack[stack.Count - 1].Children.Add(node);
            // Void and self-closing elements are added but never pushed, so they get no children.
            // After "<div/>x", the text x belongs to the div's parent.
            if (!selfClosing && !VoidTags.Contains(name))
            {
                stack.Add(node);
            }
        }

        private static void closeElement(List<Node> stack, string name)
        {
            if (name == "br")
            {
                // Browsers read a stray </br> as a line break.
                stack[stack.Count - 1].Children.Add(new Node { Name = "br" });
                return;
            }

            // The scope limits how far an end tag may reach. A "</div>" inside a cell leaves a div
            // around the table open, and an end tag whose element is not open within its scope is
            // ignored.
            HashSet<string> scope;
            switch (name)
            {
                case "table":
                    scope = NoScope;
                    break;
                case "tr":
                case "td":
                case "th":
                case "thead":
                case "tbody":
                case "tfoot":
                case "caption":
                    scope = TableScope;
                    break;
                case "li":
                    scope = ListScope;
                    break;
                default:
                    scope = CellScope;
                    break;
            }
            closeTo(stack, new[] { name }, scope);
        }

        /// <summary>
        /// Closes the innermost open element named in <paramref name="names"/> and all inside it,
        /// unless an element of <paramref name="scope"/> comes first.
        /// </summary>
        private static void closeTo(List<Node> stack, string[] names, HashSet<string> scope)
        {
            // Names are checked before the scope. So "</tr>" with TableScope passes an open td
            // (not in TableScope), finds the tr, and closes both.
            for (int k = stack.Count - 1; k > 0; k--)
            {
                if (Array.IndexOf(names, stack[k].Name) >= 0)
                {
                    // Everything opened after the found element is closed with it.
                    stack.RemoveRange(k, stack.Count - k);
                    return;
                }
                if (scope.Contains(stack[k].Name))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the name of the innermost open element of the set, or null when none is open
        /// (the root excluded).
        /// </summary>
        private static string nearest(List<Node> stack, HashSet<string> names)
        {
            for (int k = stack.Count - 1; k > 0; k--)
            {
                if (names.Contains(stack[k].Name))
                {
                    return stack[k].Name;
                }
            }
            return null;
        }

        private static string readName(string html, int i, out int end)
        {
            int start = i;
            // Tag names may hold letters, digits, ':', '-' and '_'. They are lower-cased, so every
            // later tag comparison uses lower case.
            while (i < html.Length && (char.IsLetterOrDigit(html[i]) || html[i] == ':' || html[i] == '-' || html[i] == '_'))
            {
                i++;
            }
            end = i;
            return html.Substring(start, i - start).ToLowerInvariant();
        }

        /// <summary>
        /// Reads a start tag from its name on; values may be double-, single- or not quoted.
        /// Returns the index after the tag.
        /// </summary>
        private static int readStartTag(string html, int i, out string name, out Dictionary<string, string> attributes, out bool selfClosing)
        {
            int length = html.Length;
            name = readName(html, i, out i);
            // Ignore-case lookup, although attribute names are lower-cased before they are stored.
            attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            selfClosing = false;

            while (i < length)
            {
                char c = html[i];
                if (c == '>')
                {
                    return i + 1;
                }
                if (c == '/')
                {
                    // "/>" ends the tag as self-closing; a lone '/' is skipped. An unquoted value
                    // ends only at white space or '>', so "<a href=x/>" keeps "x/" as the value
                    // and the tag is not self-closing.
                    if (i + 1 < length && html[i + 1] == '>')
                    {
                        selfClosing = true;
                        return i + 2;
                    }
                    i++;
                    continue;
                }
                if (char.IsWhiteSpace(c))
                {
                    i++;
                    continue;
                }

                int start = i;
                while (i < length && !char.IsWhiteSpace(html[i]) && html[i] != '=' && html[i] != '>' && html[i] != '/')
                {
                    i++;
                }
                // Reached for a stray '=', as in "<p =x>": the '=' is skipped and x is then read
                // as an attribute without a value.
                if (i == start)
                {
                    i++;
                    continue;
                }
                string attributeName = html.Substring(start, i - start).ToLowerInvariant();
                // An attribute without '=', such as nowrap, gets an empty value.
                string value = string.Empty;

                // Looks ahead with j. When no '=' follows, i stays after the name and the loop
                // consumes the white space.
                int j = i;
                while (j < length && char.IsWhiteSpace(html[j]))
                {
                    j++;
                }
                if (j < length && html[j] == '=')
                {
                    j++;
                    while (j < length && char.IsWhiteSpace(html[j]))
                    {
                        j++;
                    }
                    if (j < length && (html[j] == '"' || html[j] == '\''))
                    {
                        // The value ends at the next matching quote. Without one, it runs to the
                        // end of the input and the tag ends there.
                        int end = html.IndexOf(html[j], j + 1);
                        if (end < 0)
                        {
                            end = length;
                        }
                        value = html.Substring(j + 1, end - j - 1);
                        i = Math.Min(end + 1, length);
                    }
                    else
                    {
                        start = j;
                        while (j < length && !char.IsWhiteSpace(html[j]) && html[j] != '>')
                        {
                            j++;
                        }
                        value = html.Substring(start, j - start);
                        i = j;
                    }
                }
                // For a repeated attribute, the first value is kept.
                if (!attributes.ContainsKey(attributeName))
                {
                    // Values are decoded like text, so "&amp;" in an href becomes "&".
                    attributes[attributeName] = decode(value);
                }
            }
            return length;
        }

        /// <summary>
        /// Decodes the character references and drops characters XML cannot hold.
        /// </summary>
        private static string decode(string text)
        {
            // Named and numeric references are resolved before the filtering, so a reference to a
            // character XML cannot hold is dropped as well.
            text = WebUtility.HtmlDecode(text);
            var builder = new StringBuilder(text.Length);
            for (int k = 0; k < text.Length; k++)
            {
                char c = text[k];
                // A valid surrogate pair is copied whole, since IsXmlChar rejects each half alone.
                // A lone surrogate or a control character such as U+0001 is dropped, which keeps
                // the XmlWriter from refusing the text.
                if (char.IsHighSurrogate(c) && k + 1 < text.Length && char.IsLowSurrogate(text[k + 1]))
                {
                    builder.Append(c).Append(text[++k]);
                }
                else if (XmlConvert.IsXmlChar(c))
                {
                    builder.Append(c);
                }
            }
            return builder.ToString();
        }

        #endregion

        #region XAML output

        /// <summary>
        /// Writes the tree as blocks (Paragraph, List, Table, Section) and inlines (Run text, Bold,
        /// Italic, Underline, Span, Hyperlink, LineBreak).
        /// </summary>
        private sealed class XamlBuilder
        {
            private readonly XmlWriter mWriter;
            /// <summary>
            /// True after a paragraph starts or after a LineBreak. Together with mAfterSpace (the
            /// last written text ended with a space), it drops the leading space of the next text.
            /// This state spans inline elements, so "&lt;b&gt;a &lt;/b&gt; b" writes "a " and then
            /// "b".
            /// </summary>
            private bool mAtLineStart;
            private bool mAfterSpace;

            public XamlBuilder(XmlWriter writer)
            {
                mWriter = writer;
            }

            /// <summary>
            /// Writes the nodes in block context: runs of inline content become paragraphs without
            /// margin, as HTML shows text outside a paragraph. Returns the number of blocks written.
            /// </summary>
            public int WriteBlocks(IEnumerable<Node> nodes)
            {
                // Each WriteBlocks call has its own pending list. Loose text therefore never joins
                // text outside the element whose children are being written.
                var pending = new List<Node>();
                int count = writeBlocks(nodes, pending);
                return count + flushParagraph(pending);
            }

            /// <summary>
            /// Inline elements other than b, strong, i and em that hold blocks share the caller's
            /// pending list. For example, "&lt;span&gt;a&lt;div&gt;b&lt;/div&gt;c&lt;/span&gt;"
            /// gives a paragraph "a", then the div, and "c" joins whatever follows the span.
            /// </summary>
            private int writeBlocks(IEnumerable<Node> nodes, List<Node> pending)
            {
                int count = 0;
                foreach (Node node in nodes)
                {
                    if (node.Name != null && SkippedTags.Contains(node.Name))
                    {
                        continue;
                    }
                    if (node.Name != null && BlockTags.Contains(node.Name))
                    {
                        // Pending inline content is written first, so blocks keep their place in
                        // document order.
                        count += flushParagraph(pending);
                        count += writeBlock(node);
                    }
                    else if (node.Name == null || !hasBlock(node))
                    {
                        // Text and inline elements without any block inside wait in pending to
                        // share one paragraph.
                        pending.Add(node);
                    }
                    else if (node.Name == "b" || node.Name == "strong" || node.Name == "i" || node.Name == "em")
                    {
                        // Bold or italic around blocks: a section carries the formatting.
                        count += flushParagraph(pending);
                        mWriter.WriteStartElement("Section", XamlNamespace);
                        // The first letter 'b' or 's' picks b and strong; i and em get italic.
                        if (node.Name[0] == 'b' || node.Name[0] == 's')
                        {
                            mWriter.WriteAttributeString("FontWeight", "Bold");
                        }
                        else
                        {
                            mWriter.WriteAttributeString("FontStyle", "Italic");
                        }
                        // The section's content gets its own pending list, so its inline content
                        // forms paragraphs inside the section.
                        WriteBlocks(node.Children);
                        mWriter.WriteEndElement();
                        count++;
                    }
                    else
                    {
                        // Any other inline element around blocks is passed through.
                        count += writeBlocks(node.Children, pending);
                    }
                }
                return count;
            }

            private int flushParagraph(List<Node> pending)
            {
                int count = 0;
                // Pending content with no text and no br (only white space or skipped tags) writes
                // nothing but is still cleared.
                if (pending.Exists(hasContent))
                {
                    beginParagraph();
                    // Loose text gets no paragraph spacing, while the p and heading paragraphs
                    // from writeBlock keep the default margin.
                    mWriter.WriteAttributeString("Margin", "0");
                    writeInlines(pending);
                    mWriter.WriteEndElement();
                    count = 1;
                }
                pending.Clear();
                return count;
            }

            private void beginParagraph()
            {
                mWriter.WriteStartElement("Paragraph", XamlNamespace);
                mAtLineStart = true;
                mAfterSpace = false;
            }

            private int writeBlock(Node node)
            {
                switch (node.Name)
                {
                    case "hr":
                        return 0;
                    case "ul":
                    case "ol":
                        return writeList(node);
                    case "table":
                        return writeTable(node);
                }

                // A block without text or br is dropped, such as "<p> </p>" or a div holding only
                // an img.
                if (!hasContent(node))
                {
                    return 0;
                }

                // Matches h1 to h6. Headings are only set bold and get no size of their own.
                bool heading = node.Name.Length == 2 && node.Name[0] == 'h' && char.IsDigit(node.Name[1]);
                // A p or heading with only inline content becomes one paragraph. Any other block,
                // or one holding blocks, becomes a Section whose children are written as blocks.
                if ((node.Name == "p" || heading) && !hasBlock(node))
                {
                    beginParagraph();
                    if (heading)
                    {
                        mWriter.WriteAttributeString("FontWeight", "Bold");
                    }
                    writeInlines(node.Children);
                    mWriter.WriteEndElement();
                    return 1;
                }

                // div and the like, or a paragraph that holds blocks
                mWriter.WriteStartElement("Section", XamlNamespace);
                if (heading)
                {
                    mWriter.WriteAttributeString("FontWeight", "Bold");
                }
                WriteBlocks(node.Children);
                mWriter.WriteEndElement();
                return 1;
            }

            private int writeList(Node list)
            {
                if (!hasContent(list))
                {
                    return 0;
                }

                mWriter.WriteStartElement("List", XamlNamespace);
                // Only the tag name picks the marker; other list attributes are not read.
                mWriter.WriteAttributeString("MarkerStyle", list.Name == "ol" ? "Decimal" : "Disc");
                var loose = new List<Node>();
                foreach (Node child in list.Children)
                {
                    if (child.Name == "li")
                    {
                        // Content found between items is written first, so the order stays. For
                        // example, "<ul>x<li>a</li></ul>" gives the items "x" and "a".
                        writeLooseItem(loose);
                        writeListItem(child.Children);
                    }
                    else
                    {
                        loose.Add(child);
                    }
                }
                writeLooseItem(loose);
                mWriter.WriteEndElement();
                return 1;
            }

            /// <summary>
            /// Content of a list outside any li becomes an item of its own when it has text.
            /// </summary>
            private void writeLooseItem(List<Node> loose)
            {
                if (loose.Exists(hasContent))
                {
                    writeListItem(loose);
                }
                loose.Clear();
            }

            private void writeListItem(List<Node> content)
            {
                mWriter.WriteStartElement("ListItem", XamlNamespace);
                // An li without content still gets an empty paragraph, so every li becomes an item
                // with at least one block.
                if (WriteBlocks(content) == 0)
                {
                    mWriter.WriteStartElement("Paragraph", XamlNamespace);
                    mWriter.WriteEndElement();
                }
                mWriter.WriteEndElement();
            }

            private int writeTable(Node table)
            {
                var rows = new List<Node>();
                var columns = new List<Node>();
                // Rows and col elements are gathered in source order through thead, tbody, tfoot
                // and colgroup, and all rows go into one row group. A table where no row is found
                // writes nothing.
                collectTableParts(table, rows, columns);
                if (rows.Count == 0)
                {
                    return 0;
                }

                mWriter.WriteStartElement("Table", XamlNamespace);
                mWriter.WriteAttributeString("CellSpacing", "0");
                if (columns.Count > 0)
                {
                    mWriter.WriteStartElement("Table.Columns", XamlNamespace);
                    foreach (Node column in columns)
                    {
                        mWriter.WriteStartElement("TableColumn", XamlNamespace);
                        // A col without a usable width gets a TableColumn without Width.
                        string width = columnWidth(column.Attribute("width"));
                        if (width != null)
                        {
                            mWriter.WriteAttributeString("Width", width);
                        }
                        mWriter.WriteEndElement();
                    }
                    mWriter.WriteEndElement();
                }

                mWriter.WriteStartElement("TableRowGroup", XamlNamespace);
                foreach (Node row in rows)
                {
                    mWriter.WriteStartElement("TableRow", XamlNamespace);
                    if (row.Name == "tr")
                    {
                        // Content of a row outside its cells becomes a cell of its own where it
                        // stood. For example, "<tr>x<td>a</td></tr>" gives the cells "x" and "a".
                        var loose = new List<Node>();
                        foreach (Node child in row.Children)
                        {
                            if (child.Name == "td" || child.Name == "th")
                            {
                                if (loose.Exists(hasContent))
                                {
                                    writeCell(null, loose);
                                }
                                loose.Clear();
                                writeCell(child, child.Children);
                            }
                            else
                            {
                                loose.Add(child);
                            }
                        }
                        if (loose.Exists(hasContent))
                        {
                            writeCell(null, loose);
                        }
                    }
                    else
                    {
                        // caption or stray text of the table: a row of one cell
                        writeCell(null, new List<Node> { row });
                    }
                    mWriter.WriteEndElement();
                }
                mWriter.WriteEndElement();
                mWriter.WriteEndElement();
                return 1;
            }

            private static void collectTableParts(Node node, List<Node> rows, List<Node> columns)
            {
                foreach (Node child in node.Children)
                {
                    // The search does not go into rows, so a nested table's rows are reached only
                    // when the cell holding it is written.
                    switch (child.Name)
                    {
                        case "tr":
                            rows.Add(child);
                            break;
                        case "col":
                            columns.Add(child);
                            break;
                        case "thead":
                        case "tbody":
                        case "tfoot":
                        case "colgroup":
                            collectTableParts(child, rows, columns);
                            break;
                        default:
                            // Anything else with content, such as a caption or stray text, becomes
                            // a row of one cell.
                            if (hasContent(child))
                            {
                                rows.Add(child);
                            }
                            break;
                    }
                }
            }

            /// <summary>
            /// Pixels stay as device-independent units, percentages become star shares.
            /// </summary>
            private static string columnWidth(string width)
            {
                if (string.IsNullOrWhiteSpace(width))
                {
                    return null;
                }
                // Worked examples: "120px" gives "120" and "25%" gives "25*". "50%/", which an
                // unquoted value before "/>" yields, gives "50*" once the trailing '/' is trimmed.
                width = width.Trim().TrimEnd('/').Trim();
                bool percent = width.EndsWith("%");
                if (width.EndsWith("px", StringComparison.OrdinalIgnoreCase))
                {
                    width = width.Substring(0, width.Length - 2);
                }
                int value;
                // Decimals such as "12.5", "auto", zero and negative widths all give no width.
                if (!int.TryParse(width.TrimEnd('%'), out value) || value <= 0)
                {
                    return null;
                }
                return percent ? value + "*" : value.ToString();
            }

            private void writeCell(Node cell, List<Node> content)
            {
                mWriter.WriteStartElement("TableCell", XamlNamespace);
                // Loose content passes null, so it gets neither bold nor spans.
                if (cell != null)
                {
                    if (cell.Name == "th")
                    {
                        mWriter.WriteAttributeString("FontWeight", "Bold");
                    }
                    writeSpan(cell.Attribute("colspan"), "ColumnSpan");
                    writeSpan(cell.Attribute("rowspan"), "RowSpan");
                }
                if (WriteBlocks(content) == 0)
                {
                    mWriter.WriteStartElement("Paragraph", XamlNamespace);
                    mWriter.WriteEndElement();
                }
                mWriter.WriteEndElement();
            }

            private void writeSpan(string value, string property)
            {
                int span;
                // Only integers above 1 are written. "2" sets the span; "1", "0" or "x" leave it
                // out.
                if (value != null && int.TryParse(value.Trim(), out span) && span > 1)
                {
                    mWriter.WriteAttributeString(property, span.ToString());
                }
            }

            private void writeInlines(IEnumerable<Node> nodes)
            {
                foreach (Node node in nodes)
                {
                    if (node.Name == null)
                    {
                        writeText(node.Text);
                        continue;
                    }
                    switch (node.Name)
                    {
                        case "br":
                            mWriter.WriteStartElement("LineBreak", XamlNamespace);
                            mWriter.WriteEndElement();
                            // A space right after the break is dropped, so "a<br> b" writes "a",
                            // LineBreak, "b".
                            mAtLineStart = true;
                            break;
                        case "b":
                        case "strong":
                            writeInline("Bold", null, null, node);
                            break;
                        case "i":
                        case "em":
                        case "cite":
                        case "var":
                            writeInline("Italic", null, null, node);
                            break;
                        case "u":
                        case "ins":
                            writeInline("Underline", null, null, node);
                            break;
                        case "sub":
                            writeInline("Span", "BaselineAlignment", "Subscript", node);
                            break;
                        case "sup":
                            writeInline("Span", "BaselineAlignment", "Superscript", node);
                            break;
                        case "a":
                            string link = linkTarget(node.Attribute("href"));
                            // Without a usable target, the link's text stays as plain inline
                            // content.
                            if (link != null)
                            {
                                writeInline("Hyperlink", "NavigateUri", link, node);
                            }
                            else
                            {
                                writeInlines(node.Children);
                            }
                            break;
                        default:
                            // Skipped tags are dropped with their text here too. Block tags never
                            // reach this switch, since only content without blocks is written as
                            // inlines.
                            if (!SkippedTags.Contains(node.Name))
                            {
                                // span, font and unknown tags: the text is kept, the tag ignored
                                writeInlines(node.Children);
                            }
                            break;
                    }
                }
            }

            private void writeInline(string element, string property, string value, Node node)
            {
                mWriter.WriteStartElement(element, XamlNamespace);
                // Only the Span alignment and the Hyperlink target pass a property.
                if (property != null)
                {
                    mWriter.WriteAttributeString(property, value);
                }
                writeInlines(node.Children);
                mWriter.WriteEndElement();
            }

            /// <summary>
            /// White space collapses to one space, none at the start of a line, as HTML shows it.
            /// </summary>
            private void writeText(string text)
            {
                // Worked example at a line start: "  Hello \n world " becomes " Hello world ",
                // loses its leading space, and is written as "Hello world ". Its trailing space
                // then makes the next text drop a leading space.
                text = WhiteSpace.Replace(text, " ");
                if ((mAtLineStart || mAfterSpace) && text.StartsWith(" "))
                {
                    text = text.Substring(1);
                }
                if (text.Length == 0)
                {
                    return;
                }
                mWriter.WriteString(text);
                mAtLineStart = false;
                mAfterSpace = text.EndsWith(" ");
            }

            /// <summary>
            /// Only absolute web and mail addresses become hyperlinks; others stay plain text.
            /// </summary>
            private static string linkTarget(string href)
            {
                Uri uri;
                // Relative addresses, addresses without a scheme, and bare anchors fail here.
                // Absolute ones of other schemes, such as file, are turned down below. AbsoluteUri
                // gives the normalized, escaped form.
                if (string.IsNullOrWhiteSpace(href) || !Uri.TryCreate(href.Trim(), UriKind.Absolute, out uri))
                {
                    return null;
                }
                return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeMailto
                           || uri.Scheme == Uri.UriSchemeFtp
                           ? uri.AbsoluteUri
                           : null;
            }

            private static bool hasBlock(Node node)
            {
                foreach (Node child in node.Children)
                {
                    // Skipped tags and text nodes never count as blocks. An inline element counts
                    // when any of its descendants is a block.
                    if (child.Name != null && !SkippedTags.Contains(child.Name)
                        && (BlockTags.Contains(child.Name) || hasBlock(child)))
                    {
                        return true;
                    }
                }
                return false;
            }

            private static bool hasContent(Node node)
            {
                if (node.Name == null)
                {
                    // Text counts when anything other than HTML white space remains.
                    return WhiteSpace.Replace(node.Text, string.Empty).Length > 0;
                }
                if (node.Name == "br")
                {
                    // A br counts as content on its own, so "<p><br></p>" keeps its paragraph.
                    return true;
                }
                if (SkippedTags.Contains(node.Name))
                {
                    return false;
                }
                // Elements count through their descendants, so "<p><img></p>" has no content and
                // is dropped.
                return node.Children.Exists(hasContent);
            }
        }

        #endregion
    }
}
