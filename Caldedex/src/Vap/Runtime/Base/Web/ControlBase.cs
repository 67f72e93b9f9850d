/*
 * Empty web control base extending the Zeta library's UserControlBase.
 */
using System.Web.UI.HtmlControls;
using Zeta.EnterpriseLibrary.Web.Base;

namespace Caldedex.Vap.Runtime.Base.Web
{
	public class ControlBase : UserControlBase
	{
		public ControlBase()
		{}
	}
}
