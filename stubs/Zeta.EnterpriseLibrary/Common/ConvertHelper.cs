// Replacement of Zeta.EnterpriseLibrary (not public), written from its callers in this tree; not the original code.
using System;
using System.Globalization;

namespace Zeta.EnterpriseLibrary.Common
{
	/// <summary>
	/// Converts loosely typed values (config strings, database values, UI values); what can't be
	/// converted gives the fallback instead of an exception.
	/// </summary>
	public static class ConvertHelper
	{
		public static bool ToBoolean(object o, bool fallBackTo = false)
		{
			if (o == null || o == DBNull.Value)
			{
				return fallBackTo;
			}
			if (o is bool b)
			{
				return b;
			}
			string s = Convert.ToString(o, CultureInfo.InvariantCulture).Trim();
			if (s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) || s.Equals("yes", StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			if (s == "0" || s.Equals("false", StringComparison.OrdinalIgnoreCase) || s.Equals("no", StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}
			return fallBackTo;
		}

		public static int ToInt32(object o, int fallBackTo = 0)
		{
			double d = ToDouble(o, double.NaN);
			return double.IsNaN(d) ? fallBackTo : (int)Math.Round(d);
		}

		public static double ToDouble(this object o, double fallBackTo = 0)
		{
			if (o == null || o == DBNull.Value)
			{
				return fallBackTo;
			}
			if (o is IConvertible && !(o is string))
			{
				try
				{
					return Convert.ToDouble(o, CultureInfo.InvariantCulture);
				}
				catch (Exception x) when (x is FormatException || x is InvalidCastException || x is OverflowException)
				{
					return fallBackTo;
				}
			}
			string s = o.ToString().Trim();
			if (double.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out double d) ||
				double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
			{
				return d;
			}
			return fallBackTo;
		}

		/// <summary>
		/// Like <see cref="ToDouble"/>; a value outside the decimal range gives the fallback.
		/// </summary>
		public static decimal ToDecimal(this object o, decimal fallBackTo = 0)
		{
			if (o is decimal m)
			{
				return m;
			}
			double d = ToDouble(o, double.NaN);
			try
			{
				return double.IsNaN(d) ? fallBackTo : Convert.ToDecimal(d);
			}
			catch (OverflowException)
			{
				return fallBackTo;
			}
		}

		public static bool IsDouble(object o)
		{
			return !double.IsNaN(ToDouble(o, double.NaN));
		}

		public static bool IsFloat(object o)
		{
			return IsDouble(o);
		}

		public static DateTime ToDateTime(object o, DateTime fallBackTo = default(DateTime))
		{
			if (o == null || o == DBNull.Value)
			{
				return fallBackTo;
			}
			if (o is DateTime d)
			{
				return d;
			}
			return DateTime.TryParse(o.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.None, out d) ||
				DateTime.TryParse(o.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
				? d
				: fallBackTo;
		}

		public static string ToString(object o, string fallBackTo = null)
		{
			return o == null || o == DBNull.Value ? fallBackTo : Convert.ToString(o, CultureInfo.CurrentCulture);
		}
	}
}
