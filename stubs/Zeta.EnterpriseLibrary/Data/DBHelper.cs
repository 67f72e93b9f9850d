// Replacement of Zeta.EnterpriseLibrary (not public), written from its callers in this tree; not the original code.
using System;
using System.ComponentModel;
using System.Globalization;

namespace Zeta.EnterpriseLibrary.Data
{
	/// <summary>
	/// How a null or empty value is written into a parameter or a field.
	/// </summary>
	[Flags]
	public enum NullBehaviour
	{
		Default = 0,
		IsEmpty = 1,
		IsEmptyOrDBNull = 2,
		NullIfEmptyString = 4,
		StoreDbNullForEmptyString = 8,
		StoreNullIfValueIs0 = 16
	}

	/// <summary>
	/// Reads database values into typed fields and back; DBNull becomes the type's default.
	/// </summary>
	public static class DBHelper
	{
		public static void ReadField<T>(out T value, object o)
		{
			value = (T)ConvertValue(o, typeof(T), default(T));
		}

		public static string ReadFieldString(object o, string defaultValue = null)
		{
			return (string)ConvertValue(o, typeof(string), defaultValue);
		}

		public static int ReadFieldInteger(object o, int defaultValue = 0)
		{
			return (int)ConvertValue(o, typeof(int), defaultValue);
		}

		public static double ReadFieldDouble(object o, double defaultValue = 0)
		{
			return (double)ConvertValue(o, typeof(double), defaultValue);
		}

		public static bool ReadFieldBoolean(object o, bool defaultValue = false)
		{
			return (bool)ConvertValue(o, typeof(bool), defaultValue);
		}

		/// <summary>
		/// Null becomes DBNull, so the value can be assigned to a DataRow column.
		/// </summary>
		public static object WriteField(object value)
		{
			return value ?? DBNull.Value;
		}

		public static object WriteField(object value, NullBehaviour nullBehaviour)
		{
			if (value is string s && s.Length == 0 && (nullBehaviour & (NullBehaviour.StoreDbNullForEmptyString | NullBehaviour.NullIfEmptyString | NullBehaviour.IsEmpty | NullBehaviour.IsEmptyOrDBNull)) != 0)
			{
				return DBNull.Value;
			}
			if ((nullBehaviour & NullBehaviour.StoreNullIfValueIs0) != 0 && value is IConvertible && !(value is string) && Convert.ToDouble(value, CultureInfo.InvariantCulture) == 0)
			{
				return DBNull.Value;
			}
			return WriteField(value);
		}

		internal static object ConvertValue(object o, Type type, object defaultValue)
		{
			if (o == null || o == DBNull.Value)
			{
				return defaultValue;
			}
			Type target = Nullable.GetUnderlyingType(type) ?? type;
			if (target.IsInstanceOfType(o))
			{
				return o;
			}
			if (target == typeof(string))
			{
				return Convert.ToString(o, CultureInfo.InvariantCulture);
			}
			if (target == typeof(Guid))
			{
				return o is byte[] bytes ? new Guid(bytes) : new Guid(o.ToString());
			}
			if (target.IsEnum)
			{
				return o is string name ? Enum.Parse(target, name, true) : Enum.ToObject(target, Convert.ToInt64(o, CultureInfo.InvariantCulture));
			}
			if (target == typeof(bool) && o is string text)
			{
				return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
			}
			if (target == typeof(DateTime) && o is string date)
			{
				return DateTime.Parse(date, CultureInfo.InvariantCulture);
			}
			if (target == typeof(byte[]))
			{
				return defaultValue;
			}
			return Convert.ChangeType(o, target, CultureInfo.InvariantCulture);
		}
	}
}
