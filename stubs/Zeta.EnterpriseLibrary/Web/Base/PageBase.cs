// Replacement of Zeta.EnterpriseLibrary (not public), written from its callers in this tree; not the original code.
using System.Web;

namespace Zeta.EnterpriseLibrary.Web.Base
{
	/// <summary>
	/// Base of the web pages.
	/// </summary>
	public class PageBase : System.Web.UI.Page
	{
		/// <summary>
		/// "~" becomes the application's virtual root ("" outside a web application).
		/// </summary>
		public static string ReplaceTilde(string url)
		{
			if (url == null || !url.StartsWith("~"))
			{
				return url;
			}
			// Outside a web request HttpRuntime is left alone: under Mono its first use swaps the
			// program's configuration for the web one, and the appSettings are gone.
			string root = HttpContext.Current == null ? string.Empty : (HttpRuntime.AppDomainAppVirtualPath ?? string.Empty).TrimEnd('/');
			return root + url.Substring(1);
		}
	}

}
