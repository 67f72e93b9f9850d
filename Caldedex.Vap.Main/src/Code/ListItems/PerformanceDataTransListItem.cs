/*
 * Formats calculation results for one row of a transcritical performance table, with one column
 * per parameter set. The `_cparams` and `_cresults` arrays are inherited from the base class.
 * `Calculate` fills `_cresults` by looking up each column's high pressure from its capacity data
 * and then running the compressor's calculation provider. `RowHead1` shows the row's `Tg2`
 * temperature and `RowHead2` shows four unit labels. `Value1` to `Value10` each render the result
 * at index 0 to 9 as four lines that line up with those labels, or an empty string when that
 * result is null or outside the application limits.
 */
using System;
using Caldedex.Vap.Calculation;
using Caldedex.Vap.Calculation.Provider;
using Caldedex.Vap.Calculation.Units;
using Zeta.EnterpriseLibrary.Tools;
using Caldedex.Vap.Main.Code.Base;

namespace Caldedex.Vap.Main.Code.ListItems
{
    /// <summary>
    /// Parameter set 0 supplies both the row heading's `Tg2` and the compressor that picks the
    /// calculation provider for all columns.
    /// </summary>
    public class PerformanceDataTransListItem : PerformanceDataListItemBase
    {
        /// <summary>
        /// Adds no logic of its own; the parameter array, one entry per column, goes straight to
        /// the base constructor.
        /// </summary>
        public PerformanceDataTransListItem(CalculationParameters[] @params)
            : base(@params)
        {
        }

        /// <summary>
        /// Converts parameter set 0's `Tg2` to the display temperature unit and rounds it with the
        /// `N0` format in the current culture, so a converted 35.6 shows as 36.
        /// </summary>
        public override string RowHead1 { get { return UnitConverter.ConvertTemperatureForDisplay(_cparams[0].Tg2).ToString("N0"); } }

        public override string RowHead2
        {
            get
            {
                // Builds four label lines in the same order as the value lines of `Value1` to
                // `Value10`: pressure, capacity, drive power and current, each with the unit
                // currently selected for that unit type.
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine(string.Format("pV2 [{0}]", UnitHelper.GetUnitByUnitType(UnitType.Pressure).GetEnumDescription()));
                // When the capacity unit is kW, the label is written as a literal "Q [W]" instead
                // of the enum description.
                if (UnitHelper.GetUnitByUnitType(UnitType.RefrigerantCapacity) == Unit.kWatt)
                    sb.AppendLine("Q [W]");
                else
                    sb.AppendLine(string.Format("Q [{0}]", UnitHelper.GetUnitByUnitType(UnitType.RefrigerantCapacity).GetEnumDescription()));
                sb.AppendLine(string.Format("P [{0}]", UnitHelper.GetUnitByUnitType(UnitType.DrivePower).GetEnumDescription()));
                // Append rather than AppendLine keeps a trailing line break off the last label,
                // matching the last value line, so label cell and value cells both have exactly
                // four lines.
                sb.Append(string.Format("I [{0}]", UnitHelper.GetUnitByUnitType(UnitType.Current).GetEnumDescription()));

                return sb.ToString();
            }
        }

