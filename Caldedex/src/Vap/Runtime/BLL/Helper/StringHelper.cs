using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Zeta.EnterpriseLibrary.Tools;

namespace Caldedex.Vap.Runtime.BLL.Helper
{
    public static class StringHelper
    {
        public enum TrimMode
        {
            Normal,
            RemoveRedundantWhiteSpaces
        }

        public static string GetPlainText(string html)
        {
            if (string.IsNullOrWhiteSpace(html))
                return string.Empty;

            // Line breaks are flattened to spaces first, so later "\r" and "\t" can only come from
            // the tags replaced below. This keeps source formatting from adding blank lines.
            string text = html.Replace("\r", " ");
            text = text.Replace("\n", " ");
            text = text.Replace("\t", string.Empty);

            // Runs of spaces collapse to one space. The tag patterns below allow only "( )*"
            // between the tokens, so one space or several give the same match.
            text = Regex.Replace(text, "( )+", " ");

            //Remove head section
            text = Regex.Replace(text, @"<( )*head([^>])*>", @"<head>", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"(<( )*(/)( )*head( )*>)", "</head>", RegexOptions.IgnoreCase);
            // This works only because the text is now a single line, since "." does not match a
            // newline. The match is greedy, so everything from the first <head> to the last
            // </head> is removed.
            text = Regex.Replace(text, "(<head>).*(</head>)", string.Empty, RegexOptions.IgnoreCase);
            //Remove scripts
            text = Regex.Replace(text, @"<( )*script([^>])*>", @"<script>", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"(<( )*(/)( )*script( )*>)", "</script>", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "(<script>).*?(</script>)", string.Empty, RegexOptions.IgnoreCase);
            //Remove stylesheets
            text = Regex.Replace(text, @"<( )*style([^>])*>", @"<style>", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"(<( )*(/)( )*style( )*>)", "</style>", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "(<style>).*?(</style>)", string.Empty, RegexOptions.IgnoreCase);
            //Insert tabs in spaces of <td> tags
            text = Regex.Replace(text, @"<( )*td([^>])*>", "\t", RegexOptions.IgnoreCase);
            //Insert line breaks in places of <BR> and <LI> tags
            text = Regex.Replace(text, @"<( )*br( )*>", "\r", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<( )*br( )*/( )*>", "\r", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<( )*li( )*>", "\r", RegexOptions.IgnoreCase);
            //Insert line paragraphs (double line breaks) in place
            //if <P>, <DIV> and <TR> tags
            text = Regex.Replace(text, @"<( )*div([^>])*>", "\r\r", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<( )*tr([^>])*>", "\r\r", RegexOptions.IgnoreCase);
            // The pattern also matches tags that start with "p", such as <pre> and <param>, and
            // each of them becomes a paragraph break.
            text = Regex.Replace(text, @"<( )*p([^>])*>", "\r\r", RegexOptions.IgnoreCase);
            //Remove remaining tags like <a>, links, images,
            //comments etc - anything thats enclosed inside < >
            text = Regex.Replace(text, @"<[^>]*>", string.Empty, RegexOptions.IgnoreCase);

            //Replace special characters:
            text = Regex.Replace(text, @" ", " ", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"&bull;", " * ", RegexOptions.IgnoreCase);
            // Entities decoded to "<" or ">" come after tag removal, so decoded text can never be
            // stripped as a tag.
            text = Regex.Replace(text, @"&lsaquo;", "<", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"&rsaquo;", ">", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"&trade;", "™", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"&frasl;", "/", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"&lt;", "<", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"&gt;", ">", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"&copy;", "©", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"&reg;", "®", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"&Delta;", "Δ", RegexOptions.IgnoreCase);
            //Remove all others.
            text = Regex.Replace(text, @"&(.{2,6});", string.Empty, RegexOptions.IgnoreCase);



            //Change multiple tags to single instance and replace with tabs and line breaks
            text = text.Replace("\n", "\r");
            text = Regex.Replace(text, "(\r)( )+(\r)", "\r\r", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "(\t)( )+(\t)", "\t\t", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "(\t)( )+(\r)", "\t\r", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "(\r)( )+(\t)", "\r\t", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "(\r)(\t)+(\r)", "\r\r", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "(\r)(\t)+", "\r\t", RegexOptions.IgnoreCase);

            //Change multiple tags to single tag glitch!
            //Will replace multiple tags of same variety (multiple tabs) with
            //single tag, but will make all into tabs followed by line breaks
            //giving double spaced line instead of single space.
            //This piece of code should correct it.
            string replaceTabString = "\r\r\r";
            string replaceTabsString = "\t\t\t\t\t";

            // Each pass shortens runs of the current length by one and then raises that length by
            // one. Runs of three or more "\r" end up as two, and runs of five or more "\t" end up
            // as four. Text.Length sets the upper bound on how many passes run.
            for (int index = 0; index < text.Length; index++)
            {
                text = text.Replace(replaceTabString, "\r\r");
                text = text.Replace(replaceTabsString, "\t\t\t\t");

                replaceTabString += "\r";
                replaceTabsString += "\t";
            }


            return text;
        }

        /// <summary>
        /// Normal only trims the ends. RemoveRedundantWhiteSpaces turns every whitespace run,
        /// including line breaks, into one space but leaves a space at each end. A null input
        /// throws in either mode.
        /// </summary>
        public static string Trim(TrimMode mode, string input)
        {
            if (mode == TrimMode.RemoveRedundantWhiteSpaces)
            {
                return Regex.Replace(input, @"[\s]+", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            }

            return input.Trim();
        }

        /// <summary>
        /// Joins the non-empty lines with " - ", for example "a\r\n\r\nb" gives "a - b". It splits
        /// only on Environment.NewLine, so a lone "\n" stays in the text.
        /// </summary>
        public static string GetSingleLine(string input)
        {
            var lines = input.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            var builder = new StringBuilder();
            foreach (var line in lines)
            {
                if (builder.Length > 0)
                {
                    builder.Append(" - ");
                }
                builder.Append(line);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Extract text of the "Description"-Attribute for enums
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetEnumDescription(Enum value)
        {
            return Zeta.EnterpriseLibrary.Tools.StringHelper.GetEnumDescription(value, false);
        }
    }
}
