/*
 * Holds the two Version values that HostSettings checks for stationary and mobile mode.
 */
namespace Caldedex.Vap.Runtime.BLL.Base.AppHost
{
	public struct AppVersion
	{
		public const string Stationary = "standard";
		public const string Mobile = "mobile";
	}
}
