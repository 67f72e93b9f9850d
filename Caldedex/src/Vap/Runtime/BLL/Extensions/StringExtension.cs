/*
 * String conveniences: forwarding to StringHelper and HttpUtility, a null-or-empty test, and
 * converting text into a nullable value type through its TypeDescriptor converter.
 */
using System.ComponentModel;
using System.Web;
using Caldedex.Vap.Runtime.BLL.Helper;

namespace Caldedex.Vap.Runtime.BLL.Extensions
{
    public static class StringExtension
    {
        public static string GetPlainText(this string value)
        {
            return StringHelper.GetPlainText(value);
        }

        public static string UrlEncode(this string value)
        {
            return HttpUtility.UrlEncode(value);
        }

        public static string HtmlEncode(this string value)
        {
            return HttpUtility.HtmlEncode(value);
        }

        public static bool HasValue(this string value)
        {
            return !string.IsNullOrEmpty(value);
        }

        public static T? ToNullable<T>(this string s) where T : struct
        {
            T? result = new T?();
            try
            {
                // Null, empty or whitespace-only text gives null without converting. For example,
                // "  " gives null, while "42" for int gives 42.
                if (!string.IsNullOrEmpty(s) && s.Trim().Length > 0)
                {
                    result = (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFrom(s);
                }
            }
            catch (System.Exception e)
            {
                // Any converter failure, such as "abc" for int, is wrapped with the input and the
                // target type name, and the original is kept as the inner exception.
                throw new System.Exception("ToNullable: Failed to convert '" + s + "' to nullable " + typeof(T).Name, e);
            }

            return result;
        }
    }
}
