/*
 * Operating condition kinds; None is zero, the default of an unset value.
 */
namespace Caldedex.Vap.Runtime.BLL.Enums
{
	public enum OperatingConditionType
	{
		None,
		TK,
		NK,
		K,
	}
}
