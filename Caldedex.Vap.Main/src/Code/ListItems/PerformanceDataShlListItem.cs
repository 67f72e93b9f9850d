/*
 * Builds the text of one performance-table row with up to ten value columns, one per
 * CalculationParameters entry. Calculate gets a single calculation provider from the first entry's
 * compressor and the current host, runs it for each entry, and stores each result in _cresults at
 * the same index as its parameters. RowHead2 builds the multi-line label, and each ValueN getter
 * builds the matching multi-line cell from entry N-1. The cells and the label add the current line
 * under the same IsCurrentVisible check, so their lines stay aligned. A cell is empty when its
 * result is missing or lies outside the application limits.
 */
using System.Text;
using Caldedex.Vap.Calculation;
using Caldedex.Vap.Calculation.Provider;
using Caldedex.Vap.Calculation.Units;
using Caldedex.Vap.Main.Code.Base;
using Zeta.EnterpriseLibrary.Tools;

namespace Caldedex.Vap.Main.Code.ListItems
{
    public class PerformanceDataShlListItem : PerformanceDataListItemBase
    {
        /// <summary>
        /// The array is handed to the base class; the ValueN getters later read _cparams and
        /// _cresults at fixed indexes 0 to 9.
        /// </summary>
        public PerformanceDataShlListItem(CalculationParameters[] @params) : base(@params)
        {
        }

        #region RowHeads
        /// <summary>
        /// Tle is read through .Value, so the first entry must carry a Tle value. It is converted
        /// to the display temperature unit and formatted with N0, so a converted -10.4 shows as
        /// "-10".
        /// </summary>
        public override string RowHead1
        { get { return UnitConverter.ConvertTemperatureForDisplay(_cparams[0].Tle.Value).ToString("N0"); } }

        public override string RowHead2
        {
            get
            {
                // Each appended line labels the line at the same position in every ValueN cell:
                // capacity, drive power, optional current, condensing temperature.
                var sb = new StringBuilder();

                // For kW the label "Q [W]" is written literally. Other heat-output units use their
                // enum description.
                if (UnitHelper.GetUnitByUnitType(UnitType.RefrigerantCapacity) == Unit.kWatt)
                    sb.AppendLine("Q [W]");
                else
                    sb.AppendLine(string.Format("Q [{0}]", UnitHelper.GetUnitByUnitType(UnitType.RefrigerantCapacity).GetEnumDescription()));

                // The drive-power unit always comes from its enum description; unlike capacity, it
                // has no literal override.
                sb.AppendLine(string.Format("P [{0}]", UnitHelper.GetUnitByUnitType(UnitType.DrivePower).GetEnumDescription()));

                // This check must stay the same as the one in the ValueN getters, or the labels
                // shift against the values by one line.
                if (IsCurrentVisible)
                    sb.AppendLine(string.Format("I [{0}]", UnitHelper.GetUnitByUnitType(UnitType.Current).GetEnumDescription()));

                // Append rather than AppendLine leaves no trailing newline, as in the value cells,
                // so label and cells have the same line count.
                sb.Append(string.Format("tc [{0}]", UnitHelper.GetUnitByUnitType(UnitType.Temperature).GetEnumDescription()));

                return sb.ToString();
            }
        }


        #endregion

        #region Values

        /// <summary>
        /// Returns an empty string when the first column has no result, either because Calculate
        /// skipped it or because it has not run yet. It also returns an empty string when
        /// InsideApplicationLimits rejects the pair of entry To and result Tc for the entry's
        /// CapacityData.
        /// </summary>
        public override string Value1
        {
            get
            {
                if (_cresults[0] != null &&
                    InsideApplicationLimits(_cparams[0].To, _cresults[0].Tc, _cparams[0].CapacityData))
                {
                    var sb = new StringBuilder();

                    // Capacity formatting is left to the base helper, while the other lines here
                    // use N2 after their own conversion.
                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[0].Qo_Verdichter1));
                    // Pel1 is converted to the display drive-power unit before formatting, so it
                    // matches the unit named in RowHead2.
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[0].Pel1).ToString("N2"));

                    if (IsCurrentVisible)
                        sb.AppendLine(_cresults[0].I1.ToString("N2"));

                    // Tc is converted to the display temperature unit; a converted 45.678 shows as
                    // "45.68".
                    sb.Append(UnitConverter.ConvertTemperatureForDisplay(_cresults[0].Tc).ToString("N2"));

