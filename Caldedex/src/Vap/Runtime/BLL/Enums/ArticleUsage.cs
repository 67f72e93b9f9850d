/*
 * Article usage kinds, each described by a string-resource key through DescriptionResManAttribute.
 */
using Caldedex.Vap.Runtime.BLL.Attributes;

namespace Caldedex.Vap.Runtime.BLL.Enums
{
	public enum ArticleUsage
	{
		[DescriptionResMan("Vap.General.UsageAirCondition")]
		AirConditioning = 0,
		[DescriptionResMan("Vap.General.UsageheatPump")]
		HeatPump = 1
	}
}
