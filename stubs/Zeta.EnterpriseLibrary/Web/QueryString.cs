// Replacement of Zeta.EnterpriseLibrary (not public), written from its callers in this tree; not the original code.
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Zeta.EnterpriseLibrary.Web
{
	/// <summary>
	/// A page URL with its query string parameters.
	/// </summary>
	public class QueryString
	{
		private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

		public QueryString(string baseUrl)
		{
			BaseUrl = baseUrl;
		}

		public string BaseUrl { get; }

		public string this[string name]
		{
			get { return _values.TryGetValue(name, out string value) ? value : null; }
			set { _values[name] = value; }
		}

		/// <summary>
		/// The URL with all parameters, e.g. "~/Pages/ProductGroup.aspx?ItemObjectID=A1".
		/// </summary>
		public string AllUrl
		{
			get
			{
				return _values.Count == 0
					? BaseUrl
					: BaseUrl + "?" + string.Join("&", _values.Select(p => HttpUtility.UrlEncode(p.Key) + "=" + HttpUtility.UrlEncode(p.Value)));
			}
		}
	}
}
