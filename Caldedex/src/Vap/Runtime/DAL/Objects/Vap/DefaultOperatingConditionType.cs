/*
 * Three climate-specific keys are the shared Standard key with a short prefix added; Standard
 * itself has no prefix.
 */
namespace Caldedex.Vap.Runtime.DAL.Objects.Vap
{
	public struct DefaultOperatingConditionType
	{
		// SSoT für die ConstPrefix-Property in der "DefaultOperatingConditions"-Tabelle.
		public static string Klima = "K_VapDefaultOperatingConditionID";

		public static string Normalkühlung = "NK_VapDefaultOperatingConditionID";

		public static string Tiefkühlung = "TK_VapDefaultOperatingConditionID";

		public static string Standard = "VapDefaultOperatingConditionID";
	}
}
