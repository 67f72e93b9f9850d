/*
 * Chooses whether temperatures refer to the dew point or the medium; descriptions come from
 * string-resource keys.
 */
using Caldedex.Vap.Runtime.BLL.Attributes;

namespace Caldedex.Vap.Runtime.BLL.Enums
{
	public enum ReferenceTemperature
	{
		[DescriptionResMan("Vap.General.ReferenceTemperature.DewPoint")]
		DewPoint = 0,

		[DescriptionResMan("Vap.General.ReferenceTemperature.MediumTemperature")]
		MediumTemperature = 1
	}
}