        /// <summary>
        /// Renders result 0, the first column; `Value2` to `Value10` repeat the same steps for
        /// indices 1 to 9, so any change to the cell layout has to be made in all ten.
        /// </summary>
        public override string Value1
        {
            get
            {
                // The null check runs first, so `InsideApplicationLimits` only sees a present
                // result; a result whose `Po` and `PHD` fall outside the limits for its capacity
                // data also gives a blank cell rather than numbers.
                if (_cresults[0] != null && InsideApplicationLimits(_cresults[0].Po, _cresults[0].PHD, _cresults[0].CapacityData))
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    // `PHD` is converted to the display pressure unit and shown without decimals,
                    // matching the `pV2` label.
                    sb.AppendLine(UnitConverter.ConvertPressureForDisplay(_cresults[0].PHD).ToString("N0"));
                    // Capacity formatting, including the kW unit case that `RowHead2` labels
                    // specially, is left to the inherited helper
                    // `GetRefrigerantCapacityForDisplay`.
                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[0].Qo_Verdichter1));
                    // Drive power is converted to the display unit and shown with two decimals, so
                    // 4.567 becomes 4.57.
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[0].Pel1).ToString("N2"));
                    // Current is formatted with two decimals but is not passed through a unit
                    // converter, unlike the other three values.
                    sb.Append(_cresults[0].I1.ToString("N2"));

                    return sb.ToString();
                }
                return String.Empty;
            }
        }

        public override string Value2
        {
            get
            {
                // Index 1 here is the second entry that `Calculate` wrote, since a cell and its
                // result share the same index.
                if (_cresults[1] != null && InsideApplicationLimits(_cresults[1].Po, _cresults[1].PHD, _cresults[1].CapacityData))
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.AppendLine(UnitConverter.ConvertPressureForDisplay(_cresults[1].PHD).ToString("N0"));
                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[1].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[1].Pel1).ToString("N2"));
                    sb.Append(_cresults[1].I1.ToString("N2"));

                    return sb.ToString();
                }
                return String.Empty;
            }
        }

        public override string Value3
        {
            get
            {
                if (_cresults[2] != null && InsideApplicationLimits(_cresults[2].Po, _cresults[2].PHD, _cresults[2].CapacityData))
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.AppendLine(UnitConverter.ConvertPressureForDisplay(_cresults[2].PHD).ToString("N0"));
                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[2].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[2].Pel1).ToString("N2"));
                    sb.Append(_cresults[2].I1.ToString("N2"));

                    return sb.ToString();
                }
                return String.Empty;
            }
        }

        public override string Value4
        {
            get
            {
                if (_cresults[3] != null && InsideApplicationLimits(_cresults[3].Po, _cresults[3].PHD, _cresults[3].CapacityData))
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.AppendLine(UnitConverter.ConvertPressureForDisplay(_cresults[3].PHD).ToString("N0"));
                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[3].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[3].Pel1).ToString("N2"));
                    sb.Append(_cresults[3].I1.ToString("N2"));

                    return sb.ToString();
                }
                return String.Empty;
            }
        }

        public override string Value5
        {
            get
            {
                // Same checks and four-line layout as `Value1`, for the fifth column's result.
                if (_cresults[4] != null && InsideApplicationLimits(_cresults[4].Po, _cresults[4].PHD, _cresults[4].CapacityData))
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.AppendLine(UnitConverter.ConvertPressureForDisplay(_cresults[4].PHD).ToString("N0"));
                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[4].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[4].Pel1).ToString("N2"));
                    sb.Append(_cresults[4].I1.ToString("N2"));

                    return sb.ToString();
                }
                return String.Empty;
            }
        }

        public override string Value6
        {
            get
            {
                if (_cresults[5] != null && InsideApplicationLimits(_cresults[5].Po, _cresults[5].PHD, _cresults[5].CapacityData))
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.AppendLine(UnitConverter.ConvertPressureForDisplay(_cresults[5].PHD).ToString("N0"));
                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[5].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[5].Pel1).ToString("N2"));
                    sb.Append(_cresults[5].I1.ToString("N2"));

                    return sb.ToString();
                }
                return String.Empty;
            }
        }

        public override string Value7
        {
            get
            {
                if (_cresults[6] != null && InsideApplicationLimits(_cresults[6].Po, _cresults[6].PHD, _cresults[6].CapacityData))
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.AppendLine(UnitConverter.ConvertPressureForDisplay(_cresults[6].PHD).ToString("N0"));
                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[6].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[6].Pel1).ToString("N2"));
                    sb.Append(_cresults[6].I1.ToString("N2"));

                    return sb.ToString();
                }
                return String.Empty;
            }
        }

        public override string Value8
        {
            get
            {
                if (_cresults[7] != null && InsideApplicationLimits(_cresults[7].Po, _cresults[7].PHD, _cresults[7].CapacityData))
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.AppendLine(UnitConverter.ConvertPressureForDisplay(_cresults[7].PHD).ToString("N0"));
                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[7].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[7].Pel1).ToString("N2"));
                    sb.Append(_cresults[7].I1.ToString("N2"));

                    return sb.ToString();
                }
                return String.Empty;
            }
        }

        public override string Value9
        {
            get
            {
                if (_cresults[8] != null && InsideApplicationLimits(_cresults[8].Po, _cresults[8].PHD, _cresults[8].CapacityData))
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.AppendLine(UnitConverter.ConvertPressureForDisplay(_cresults[8].PHD).ToString("N0"));
                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[8].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[8].Pel1).ToString("N2"));
                    sb.Append(_cresults[8].I1.ToString("N2"));

                    return sb.ToString();
                }
                return String.Empty;
            }
        }

        public override string Value10
        {
            get
            {
                // Last column: index 9 is the highest index any `Value` property reads.
                if (_cresults[9] != null && InsideApplicationLimits(_cresults[9].Po, _cresults[9].PHD, _cresults[9].CapacityData))
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.AppendLine(UnitConverter.ConvertPressureForDisplay(_cresults[9].PHD).ToString("N0"));
                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[9].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[9].Pel1).ToString("N2"));
                    sb.Append(_cresults[9].I1.ToString("N2"));

                    return sb.ToString();
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// Fills `_cresults` at the same index as each parameter set, which is the index the
        /// `Value` properties read back.
        /// </summary>
        protected override void Calculate()
        {
            // The provider is picked once from parameter set 0's compressor and the current host,
            // then reused for every column.
            ICalculationProvider calc = CalculationManager.GetCalculationProvider(_cparams[0].Compressor, AppHost.Host.Current);
            for (int i = 0; i < _cparams.Length; i++)
            {
                // A column past the end of the to range (To = double.MinValue) is not calculated;
                // its cell stays empty.
                if (_cparams[i].To == double.MinValue) continue;

                // `Phd` is written into the parameter set before the calculation, so the set
                // passed to the provider carries the high pressure that the transcritical axis
                // group gives for this `To` and `Tg2` pair; it overwrites any `Phd` the set
                // already held.
                _cparams[i].Phd = _cparams[i].CapacityData.CapacityDataTranscriticalAxisGroup.GetAxisPositionValue(_cparams[i].To, _cparams[i].Tg2);
                // Each result replaces the entry at index i, so calling `Calculate` again
                // refreshes every column that is not skipped.
                _cresults[i] = calc.Calculate(_cparams[i]);
            }
        }
    }
}
