/*
 * Holds the outputs of one calculation run together with the parameters that produced it. Most
 * quantities come in a 1 and a 2 variant, and get-only totals add each pair on every read, so they
 * always match the current setter values. UnitType attributes mark which kind of quantity a value
 * is, Unit attributes fix one unit outright, and DisplayFormat strings set the shown precision.
 * Mass flows are not stored here but read from RawResults and scaled.
 */
using Caldedex.Vap.Runtime.DAL.Objects.Vap;
using Caldedex.Vap.Calculation.Units;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Caldedex.Vap.Calculation
{
	public class CalculationResults
	{
		/// <summary>
		/// Must be assigned before CapacityData is read, since that getter dereferences it and
		/// would throw a NullReferenceException on null.
		/// </summary>
		public CalculationParameters UnderlyingParameters { get; set; }

        /// <summary>
        /// The attribute names only the quantity kind, so the concrete unit is resolved from it,
        /// for example through UnitHelper.GetUnitByUnitType and UnitConverter.ConvertForDisplay.
        /// </summary>
        [UnitType(UnitType.RefrigerantCapacity)]
        public double Qo_Verdichter1 { get; set; }

        [UnitType(UnitType.RefrigerantCapacity)]
        public double Qo_Verdichter2 { get; set; }

        [UnitType(UnitType.RefrigerantCapacity)]
        public double Qo_Verdampfer1 { get; set; }

        [UnitType(UnitType.RefrigerantCapacity)]
        public double Qo_Verdampfer2 { get; set; }

        [UnitType(UnitType.RefrigerantCapacity)]
        public double Qo_Min1 { get; set; }

        [UnitType(UnitType.RefrigerantCapacity)]
        public double Qo_Min2 { get; set; }

        [UnitType(UnitType.RefrigerantCapacity)]
        public double Qo_Max1 { get; set; }

        [UnitType(UnitType.RefrigerantCapacity)]
        public double Qo_Max2 { get; set; }

        [UnitType(UnitType.RefrigerantCapacity)]
        public double QheizMax1 { get; set; }

        [UnitType(UnitType.RefrigerantCapacity)]
        public double QheizMax2 { get; set; }

        [UnitType(UnitType.RefrigerantCapacity)]
        public double QheizMin1 { get; set; }

        [UnitType(UnitType.RefrigerantCapacity)]
        public double QheizMin2 { get; set; }

        [UnitType(UnitType.DrivePower)]
        public double Pel1 { get; set; }

        [UnitType(UnitType.DrivePower)]
        public double Pel2 { get; set; }

        [UnitType(UnitType.RefrigerantCapacity)]
        public double Qheiz1 { get; set; }

        /// <summary>
        /// Nullable, unlike the other capacities, so it can remain unset instead of defaulting to
        /// 0.
        /// </summary>
        [UnitType(UnitType.RefrigerantCapacity)]
		[DisplayFormat(DataFormatString = "{0:N2}")]
        public double? Qdesup { get; set; }

        [UnitType(UnitType.RefrigerantCapacity)]
        public double Qheiz2 { get; set; }

        public double COP { get; set; }

        public double COPheiz { get; set; }

        [UnitType(UnitType.Current)]
        public double I1 { get; set; }

        [UnitType(UnitType.Current)]
        public double I2 { get; set; }

        [UnitType(UnitType.Pressure)]
        public double PHD { get; set; }

        [UnitType(UnitType.Pressure)]
        public double Po { get; set; }

        [UnitType(UnitType.Temperature)]
        public double TFUA { get; set; }

        [UnitType(UnitType.Torque)]
        public double M { get; set; }

        [UnitType(UnitType.Temperature)]
        public double Tc { get; set; }

        [UnitType(UnitType.RefrigerantCapacity)]
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double Qc { get; set; }

		[UnitType(UnitType.Frequency)]
        public double FEFC { get; set; }
		
		[UnitType(UnitType.Temperature)]
		[DisplayFormat(DataFormatString = "{0:N2}")]
        public double Tv2 { get; set; }
		
        public double OperatingLimitCurrentXAxisPosition { get; set; }

        public double OperatingLimitCurrentYAxisPosition { get; set; }

        [UnitType(UnitType.RefrigerantCapacity)]
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double Qo_VerdichterTotal
		{
			// Computed on each read; for example 12.5 and 7.5 give 20.0.
			get { return Qo_Verdichter1 + Qo_Verdichter2; }
		}

		[UnitType(UnitType.RefrigerantCapacity)]
		[DisplayFormat(DataFormatString = "{0:N2}")]
        public double Qo_VerdampferTotal
		{
			get { return Qo_Verdampfer1 + Qo_Verdampfer2; }
		}

		[UnitType(UnitType.RefrigerantCapacity)]
		[DisplayFormat(DataFormatString = "{0:N2}")]
        public double Qo_MinTotal
		{
			get { return Qo_Min1 + Qo_Min2; }
		}

		[UnitType(UnitType.RefrigerantCapacity)]
		[DisplayFormat(DataFormatString = "{0:N2}")]
        public double Qo_MaxTotal
		{
			get { return Qo_Max1 + Qo_Max2; }
		}

		/// <summary>
		/// Same sum as QheizMinTotal below, but with the N2 display format; the two are always
		/// equal.
		/// </summary>
		[UnitType(UnitType.RefrigerantCapacity)]
		[DisplayFormat(DataFormatString = "{0:N2}")]
        public double Qc_MinTotal
		{
			get { return QheizMin1 + QheizMin2; }
		}
		
		/// <summary>
		/// Same sum as QheizMaxTotal below, but with the N2 display format.
		/// </summary>
		[UnitType(UnitType.RefrigerantCapacity)]
		[DisplayFormat(DataFormatString = "{0:N2}")]
        public double Qc_MaxTotal
		{
			get { return QheizMax1 + QheizMax2; }
		}
		
		[UnitType(UnitType.DrivePower)]
		[DisplayFormat(DataFormatString = "{0:N2}")]
        public double PelTotal
		{
			get { return Pel1 + Pel2; }
		}

		[UnitType(UnitType.Current)]
		[DisplayFormat(DataFormatString = "{0:N2}")]
        public double ITotal
		{
			get { return I1 + I2; }
		}

		/// <summary>
		/// Left out of JSON output; it only forwards to UnderlyingParameters.CapacityData.
		/// </summary>
		[JsonIgnore]
		public VapCapacityData CapacityData
		{
			get { return UnderlyingParameters.CapacityData; }
		}
		
		[UnitType(UnitType.RefrigerantCapacity)]
        public double QheizTotal
		{
			get { return Qheiz1 + Qheiz2; }
		}
		
		[UnitType(UnitType.RefrigerantCapacity)]
        public double QheizMaxTotal
		{
			get { return QheizMax1 + QheizMax2; }
		}
		
		[UnitType(UnitType.RefrigerantCapacity)]
        public double QheizMinTotal
		{
			get { return QheizMin1 + QheizMin2; }
		}

		[UnitType(UnitType.Temperature)]
        public double To { get; set; }
		
		[UnitType(UnitType.Current)]
		[DisplayFormat(DataFormatString = "{0:N2}")]
        public double IMax { get; set; }
		
		[UnitType(UnitType.Percentage)]
		[DisplayFormat(DataFormatString = "{0:N0}")]
        public double RatioCompressor { get; set; }
		
		[UnitType(UnitType.Percentage)]
		[DisplayFormat(DataFormatString = "{0:N1}")]
        public double RatioRequiredQ { get; set; }

		/// <summary>
		/// A fixed Unit instead of a UnitType, so no user setting applies; the per-second raw value
		/// is multiplied by 3600 seconds per hour, for example 0.25 becomes 900.
		/// </summary>
		[Unit(Unit.kgh)]
		[DisplayFormat(DataFormatString = "{0:N0}")]
        public double Mcomp
        {
			get { return RawResults.m_comp * 3600; }
		}

		[Unit(Unit.kgh)]
		[DisplayFormat(DataFormatString = "{0:N0}")]
        public double Mevap
        {
			get { return RawResults.m_evap * 3600; }
		}

		[Unit(Unit.kgh)]
		[DisplayFormat(DataFormatString = "{0:N0}")]
        public double Mfluid
        {
			get { return RawResults.m_fluid * 3600; }
		}
		
		[Unit(Unit.kgh)]
		[DisplayFormat(DataFormatString = "{0:N0}")]
        public double Mflash
        {
			get { return RawResults.m_flash * 3600; }
		}

		/// <summary>
		/// Pinned to kWatt through Unit, so it is not resolved from the user's capacity setting.
		/// </summary>
		[Unit(Unit.kWatt)]
		[DisplayFormat(DataFormatString = "{0:N3}")]
        public double? HeatFlow { get; set; }

		[Unit(Unit.Kelvin)]
		[DisplayFormat(DataFormatString = "{0:N1}")]
        public double? LogTempDiff { get; set; }
		
		/// <summary>
		/// Created with the object and get-only, so it is never null and cannot be replaced, though
		/// its fields can still be filled in.
		/// </summary>
		public CalculationResultsRaw RawResults { get; } = new CalculationResultsRaw();
	}
}
