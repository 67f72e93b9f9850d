/*
 * Text helpers for HTML: a regex pipeline that strips markup into plain text, replacement of the
 * tilde with the web application path, line-break and fixed letter-sequence substitutions, and a
 * reduction of paragraph markup to break tags. ReplaceTilde reads HttpContext.Current, so it, and
 * ReplaceGreekCharsHtml, which calls it, work only during a web request.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
using Zeta.EnterpriseLibrary.Tools;

namespace Caldedex.Vap.Runtime.BLL.Helper
{
	public static class HtmlHelper
	{
		/// <summary>
		/// Works in stages whose order matters: flatten whitespace, drop head, script and style
		/// blocks, turn layout tags into tabs and carriage returns, strip all other tags, decode a
		/// fixed set of entities and drop the rest, then tidy and shorten runs of breaks and tabs
		/// before converting them to Environment.NewLine. The input must not be null.
		/// </summary>
		public static string ConvertHtmlToPlainText(string html)
		{
			// Line breaks in the source become spaces, so only breaks produced from tags survive
			// into the output.
			string text = html.Replace("\r", " ");
			text = text.Replace("\n", " ");
			text = text.Replace("\t", string.Empty);
			// Whitespace is collapsed first so the single-line .* patterns below can match whole
			// blocks; the head pattern is greedy and removes everything from the first opening tag
			// to the last closing one, while script and style blocks are matched one at a time.
			text = Regex.Replace(text, "(\\s)+", " ", RegexOptions.Singleline);
			text = Regex.Replace(text, "<( )*head([^>])*>", "<head>", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "(<( )*(/)( )*head( )*>)", "</head>", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "(<head>).*(</head>)", string.Empty, RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<( )*script([^>])*>", "<script>", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "(<( )*(/)( )*script( )*>)", "</script>", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "(<script>).*?(</script>)", string.Empty, RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<( )*style([^>])*>", "<style>", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "(<( )*(/)( )*style( )*>)", "</style>", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "(<style>).*?(</style>)", string.Empty, RegexOptions.IgnoreCase);
			// Each table cell start becomes a tab; td tags with attributes match too because of
			// ([^>])*.
			text = Regex.Replace(text, "<( )*td([^>])*>", "\t", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<( )*br( )*>", "\r", RegexOptions.IgnoreCase);
			// Only a bare li tag without attributes gets a new line and a dash prefix.
			text = Regex.Replace(text, "<( )*li( )*>", "\r- ", RegexOptions.IgnoreCase);
			// Opening block-level tags become a blank line; closing tags such as </p> don't match
			// because of the slash and are removed by the general tag pattern instead.
			text = Regex.Replace(text, "<( )*div([^>])*>", "\r\r", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<( )*tr([^>])*>", "\r\r", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<( )*p([^>])*>", "\r\r", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<( )*ol([^>])*>", "\r\r", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<( )*ul([^>])*>", "\r\r", RegexOptions.IgnoreCase);
			// Runs after entity-free tag handling; &lt; and &gt; are decoded later so decoded
			// brackets are not mistaken for tags.
			text = Regex.Replace(text, "<[^>]*>", string.Empty, RegexOptions.IgnoreCase);
			text = Regex.Replace(text, " ", " ", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "&bull;", " * ", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "&lsaquo;", "<", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "&rsaquo;", ">", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "&trade;", "(tm)", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "&frasl;", "/", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "&lt;", "<", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "&gt;", ">", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "&copy;", "(c)", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "&reg;", "(r)", RegexOptions.IgnoreCase);
			// Any entity still left, with 2 to 6 characters between & and ;, is removed, for
			// example &amp; or &#39;.
			text = Regex.Replace(text, "&(.{2,6});", string.Empty, RegexOptions.IgnoreCase);
			text = text.Replace("\n", "\r");
			// These steps remove spaces or tabs sitting between breaks and tabs, so "\r  \r"
			// becomes "\r\r" and a break followed by several tabs keeps just one tab.
			text = Regex.Replace(text, "(\r)( )+(\r)", "\r\r", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "(\t)( )+(\t)", "\t\t", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "(\t)( )+(\r)", "\t\r", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "(\r)( )+(\t)", "\r\t", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "(\r)(\t)+(\r)", "\r\r", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "(\r)(\t)+", "\r\t", RegexOptions.IgnoreCase);
			// Pass i replaces non-overlapping runs of i+3 breaks with two and runs of i+5 tabs
			// with four, and each run grows by one character per pass; the loop bound is re-read
			// from the shrinking text. For example, "a\r\r\rb" becomes "a\r\rb" on the first pass.
			string breakRun = "\r\r\r";
			string tabRun = "\t\t\t\t\t";
			for (int i = 0; i < text.Length; i++)
			{
				text = text.Replace(breakRun, "\r\r");
				text = text.Replace(tabRun, "\t\t\t\t");
				breakRun += "\r";
				tabRun += "\t";
			}
			// Drops one space after each break, so lines don't start with the space left over from
			// whitespace collapsing.
			text = text.Replace("\r ", "\r");
			text = text.Replace("\r", Environment.NewLine);
			return text.Trim();
		}

		/// <summary>
		/// Replaces every tilde, not only a leading one, with the application path. At the root
		/// path "/" the tilde is removed instead, so "~/images" becomes "/images" rather than
		/// "//images"; under "/app" it becomes "/app/images". Null passes through unchanged.
		/// </summary>
		public static string ReplaceTilde(string s)
		{
			if (s == null)
			{
				return null;
			}
			if (HttpContext.Current.Request.ApplicationPath == "/")
			{
				return s.Replace("~", "");
			}
			return s.Replace("~", HttpContext.Current.Request.ApplicationPath);
		}

		/// <summary>
		/// Regex.Replace throws on null input, so s must not be null.
		/// </summary>
		public static string ReplaceLineBreaks(string s)
		{
			s = Regex.Replace(s, "\n", "<br />");
			s = Regex.Replace(s, "\r\n", "<br />");
			return s;
		}

		/// <summary>
		/// Maps fixed letter sequences to markup in order. The slash forms are matched before the
		/// single-letter rule, which turns a standalone D followed by anything other than a letter,
		/// digit, underscore, apostrophe, dot or hyphen into &amp;Delta;. For example, "D / SS"
		/// becomes "&amp;Delta;/YY".
		/// </summary>
		public static string ReplaceGreekCharsHtml(string s)
		{
			s = Regex.Replace(s, "\\bD\\s*/\\s*SSS\\b", "&Delta;/YYY");
			s = Regex.Replace(s, "\\bS\\s*/\\s*SS\\b", "Y/YY");
			s = Regex.Replace(s, "\\bD\\s*/\\s*SS\\b", "&Delta;/YY");
			s = Regex.Replace(s, "\\bD\\s*/\\s*S\\b", "&Delta;/Y");
			s = Regex.Replace(s, "\\bD([^\\w'\\.\\-])", "&Delta;$1");
			s = Regex.Replace(s, "\\bD\\s*/\\s*YYY\\b", "&Delta;/YYY");
			s = Regex.Replace(s, "\\bS\\s*/\\s*YY\\b", "Y/YY");
			s = Regex.Replace(s, "\\bD\\s*/\\s*YY\\b", "&Delta;/YY");
			s = Regex.Replace(s, "\\bD\\s*/\\s*Y\\b", "&Delta;/Y");
			// The image path is built with ReplaceTilde("~"), giving "/images/..." at the site
			// root and "/app/images/..." under "/app".
			s = s.Replace("^equal^", "<img runat=server src='" + ReplaceTilde("~") + "/images/Character_Estimated_8pt.gif' align=absmiddle />");
			return s;
		}

		/// <summary>
		/// Null, empty or whitespace-only input is returned unchanged; anything else is trimmed
		/// first.
		/// </summary>
		public static string ConvertHtmlParagraphsToBreaks(string html)
		{
			if (html == null || html.Trim().Length <= 0)
			{
				return html;
			}
			html = html.Trim();
			// A final closing paragraph tag is cut off so the result doesn't end in two breaks.
			if (html.EndsWith("</p>") || html.EndsWith("</P>"))
			{
				html = html.Substring(0, html.Length - "</p>".Length);
			}
			// Opening p tags vanish and each closing one becomes two breaks; closing p tags with
			// other content are removed afterwards.
			html = html.RXReplace("<p[^>]*>", string.Empty, "gsi");
			html = html.Replace("</p>", "<br /><br />");
			html = html.Replace("</P>", "<br /><br />");
			html = html.RXReplace("</p[^>]*>", string.Empty, "gsi");
			// Keeps tags whose text after '<' begins with br, em, strong, i or b, or the closing
			// forms of these, and removes every other tag.
			html = html.RXReplace("<(?!br|em|strong|i|b|/em|/strong|/i|/b)[^>]*>", string.Empty, "gsi");
			return html;
		}
	}
}
