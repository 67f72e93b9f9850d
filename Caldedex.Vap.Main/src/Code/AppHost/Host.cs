/*
 * Application host type that only inherits the runtime Windows host.
 */
namespace Caldedex.Vap.Main.Code.AppHost
{
	public class Host : Runtime.Windows.AppHost.Host
	{
		#region Con-/Destructors

		public Host()
			: base()
		{
		}

		#endregion
	}
}