                    return sb.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Same layout and empty-cell rule as Value1, for index 1.
        /// </summary>
        public override string Value2
        {
            get
            {
                if (_cresults[1] != null && InsideApplicationLimits(_cparams[1].To, _cresults[1].Tc, _cparams[1].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[1].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[1].Pel1).ToString("N2"));

                    if (IsCurrentVisible)
                        sb.AppendLine(_cresults[1].I1.ToString("N2"));

                    sb.Append(UnitConverter.ConvertTemperatureForDisplay(_cresults[1].Tc).ToString("N2"));

                    return sb.ToString();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Same as Value1 for index 2.
        /// </summary>
        public override string Value3
        {
            get
            {
                if (_cresults[2] != null && InsideApplicationLimits(_cparams[2].To, _cresults[2].Tc, _cparams[2].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[2].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[2].Pel1).ToString("N2"));

                    if (IsCurrentVisible)
                        sb.AppendLine(_cresults[2].I1.ToString("N2"));

                    sb.Append(UnitConverter.ConvertTemperatureForDisplay(_cresults[2].Tc).ToString("N2"));

                    return sb.ToString();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Same as Value1 for index 3.
        /// </summary>
        public override string Value4
        {
            get
            {
                if (_cresults[3] != null && InsideApplicationLimits(_cparams[3].To, _cresults[3].Tc, _cparams[3].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[3].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[3].Pel1).ToString("N2"));

                    if (IsCurrentVisible)
                        sb.AppendLine(_cresults[3].I1.ToString("N2"));

                    sb.Append(UnitConverter.ConvertTemperatureForDisplay(_cresults[3].Tc).ToString("N2"));

                    return sb.ToString();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Same as Value1 for index 4.
        /// </summary>
        public override string Value5
        {
            get
            {
                if (_cresults[4] != null &&
                    InsideApplicationLimits(_cparams[4].To, _cresults[4].Tc, _cparams[4].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[4].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[4].Pel1).ToString("N2"));

                    if (IsCurrentVisible)
                        sb.AppendLine(_cresults[4].I1.ToString("N2"));

                    sb.Append(UnitConverter.ConvertTemperatureForDisplay(_cresults[4].Tc).ToString("N2"));

                    return sb.ToString();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Same as Value1 for index 5.
        /// </summary>
        public override string Value6
        {
            get
            {
                if (_cresults[5] != null &&
                    InsideApplicationLimits(_cparams[5].To, _cresults[5].Tc, _cparams[5].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[5].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[5].Pel1).ToString("N2"));

                    if (IsCurrentVisible)
                        sb.AppendLine(_cresults[5].I1.ToString("N2"));

                    sb.Append(UnitConverter.ConvertTemperatureForDisplay(_cresults[5].Tc).ToString("N2"));

                    return sb.ToString();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Same as Value1 for index 6.
        /// </summary>
        public override string Value7
        {
            get
            {
                if (_cresults[6] != null && InsideApplicationLimits(_cparams[6].To, _cresults[6].Tc, _cparams[6].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[6].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[6].Pel1).ToString("N2"));

                    if (IsCurrentVisible)
                        sb.AppendLine(_cresults[6].I1.ToString("N2"));

                    sb.Append(UnitConverter.ConvertTemperatureForDisplay(_cresults[6].Tc).ToString("N2"));

                    return sb.ToString();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Same as Value1 for index 7.
        /// </summary>
        public override string Value8
        {
            get
            {
                if (_cresults[7] != null && InsideApplicationLimits(_cparams[7].To, _cresults[7].Tc, _cparams[7].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[7].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[7].Pel1).ToString("N2"));

                    if (IsCurrentVisible)
                        sb.AppendLine(_cresults[7].I1.ToString("N2"));

                    sb.Append(UnitConverter.ConvertTemperatureForDisplay(_cresults[7].Tc).ToString("N2"));

                    return sb.ToString();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Same as Value1 for index 8.
        /// </summary>
        public override string Value9
        {
            get
            {
                if (_cresults[8] != null && InsideApplicationLimits(_cparams[8].To, _cresults[8].Tc, _cparams[8].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[8].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[8].Pel1).ToString("N2"));

                    if (IsCurrentVisible)
                        sb.AppendLine(_cresults[8].I1.ToString("N2"));

                    sb.Append(UnitConverter.ConvertTemperatureForDisplay(_cresults[8].Tc).ToString("N2"));

                    return sb.ToString();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Same as Value1 for index 9, the last column; it needs at least ten entries in both
        /// arrays.
        /// </summary>
        public override string Value10
        {
            get
            {
                if (_cresults[9] != null &&
                    InsideApplicationLimits(_cparams[9].To, _cresults[9].Tc, _cparams[9].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[9].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[9].Pel1).ToString("N2"));

                    if (IsCurrentVisible)
                        sb.AppendLine(_cresults[9].I1.ToString("N2"));

                    sb.Append(UnitConverter.ConvertTemperatureForDisplay(_cresults[9].Tc).ToString("N2"));

                    return sb.ToString();
                }
                return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Fills _cresults by index so that each ValueN getter finds its own column's result.
        /// </summary>
        protected override void Calculate()
        {
            // The provider is chosen once from entry 0's Compressor and then used for every entry,
            // whatever Compressor the later entries hold.
            var cp = CalculationManager.GetCalculationProvider(_cparams[0].Compressor, AppHost.Host.Current);

            for (var i = 0; i < _cparams.Length; i++)
            {
                // A column past the end of the to range (To = double.MinValue) is not calculated;
                // its cell stays empty.
                if (_cparams[i].To == double.MinValue) continue;

                // Skipped indices are not written, so they keep whatever _cresults already held
                // there.
                _cresults[i] = cp.Calculate(_cparams[i]);
            }
        }
    }
}
