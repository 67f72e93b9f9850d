namespace Caldedex.Vap.Calculation.Enums
{  
	using Runtime.BLL.Attributes;

    /// <summary>
	/// Operating mode for CO2
	/// </summary>
	public enum OperatingModeCO2
	{
		/// <summary>
		/// Subcritical operation mode.
		/// </summary>
		[DescriptionResMan("Vap.General.Subcritical")]
		Subcritical = 0,

		/// <summary>
		/// Transcritical operation mode.
		/// </summary>
		[DescriptionResMan("Vap.General.Transcritical")]
		Transcritical = 1,
	}
}
