namespace Caldedex.Vap.Runtime.BLL.Base.AppHost
{
	/// <summary>
	/// The settings of a host; HostSettings implements it.
	/// </summary>
	public interface IVapSettings
	{
	}
}
