// Stand-in for Aspose.Words, written from the callers in this tree; not the vendor's code.
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using Aspose.Words.Drawing;
using Aspose.Words.Fields;
using Aspose.Words.Tables;

namespace Aspose.Words.Internal
{
    /// <summary>
    /// Writes the document model as the HTML page that Save gives for Doc and Html: Word opens it,
    /// and HtmlReader reads it back unchanged (README.md).
    /// </summary>
    internal static class HtmlWriter
    {
        internal static string WriteDocument(Document doc)
        {
            var sb = new StringBuilder();
            sb.Append("<!DOCTYPE html>\n<html>\n<head>\n<meta charset=\"utf-8\">\n<title></title>\n</head>\n");
            sb.Append("<body style=\"").Append(FontCss(doc.Styles.Normal.Font)).Append("\">\n");
            bool first = true;
            foreach (Section section in doc.Sections)
            {
                WriteSection(sb, section, first);
                first = false;
            }
            sb.Append("</body>\n</html>\n");
            return sb.ToString();
        }

        internal static string WriteNode(Node node)
        {
            if (node is Document doc)
            {
                return WriteDocument(doc);
            }
            var sb = new StringBuilder();
            Write(sb, node);
            return sb.ToString();
        }

        private static void WriteSection(StringBuilder sb, Section section, bool first)
        {
            PageSetup p = section.PageSetup;
            bool newPage = p.SectionStart == SectionStart.NewPage;
            sb.Append(string.Format(CultureInfo.InvariantCulture,
                "<div class=\"section\" data-page=\"{0} {1} {2} {3} {4} {5} {6} {7}\" data-start=\"{8}\"{9}>\n",
                p.PageWidth, p.PageHeight, p.TopMargin, p.RightMargin, p.BottomMargin, p.LeftMargin, p.HeaderDistance, p.FooterDistance,
                newPage ? "newpage" : "continuous", newPage && !first ? " style=\"page-break-before:always\"" : string.Empty));
            foreach (Node child in section.Children)
            {
                Write(sb, child);
            }
            sb.Append("</div>\n");
        }

        private static void Write(StringBuilder sb, Node node)
        {
            switch (node)
            {
                case Section section:
                    WriteSection(sb, section, true);
                    break;
                case HeaderFooter headerFooter:
                    sb.Append(headerFooter.IsHeader ? "<div class=\"header\">\n" : "<div class=\"footer\">\n");
                    WriteChildren(sb, headerFooter);
                    sb.Append("</div>\n");
                    break;
                case Paragraph paragraph:
                    WriteParagraph(sb, paragraph);
                    break;
                case Run run:
                    WriteRun(sb, run);
                    break;
                case FieldStart field:
                    sb.Append("<span class=\"field\" data-code=\"").Append(Encode(field.Code)).Append('"');
                    AppendStyle(sb, FontCss(field.Font));
                    sb.Append('>').Append(Encode(field.DisplayText)).Append("</span>");
                    break;
                case Shape shape:
                    sb.Append(string.Format(CultureInfo.InvariantCulture, "<img src=\"data:image/{0};base64,{1}\" style=\"width:{2:0.##}pt;height:{3:0.##}pt\">",
                        Pictures.IsJpeg(shape.ImageBytes) ? "jpeg" : "png", Convert.ToBase64String(shape.ImageBytes), shape.Width, shape.Height));
                    break;
                case Table table:
                    WriteTable(sb, table);
                    break;
                case Row row:
                    sb.Append("<tr>\n");
                    WriteChildren(sb, row);
                    sb.Append("</tr>\n");
                    break;
                case Cell cell:
                    WriteCell(sb, cell, null);
                    break;
                case CompositeNode composite:
                    WriteChildren(sb, composite);
                    break;
            }
        }

        private static void WriteChildren(StringBuilder sb, CompositeNode node)
        {
            foreach (Node child in node.Children)
            {
                Write(sb, child);
            }
        }

        private static void WriteParagraph(StringBuilder sb, Paragraph paragraph)
        {
            var css = new StringBuilder("margin:0");
            if (paragraph.SpaceBefore > 0) css.Append(string.Format(CultureInfo.InvariantCulture, ";margin-top:{0:0.##}pt", paragraph.SpaceBefore));
            if (paragraph.SpaceAfter > 0) css.Append(string.Format(CultureInfo.InvariantCulture, ";margin-bottom:{0:0.##}pt", paragraph.SpaceAfter));
            if (paragraph.LeftIndent > 0) css.Append(string.Format(CultureInfo.InvariantCulture, ";padding-left:{0:0.##}pt", paragraph.LeftIndent));
            if (paragraph.Alignment != ParagraphAlignment.Left) css.Append(";text-align:").Append(paragraph.Alignment.ToString().ToLowerInvariant());
            string font = FontCss(paragraph.ParagraphBreakFont);
            sb.Append("<p");
            AppendStyle(sb, css.ToString());
            if (font.Length > 0)
            {
                sb.Append(" data-font=\"").Append(Encode(font)).Append('"');
            }
            sb.Append('>');
            WriteChildren(sb, paragraph);
            sb.Append("</p>\n");
        }

