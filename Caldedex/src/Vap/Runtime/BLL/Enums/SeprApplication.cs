/*
 * Application kinds with fixed numbers, plus the two calculation name constants.
 */
namespace Caldedex.Vap.Runtime.BLL.Enums
{
	public enum SeprApplication
	{
		NK = 0,
		TK = 1
	}
	public struct SeprCalculation
	{
		public const string SEPR = "SEPR";
		public const string COP = "COP";

	}
}
