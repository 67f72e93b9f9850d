/*
 * Derives from the library's PageBase without adding members; the constructor only calls base.
 */
using Zeta.EnterpriseLibrary.Web.Base;

namespace Caldedex.Vap.Runtime.Base.Web
{
	public class PageBase : Zeta.EnterpriseLibrary.Web.Base.PageBase
	{
		public PageBase()
			: base()
		{
		}
	}
}