        private static void WriteRun(StringBuilder sb, Run run)
        {
            string text = Encode(run.Text).Replace("  ", " &#160;").Replace("\n", "<br>");
            string css = FontCss(run.Font);
            if (run.Font.Superscript) text = "<sup>" + text + "</sup>";
            if (run.Font.Subscript) text = "<sub>" + text + "</sub>";
            if (css.Length == 0)
            {
                sb.Append(text);
                return;
            }
            sb.Append("<span");
            AppendStyle(sb, css);
            sb.Append('>').Append(text).Append("</span>");
        }

        private static void WriteTable(StringBuilder sb, Table table)
        {
            var css = new StringBuilder("border-collapse:collapse");
            if (!table.PreferredWidth.IsAuto)
            {
                css.Append(string.Format(CultureInfo.InvariantCulture, ";width:{0:0.##}{1}", table.PreferredWidth.Value, table.PreferredWidth.IsPercent ? "%" : "pt"));
            }
            string borders = string.Join(", ", table.Borders.Select(b => string.Format(CultureInfo.InvariantCulture, "{0} {1:0.##} {2}",
                b.LineStyle.ToString().ToLowerInvariant(), b.Width, Hex(b.Color))));
            sb.Append("<table");
            AppendStyle(sb, css.ToString());
            sb.Append(" data-borders=\"").Append(borders).Append("\">\n");
            // Every cell border here copies the table's left border, and only when that border's
            // style is Single; Aspose.Words writes each cell side from that cell's own border
            // settings.
            Border line = table.Borders[(int)BorderType.Left];
            string cellBorder = line.LineStyle == LineStyle.Single
                ? string.Format(CultureInfo.InvariantCulture, "border:{0:0.##}pt solid {1}", Math.Max(line.Width, 0.25), Hex(line.Color))
                : null;
            foreach (Row row in table.Rows)
            {
                sb.Append("<tr>\n");
                foreach (Cell cell in row.Cells)
                {
                    WriteCell(sb, cell, cellBorder);
                }
                sb.Append("</tr>\n");
            }
            sb.Append("</table>\n");
        }

        private static void WriteCell(StringBuilder sb, Cell cell, string border)
        {
            CellFormat f = cell.CellFormat;
            var css = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "padding:{0:0.##}pt {1:0.##}pt {2:0.##}pt {3:0.##}pt",
                f.TopPadding, f.RightPadding, f.BottomPadding, f.LeftPadding));
            if (!f.Width.IsAuto)
            {
                css.Append(string.Format(CultureInfo.InvariantCulture, ";width:{0:0.##}{1}", f.Width.Value, f.Width.IsPercent ? "%" : "pt"));
            }
            if (!f.Shading.BackgroundPatternColor.IsEmpty)
            {
                css.Append(";background-color:").Append(Hex(f.Shading.BackgroundPatternColor));
            }
            if (border != null)
            {
                css.Append(';').Append(border);
            }
            sb.Append("<td");
            if (cell.ColSpan > 1)
            {
                sb.Append(" colspan=\"").Append(cell.ColSpan.ToString(CultureInfo.InvariantCulture)).Append('"');
            }
            AppendStyle(sb, css.ToString());
            sb.Append(">\n");
            WriteChildren(sb, cell);
            sb.Append("</td>\n");
        }

        private static string FontCss(Font font)
        {
            var css = new StringBuilder();
            if (font.Name != null) css.Append("font-family:").Append(font.Name).Append(';');
            if (font.Size > 0) css.Append(string.Format(CultureInfo.InvariantCulture, "font-size:{0:0.##}pt;", font.Size));
            if (font.Bold) css.Append("font-weight:bold;");
            if (font.Italic) css.Append("font-style:italic;");
            if (font.Underline) css.Append("text-decoration:underline;");
            if (!font.Color.IsEmpty) css.Append("color:").Append(Hex(font.Color)).Append(';');
            return css.ToString().TrimEnd(';');
        }

        private static void AppendStyle(StringBuilder sb, string css)
        {
            if (css.Length > 0)
            {
                sb.Append(" style=\"").Append(Encode(css)).Append('"');
            }
        }

        private static string Hex(Color color)
        {
            return color.IsEmpty ? "#000000" : string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
        }

        private static string Encode(string text)
        {
            return WebUtility.HtmlEncode(text ?? string.Empty);
        }
    }
}
