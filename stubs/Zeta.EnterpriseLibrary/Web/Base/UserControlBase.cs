// Replacement of Zeta.EnterpriseLibrary (not public), written from its callers in this tree; not the original code.
namespace Zeta.EnterpriseLibrary.Web.Base
{
	/// <summary>
	/// Base of the web user controls.
	/// </summary>
	public class UserControlBase : System.Web.UI.UserControl
	{
	}
}
