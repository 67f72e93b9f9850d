/*
 * Converts HTML fragments, like those of tender and information texts, into XAML, parses the
 * result and checks its elements. The first test uses the tag set the article page writes; the
 * second feeds unclosed tags, entities and unknown markup.
 */
using System.Linq;
using System.Xml.Linq;
using Caldedex.Vap.Tools.Microsoft;
using Xunit;

namespace Caldedex.Tests
{
    /// <summary>
    /// The HTML of tender and information texts as the article page and the text blocks convert it.
    /// </summary>
    public class HtmlXamlConverterTests
    {
        /// <summary>
        /// The converter's elements all come in this XAML presentation namespace, so every lookup
        /// pairs it with the element name.
        /// </summary>
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        [Fact]
        public void TenderText_BecomesSectionWithParagraphsBoldListAndTable()
        {
            const string html = "<p>Semi-hermetic compressor</p><h4>Technical data</h4><b>CALDEDEX<br/>HG22/160-4</b>"
                                + "<table cellpadding=0 border=0><colgroup><col width=250></colgroup>"
                                + "<tr><td align=left width=300>Q<sub>o</sub></td><td>12.5 kW</td></tr></table>"
                                + "<ul><li>Oil sight glass <sup>1)</sup><li>Valves</ul>";

            XElement root = XElement.Parse(HtmlXamlConverter.ConvertHtmlToXamlFull(html, false));

            Assert.Equal(Xaml + "Section", root.Name);
            Assert.Contains(root.Descendants(Xaml + "Paragraph"), p => p.Value == "Semi-hermetic compressor");
            // The br inside the b gives a LineBreak without text, so the two bold parts read as
            // one string.
            Assert.Equal("CALDEDEXHG22/160-4", root.Descendants(Xaml + "Bold").Single().Value);
            Assert.Equal(new[] { "Oil sight glass 1)", "Valves" }, root.Descendants(Xaml + "ListItem").Select(i => i.Value));
            // The sub text joins its cell, so Q and o read as "Qo".
            Assert.Equal(new[] { "Qo", "12.5 kW" }, root.Descendants(Xaml + "TableCell").Select(c => c.Value));
            // The col width of 250 wins over the td's width of 300.
            Assert.Equal("250", root.Descendants(Xaml + "TableColumn").Single().Attribute("Width").Value);
        }

        [Fact]
        public void NonWellFormedHtml_StillConverts()
        {
            const string html = "Line one<br>Line   two<p>Fish &amp; chips &lt;5&gt;&nbsp;&euro;<p>Third <b>bold <i>both</b> end <a href=http://example.com/x?a=1&amp;b=2>link</a> <unknown>kept";

            XElement root = XElement.Parse(HtmlXamlConverter.ConvertHtmlToXamlFull(html, false));

            string[] paragraphs = root.Elements(Xaml + "Paragraph").Select(p => p.Value).ToArray();
            // Runs of spaces collapse to one, entities are decoded with nbsp as U+00A0, and the
            // unknown tag is dropped but its text kept.
            Assert.Equal(new[] { "Line oneLine two", "Fish & chips <5>\u00a0\u20ac", "Third bold both end link kept" }, paragraphs);
            Assert.Single(root.Descendants(Xaml + "LineBreak"));
            // Where b and i overlap, the Italic holds only "both".
            Assert.Equal("both", root.Descendants(Xaml + "Italic").Single().Value);
            // The &amp; in the href is decoded in NavigateUri.
            Assert.Equal("http://example.com/x?a=1&b=2", root.Descendants(Xaml + "Hyperlink").Single().Attribute("NavigateUri").Value);
        }
    }
}
