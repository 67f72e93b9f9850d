/*
 * Turns text into display forms: ConvertToPlainText reduces an HTML fragment to plain text built
 * from \r line breaks and \t cell separators, Trim either trims the ends or collapses whitespace
 * runs, and GetSingleLine joins lines with " - ". ConvertToPlainText is a fixed chain of rewrites
 * whose order matters: source breaks are flattened, block tags become breaks, remaining tags and
 * entities are dropped, then whitespace around breaks is tidied.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Caldedex.Vap.Runtime.Helper
{
    /// <summary>
    /// Helps working with strings.
    /// </summary>
    public static class StringHelper
    {
        #region " Methods "

        /// <summary>
        /// Converts a html fragment to a plaintext representation.
        /// </summary>
        /// <param name="html">The html fragment.</param>
        public static string ConvertToPlainText(string html)
        {
            // Null, empty or whitespace-only input returns an empty string, not null.
            if (string.IsNullOrWhiteSpace(html))
            {
                return string.Empty;
            }

            // Source line breaks become spaces and source tabs vanish, so every \r and \t in the
            // result comes from a tag rule below, and the later .* patterns, which cannot cross
            // \n, can span the whole fragment.
            var text = html.Replace("\r", " ");
            text = text.Replace("\n", " ");
            text = text.Replace("\t", string.Empty);
            text = Regex.Replace(text, @"( )+", " ");

            // turns <head></head> into <head/> without changing stuff in between the tags
            text = Regex.Replace(text, @"<( )*head([^>])*>", "<head>", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"(<( )*(/)( )*head( )*>)", "</head>", RegexOptions.IgnoreCase);
            // The .* is greedy: with two head sections, everything from the first <head> to the
            // last </head> is removed.
            text = Regex.Replace(text, "(<head>).*(</head>)", string.Empty, RegexOptions.IgnoreCase);

            // turns <script></script> into <script/> without changing stuff in between the tags
            text = Regex.Replace(text, @"<( )*script([^>])*>", "<script>", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"(<( )*(/)( )*script( )*>)", "</script>", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "(<script>).*(</script>)", string.Empty, RegexOptions.IgnoreCase);

            // turns <style></style> into <style/> without changing stuff in between the tags
            text = Regex.Replace(text, @"<( )*style([^>])*>", "<style>", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"(<( )*(/)( )*style( )*>)", "</style>", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "(<style>).*(</style>)", string.Empty, RegexOptions.IgnoreCase);

            // replace special tags
            text = Regex.Replace(text, @"<( )*td([^>])*>", "\t", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<( )*br( )*>", "\r", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<( )*br( )*/( )*>", "\r", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<( )*li( )*>", "\r", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<( )*div([^>])*>", "\r\r", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<( )*tr([^>])*>", "\r\r", RegexOptions.IgnoreCase);
            // Matches any opening tag whose name starts with p, such as <pre>, because [^>]*
            // accepts the rest of the name.
            text = Regex.Replace(text, @"<( )*p([^>])*>", "\r\r", RegexOptions.IgnoreCase);

            // but keeps all the other tags even if they are not valid html
            text = Regex.Replace(text, @"<[^>]*>", string.Empty, RegexOptions.IgnoreCase);

            text = Regex.Replace(text, "&nbsp;", " ", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "&bull;", " * ", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "&lsaquo;", "<", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "&rsaquo;", ">", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "&trade;", "(tm)", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "&frasl;", "/", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "&lt;", "<", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "&gt;", ">", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "&copy;", "(c)", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "&reg;", "(r)", RegexOptions.IgnoreCase);
            // The replacement has no closing semicolon, so the catch-all below removes it only if
            // a semicolon follows within two characters.
            text = Regex.Replace(text, "&Delta;", "&#916", RegexOptions.IgnoreCase);
            // Any other entity with two to six characters between & and ; is deleted, for example
            // "&amp;" and "&#39;".
            text = Regex.Replace(text, @"&(.{2,6});", string.Empty, RegexOptions.IgnoreCase);
            text = text.Replace("\n", "\r");
            // Spaces between break and tab characters are removed and tabs between two breaks are
            // dropped, so empty table cells do not leave whitespace-only lines.
            text = Regex.Replace(text, @"(\r)( )+(\r)", "\r\r", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"(\t)( )+(\t)", "\t\t", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"(\t)( )+(\r)", "\t\r", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"(\r)( )+(\t)", "\r\t", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"(\r)(\t)+(\r)", "\r\r", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"(\r)(\t)+", "\r\t", RegexOptions.IgnoreCase);

            var pattern = "\r\r\r";
            var slashSlashT = "\t\t\t\t\t";
            // Each pass rewrites non-overlapping runs of the current length (first three \r and
            // five \t) to two \r or four \t, then lengthens both patterns by one. Six \r become
            // four in the first pass and two in the second.
            for (var i = 0; i < text.Length; i++)
            {
                text = text.Replace(pattern, "\r\r");
                text = text.Replace(slashSlashT, "\t\t\t\t");
                pattern += "\r";
                slashSlashT += "\t";
            }

            return text;
        }

        /// <summary>
        /// Trims the string input using the given mode.
        /// </summary>
        public static string Trim(TrimMode mode, string input)
        {
            switch (mode)
            {
                case TrimMode.Normal:
                    return input.Trim();
                case TrimMode.RemoveRedundantWhiteSpaces:
                    // Runs of any whitespace, line breaks included, become one space, but the ends
                    // are not trimmed: "  a\r\n b " gives " a b ".
                    return Regex.Replace(input, @"[\s]+", " ", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                default:
                    return input.Trim();
            }
        }
        #region "    GetSingleLine    "

        public static string GetSingleLine(string input)
        {
            // Splits only on Environment.NewLine, so on Windows a bare \n stays inside a line.
            // Empty entries from consecutive breaks are dropped, so "a" + NewLine + NewLine + "b"
            // gives "a - b". Null input throws.
            var lines = input.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries); //single or multiple line breaks
            var sb = new StringBuilder();
            foreach (var line in lines)
            {
                if (sb.Length > 0)
                {
                    sb.Append(" - ");
                }
                sb.Append(line);
            }
            return sb.ToString();
        }
        #endregion
        #endregion

        #region " Types "

        public enum TrimMode
        {
            Normal,
            RemoveRedundantWhiteSpaces
        }
        #endregion
    }
}
