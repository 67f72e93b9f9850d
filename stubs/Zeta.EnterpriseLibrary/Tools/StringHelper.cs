// Replacement of Zeta.EnterpriseLibrary (not public), written from its callers in this tree; not the original code.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Zeta.EnterpriseLibrary.Tools
{
	public static class StringHelper
	{
		/// <summary>
		/// The text of the enum value's [Description] attribute, else its name (or, with
		/// fallBackToName false, null).
		/// </summary>
		public static string GetEnumDescription(this object value, bool fallBackToName = true)
		{
			if (value == null)
			{
				return null;
			}
			var field = value.GetType().GetField(value.ToString());
			var attribute = field?.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();
			return attribute?.Description ?? (fallBackToName ? value.ToString() : null);
		}

		/// <summary>
		/// Regex replace with Perl-like option letters: g (all matches, else the first), s (dot
		/// matches newlines), i (ignore case), m (multi-line).
		/// </summary>
		public static string RXReplace(this string input, string pattern, string replacement, string options)
		{
			options = options ?? string.Empty;
			RegexOptions regexOptions =
				(options.Contains("i") ? RegexOptions.IgnoreCase : RegexOptions.None) |
				(options.Contains("s") ? RegexOptions.Singleline : RegexOptions.None) |
				(options.Contains("m") ? RegexOptions.Multiline : RegexOptions.None);
			var regex = new Regex(pattern, regexOptions);
			return input == null ? null : regex.Replace(input, replacement, options.Contains("g") ? -1 : 1);
		}
	}

	public static class HtmlHelper
	{
		/// <summary>
		/// Line breaks of plain text become HTML line breaks.
		/// </summary>
		public static string FormatMultiLine(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}
			return text.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "<br />");
		}
	}

	/// <summary>
	/// Writes objects as readable text for traces.
	/// </summary>
	public static class DumpBuilder
	{
		public static string Dump(object o)
		{
			if (o is DataRow row)
			{
				return string.Join(", ", row.Table.Columns.Cast<DataColumn>().Select(c => c.ColumnName + "=" + Convert.ToString(row[c])));
			}
			if (o is IEnumerable items && !(o is string))
			{
				return "[" + string.Join(", ", items.Cast<object>().Select(Dump)) + "]";
			}
			return o == null ? "null" : o.ToString();
		}
	}
}
