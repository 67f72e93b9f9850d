/*
 * Renders an article's spare-parts list as a PDF into an in-memory stream with Aspose.Words. Build
 * first writes a borderless one-cell title table. It then writes a four-column table with a header
 * row and one row per spare part, and saves the document as PDF into Output. Labels come from the
 * IStringResources passed to the constructor, and multilingual part texts are read with "en" as
 * the fallback language. Build must run before Dispose, so callers copy the PDF out of Output
 * first. The second class re-styles every inserted Run to Arial 7 non-bold when it is registered
 * as a document's node-changing callback.
 */
using System;
using System.Drawing;
using System.IO;
using Aspose.Words;
using Aspose.Words.Tables;
using Caldedex.Vap.Runtime.DAL.Extensions;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Caldedex.Vap.Runtime.DAL.Objects.StringResources;

namespace Caldedex.Vap.Runtime.BLL.Builder
{
    public class SparePartsPdfBuilder : IDisposable
    {
        private Article _article;
        private readonly string _ashrae;
        /// <summary>
        /// Fallback language handed to the multilingual GetString calls when the text in the
        /// current language is empty.
        /// </summary>
        private const string _defaultLanguage = "en";

        public SparePartsPdfBuilder(Article article, string ashrae, IStringResources resMan)
        {
            _article = article;
            _ashrae = ashrae;
            ResMan = resMan;
            Output = new MemoryStream();
        }

        public void Build()
        {
            var doc = new Document();
            var builder = new DocumentBuilder(doc);

            // Überschrift
            var table = builder.StartTable();

            var font = builder.Font;
            font.Name = "Arial";
            font.Size = 10;
            font.Bold = true;
            font.Color = Color.White;

            builder.InsertCell();
            // Shading and padding set after InsertCell stay on the builder's CellFormat and apply
            // to the following cells as well, until ClearFormatting resets them.
            builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(132, 208, 240);
            builder.CellFormat.TopPadding = 5;
            builder.CellFormat.BottomPadding = 5;

            builder.Write(ResMan["Vap.SpareParts.Title"] + _article.GetDisplayName(_ashrae, true));

            builder.EndRow();
            builder.EndTable();
            // Removes every border of the title table, so the heading is drawn without lines.
            table.SetBorders(LineStyle.None, 0.0, Color.White);

            // Ersatzteile-Codes
            var t = builder.StartTable();

            font = builder.Font;
            font.Name = "Arial";
            font.Size = 7;
            font.Bold = true;
            font.Color = Color.FromArgb(50, 50, 50);

            // Margins are in points and apply to the document's section, including the title table
            // already written.
            builder.PageSetup.LeftMargin = 90.0;
            builder.PageSetup.TopMargin = 50.0;
            builder.PageSetup.BottomMargin = 50.0;

            builder.InsertCell();
            builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(229, 229, 229);
            builder.CellFormat.TopPadding = 5;
            builder.CellFormat.BottomPadding = 5;
            builder.Write(ResMan["Vap.SpareParts.HeaderPosition"]);

            builder.InsertCell();
            builder.Write(ResMan["Vap.SpareParts.HeaderArtNr"]);

            builder.InsertCell();
            builder.Write(ResMan["Vap.SpareParts.HeaderBezeichnung"]);

            builder.InsertCell();
            builder.Write(ResMan["Vap.SpareParts.HeaderMenge"]);

            builder.EndRow();
            // Clears the header shading and padding so the data rows start without them, and
            // switches the font to 7 pt regular for the rows.
            builder.CellFormat.ClearFormatting();
            builder.Font.Size = 7;
            builder.Font.Bold = false;

            var i = 0;
            // With a null or empty list, the table keeps only its header row.
            if (_article.SparePartsList != null && _article.SparePartsList.Length > 0)
            {
                foreach (var item in _article.SparePartsList)
                {
                    i++;

                    builder.InsertCell();
                    // i is 1-based, so the second, fourth and later even parts get the alternating
                    // shading. The ClearFormatting at the end of each row keeps that shading from
                    // leaking into the next odd row.
                    if (i % 2 == 0)
                    {
                        builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(245, 251, 254);
                    }
                    builder.CellFormat.TopPadding = 5;
                    builder.CellFormat.BottomPadding = 5;
                    builder.Write(item.OrderPosition.ToString());

                    builder.InsertCell();
                    builder.Write(item.SparePartArticlePartNumber);

                    builder.InsertCell();
                    // Strips simple HTML from the title: for example "A<br><i>B</i>" becomes "A",
                    // a line break and "B", and "&quot;" becomes a plain quote.
                    builder.Write(item.TitleMl.GetString(_defaultLanguage).Replace("&quot;", "\"").Replace("<br>", Environment.NewLine).Replace("<i>", string.Empty).Replace("</i>", string.Empty));

                    builder.InsertCell();
                    builder.Write(item.QuantityMl.GetString(_defaultLanguage));

                    builder.EndRow();
                    builder.CellFormat.ClearFormatting();
                }
            }

            builder.EndTable();
            t.SetBorders(LineStyle.Single, 0.5, Color.FromArgb(229, 229, 229));
            // After all borders are set to 0.5 pt lines, the inner horizontal borders are
            // overwritten with zero-width white lines, leaving only the outer and vertical lines.
            t.SetBorder(BorderType.Horizontal, LineStyle.Single, 0.0, Color.White, true);
            t.PreferredWidth = PreferredWidth.FromPercent(100);

            doc.Save(Output, SaveFormat.Pdf);
        }

        public IStringResources ResMan { get; private set; }

        public MemoryStream Output { get; private set; }

        /// <summary>
        /// ResMan and Output are null afterwards, so a later Build call throws.
        /// </summary>
        public void Dispose()
        {
            _article = null;
            ResMan = null;
            Output.Dispose();
            Output = null;
        }
    }

    public class NodeChangingCallbackSparePartsPdfBuilder : INodeChangingCallback
    {
        public void NodeInserting(NodeChangingArgs args)
        {
        }

        public void NodeInserted(NodeChangingArgs args)
        {
            // Only Run nodes are changed; other node types and the other three events are left as
            // they are.
            if (args.Node.NodeType == NodeType.Run)
            {
                Aspose.Words.Font font = ((Run)args.Node).Font;
                font.Name = "Arial";
                font.Size = 7;
                font.Bold = false;
            }
        }

        public void NodeRemoving(NodeChangingArgs args)
        {
        }

        public void NodeRemoved(NodeChangingArgs args)
        {
        }
    }
}
