/*
 * Builds one row of a performance table in which each of ten value cells shows, for one
 * calculation parameter set, the sum of the two per-compressor result fields for capacity, drive
 * power and, optionally, current. Calculate fills _cresults through one provider, chosen by the
 * first parameter set's compressor, and skips sets whose To is double.MinValue. Each ValueN getter
 * reads _cparams[N-1] and _cresults[N-1], and shows text only when the (To, Tc) point lies in at
 * least one of three application-limit polygons. RowHead2 labels the lines of every value cell in
 * the same order the cells write them.
 */
namespace Caldedex.Vap.Main.Code.ListItems {
	public class PerformanceDataDupListItem : Caldedex.Vap.Main.Code.Base.PerformanceDataListItemBase {
		/// <summary>
		/// The getters index the array from 0 to 9, so reading Value10 on an array with fewer than
		/// ten entries throws an IndexOutOfRangeException.
		/// </summary>
		public PerformanceDataDupListItem(Caldedex.Vap.Calculation.CalculationParameters[] @params) : base(@params) {
		}
		public override string RowHead1 {
			get {
				// Only the first parameter set's Tc labels the row, converted to the display unit
				// and shown with no decimals; for example, 45.4 shows as "45".
				return Caldedex.Vap.Calculation.Units.UnitConverter.ConvertTemperatureForDisplay(_cparams[0].Tc).ToString("N0");
			}
		}
		public override string RowHead2 {
			get {
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				// Leistung
				// Einheit Q abhängig von Benutzereinstellung (KW , TR , BTUH, W)
				if (Caldedex.Vap.Calculation.Units.UnitHelper.GetUnitByUnitType(Caldedex.Vap.Calculation.Units.UnitType.RefrigerantCapacity) == Caldedex.Vap.Calculation.Units.Unit.kWatt) sb.AppendLine("Q [W]");
				else sb.AppendLine(string.Format("Q [{0}]", Zeta.EnterpriseLibrary.Tools.StringHelper.GetEnumDescription(Caldedex.Vap.Calculation.Units.UnitHelper.GetUnitByUnitType(Caldedex.Vap.Calculation.Units.UnitType.RefrigerantCapacity))));
				// AppendLine keeps P on the second line so the labels line up with the capacity
				// and power lines in each value cell.
				sb.AppendLine(string.Format("P [{0}]", Zeta.EnterpriseLibrary.Tools.StringHelper.GetEnumDescription(Caldedex.Vap.Calculation.Units.UnitHelper.GetUnitByUnitType(Caldedex.Vap.Calculation.Units.UnitType.DrivePower))));
				// The current label is added with Append, with no trailing newline, and only when
				// IsCurrentVisible is set, which matches the optional third line of the value
				// cells.
				if (this.IsCurrentVisible) sb.Append(string.Format("I [{0}]", Zeta.EnterpriseLibrary.Tools.StringHelper.GetEnumDescription(Caldedex.Vap.Calculation.Units.UnitHelper.GetUnitByUnitType(Caldedex.Vap.Calculation.Units.UnitType.Current))));
				return sb.ToString();
			}
		}
		/// <summary>
		/// Value1 to Value10 differ only in the index they read (column N uses index N-1); a point
		/// outside the application limits gives an empty cell rather than a number.
		/// </summary>
		public override string Value1 {
			get {
				if (this.InsideApplicationLimits(this._cparams[0].To, this._cparams[0].Tc, this._cparams[0].CapacityData)) {
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					// The two capacity fields are added before display conversion; for example,
					// 3.2 and 2.8 pass 6.0 to GetRefrigerantCapacityForDisplay.
					sb.AppendLine(GetRefrigerantCapacityForDisplay(this._cresults[0].Qo_Verdichter1 + this._cresults[0].Qo_Verdichter2));
					// The summed drive power is converted to the user's unit and formatted with
					// two decimals, so a converted 1.734 prints as "1.73".
					sb.AppendLine(Caldedex.Vap.Calculation.Units.UnitConverter.ConvertDrivePowerForDisplay(this._cresults[0].Pel1 + this._cresults[0].Pel2).ToString("N2"));
					// Current is summed and printed without conversion, as the last line with no
					// trailing newline, so the cell holds two or three lines to match RowHead2.
					if (IsCurrentVisible) sb.Append((this._cresults[0].I1 + this._cresults[0].I2).ToString("N2"));
					return sb.ToString();
				}
				return string.Empty;
			}
		}
		/// <summary>
		/// This is the same layout as Value1, applied to the second parameter set and its result.
		/// </summary>
		public override string Value2 {
			get {
				if (this.InsideApplicationLimits(this._cparams[1].To, this._cparams[1].Tc, this._cparams[1].CapacityData)) {
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					sb.AppendLine(GetRefrigerantCapacityForDisplay(this._cresults[1].Qo_Verdichter1 + this._cresults[1].Qo_Verdichter2));
					sb.AppendLine(Caldedex.Vap.Calculation.Units.UnitConverter.ConvertDrivePowerForDisplay(this._cresults[1].Pel1 + this._cresults[1].Pel2).ToString("N2"));
					if (IsCurrentVisible) sb.Append((this._cresults[1].I1 + this._cresults[1].I2).ToString("N2"));
					return sb.ToString();
				}
				return string.Empty;
			}
		}
		public override string Value3 {
			get {
				// The limits are checked with this column's own To, Tc and CapacityData, so
				// columns in one row can differ in whether they are shown.
				if (this.InsideApplicationLimits(this._cparams[2].To, this._cparams[2].Tc, this._cparams[2].CapacityData)) {
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					sb.AppendLine(GetRefrigerantCapacityForDisplay(this._cresults[2].Qo_Verdichter1 + this._cresults[2].Qo_Verdichter2));
					sb.AppendLine(Caldedex.Vap.Calculation.Units.UnitConverter.ConvertDrivePowerForDisplay(this._cresults[2].Pel1 + this._cresults[2].Pel2).ToString("N2"));
					if (IsCurrentVisible) sb.Append((this._cresults[2].I1 + this._cresults[2].I2).ToString("N2"));
					return sb.ToString();
				}
				return string.Empty;
			}
		}
		public override string Value4 {
			get {
				if (this.InsideApplicationLimits(this._cparams[3].To, this._cparams[3].Tc, this._cparams[3].CapacityData)) {
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					sb.AppendLine(GetRefrigerantCapacityForDisplay(this._cresults[3].Qo_Verdichter1 + this._cresults[3].Qo_Verdichter2));
					sb.AppendLine(Caldedex.Vap.Calculation.Units.UnitConverter.ConvertDrivePowerForDisplay(this._cresults[3].Pel1 + this._cresults[3].Pel2).ToString("N2"));
					if (IsCurrentVisible) sb.Append((this._cresults[3].I1 + this._cresults[3].I2).ToString("N2"));
					return sb.ToString();
				}
				return string.Empty;
			}
		}
		public override string Value5 {
			get {
				// The fifth column reads index 4 of both arrays; the parameter and result arrays
				// must stay aligned by index.
				if (this.InsideApplicationLimits(this._cparams[4].To, this._cparams[4].Tc, this._cparams[4].CapacityData)) {
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					sb.AppendLine(GetRefrigerantCapacityForDisplay(this._cresults[4].Qo_Verdichter1 + this._cresults[4].Qo_Verdichter2));
					sb.AppendLine(Caldedex.Vap.Calculation.Units.UnitConverter.ConvertDrivePowerForDisplay(this._cresults[4].Pel1 + this._cresults[4].Pel2).ToString("N2"));
					if (IsCurrentVisible) sb.Append((this._cresults[4].I1 + this._cresults[4].I2).ToString("N2"));
					return sb.ToString();
				}
				return string.Empty;
			}
		}
		public override string Value6 {
			get {
				if (this.InsideApplicationLimits(this._cparams[5].To, this._cparams[5].Tc, this._cparams[5].CapacityData)) {
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					sb.AppendLine(GetRefrigerantCapacityForDisplay(this._cresults[5].Qo_Verdichter1 + this._cresults[5].Qo_Verdichter2));
					sb.AppendLine(Caldedex.Vap.Calculation.Units.UnitConverter.ConvertDrivePowerForDisplay(this._cresults[5].Pel1 + this._cresults[5].Pel2).ToString("N2"));
					if (IsCurrentVisible) sb.Append((this._cresults[5].I1 + this._cresults[5].I2).ToString("N2"));
					return sb.ToString();
				}
				return string.Empty;
			}
		}
		public override string Value7 {
			get {
				// This is the same check and layout as the other columns, for index 6.
				if (this.InsideApplicationLimits(this._cparams[6].To, this._cparams[6].Tc, this._cparams[6].CapacityData)) {
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					sb.AppendLine(GetRefrigerantCapacityForDisplay(this._cresults[6].Qo_Verdichter1 + this._cresults[6].Qo_Verdichter2));
					sb.AppendLine(Caldedex.Vap.Calculation.Units.UnitConverter.ConvertDrivePowerForDisplay(this._cresults[6].Pel1 + this._cresults[6].Pel2).ToString("N2"));
					if (IsCurrentVisible) sb.Append((this._cresults[6].I1 + this._cresults[6].I2).ToString("N2"));
					return sb.ToString();
				}
				return string.Empty;
			}
		}
		public override string Value8 {
			get {
				if (this.InsideApplicationLimits(this._cparams[7].To, this._cparams[7].Tc, this._cparams[7].CapacityData)) {
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					sb.AppendLine(GetRefrigerantCapacityForDisplay(this._cresults[7].Qo_Verdichter1 + this._cresults[7].Qo_Verdichter2));
					sb.AppendLine(Caldedex.Vap.Calculation.Units.UnitConverter.ConvertDrivePowerForDisplay(this._cresults[7].Pel1 + this._cresults[7].Pel2).ToString("N2"));
					if (IsCurrentVisible) sb.Append((this._cresults[7].I1 + this._cresults[7].I2).ToString("N2"));
					return sb.ToString();
				}
				return string.Empty;
			}
		}
		public override string Value9 {
			get {
				// This is the same check and layout as the other columns, for index 8.
				if (this.InsideApplicationLimits(this._cparams[8].To, this._cparams[8].Tc, this._cparams[8].CapacityData)) {
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					sb.AppendLine(GetRefrigerantCapacityForDisplay(this._cresults[8].Qo_Verdichter1 + this._cresults[8].Qo_Verdichter2));
					sb.AppendLine(Caldedex.Vap.Calculation.Units.UnitConverter.ConvertDrivePowerForDisplay(this._cresults[8].Pel1 + this._cresults[8].Pel2).ToString("N2"));
					if (IsCurrentVisible) sb.Append((this._cresults[8].I1 + this._cresults[8].I2).ToString("N2"));
					return sb.ToString();
				}
				return string.Empty;
			}
		}
		public override string Value10 {
			get {
				// This last column needs a tenth parameter set and its result at index 9.
				if (this.InsideApplicationLimits(this._cparams[9].To, this._cparams[9].Tc, this._cparams[9].CapacityData)) {
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					sb.AppendLine(GetRefrigerantCapacityForDisplay(this._cresults[9].Qo_Verdichter1 + this._cresults[9].Qo_Verdichter2));
					sb.AppendLine(Caldedex.Vap.Calculation.Units.UnitConverter.ConvertDrivePowerForDisplay(this._cresults[9].Pel1 + this._cresults[9].Pel2).ToString("N2"));
					if (IsCurrentVisible) sb.Append((this._cresults[9].I1 + this._cresults[9].I2).ToString("N2"));
					return sb.ToString();
				}
				return string.Empty;
			}
		}
		protected override void Calculate() {
			// One provider is obtained from the first set's Compressor and reused for every
			// column, so all columns are calculated as that compressor.
			Caldedex.Vap.Calculation.Provider.ICalculationProvider provider = Caldedex.Vap.Calculation.CalculationManager.GetCalculationProvider(this._cparams[0].Compressor, Caldedex.Vap.Runtime.BLL.Base.AppHost.Host.Current);
			for (int i = 0; i < this._cparams.Length; i++) {
				// A column past the end of the to range (To = double.MinValue) is not calculated;
				// its cell stays empty.
				if (this._cparams[i].To == double.MinValue) continue;
				// Each result is stored at the same index as its parameters, which is the index
				// the ValueN getters read.
				this._cresults[i] = provider.Calculate(this._cparams[i]);
			}
		}
		/// <summary>
		/// Callers pass To as value1 and Tc as value2; capacityData is dereferenced directly, so a
		/// null value throws a NullReferenceException.
		/// </summary>
		protected override bool InsideApplicationLimits(double value1, double value2, Caldedex.Vap.Runtime.DAL.Objects.Vap.VapCapacityData capacityData) {
			// The three polygons are tried in order and the || operator stops at the first one
			// that contains the point; the point counts as inside if any polygon contains it.
			return (Caldedex.Vap.Calculation.CalculationManager.IsPointInsidePolygon(value1, value2, capacityData.ValidApplicationLimits) || Caldedex.Vap.Calculation.CalculationManager.IsPointInsidePolygon(value1, value2, capacityData.ValidApplicationLimits1) || Caldedex.Vap.Calculation.CalculationManager.IsPointInsidePolygon(value1, value2, capacityData.ValidApplicationLimits2));
		}
	}
}
