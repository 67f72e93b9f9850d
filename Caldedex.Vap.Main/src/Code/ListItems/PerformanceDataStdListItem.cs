/*
 * Builds the display strings for one row of a performance table. The row header shows a condensing
 * temperature and the unit labels, and each of up to ten cells formats capacity, drive power and,
 * optionally, current for one CalculationParameters entry. Calculate fills _cresults from a single
 * calculation provider, index for index with _cparams. The ValueN getters read those results, so
 * each cell depends on Calculate having filled its index. Cell text and the RowHead2 labels use
 * the same line order, so each value lines up with its label.
 */
using Caldedex.Vap.Calculation;
using Caldedex.Vap.Calculation.Provider;
using Caldedex.Vap.Main.Code.Base;
using System;
using System.Text;
using Caldedex.Vap.Calculation.Units;

namespace Caldedex.Vap.Main.Code.ListItems
{
    public class PerformanceDataStdListItem : PerformanceDataListItemBase
    {
        public PerformanceDataStdListItem(CalculationParameters[] @params)
            : base(@params){}

        /// <summary>
        /// Only the Tc of entry 0 is read, so the header reflects the first column's condensing
        /// temperature. After conversion, "N0" rounds to a whole number, so 35.6 shows as "36".
        /// </summary>
        public override string RowHead1
        {
            get
            {
                return UnitConverter.ConvertTemperatureForDisplay(_cparams[0].Tc).ToString("N0");
            }
        }
        public override string RowHead2
        {
            get
            {
                // Lines are joined with AppendLine, and the optional current label is appended
                // without a trailing newline. When current is hidden, the text ends after the P
                // line's newline, which matches the cell strings built in the ValueN getters.
                StringBuilder sb = new StringBuilder();
                // For Unit.kWatt the header shows a literal "W" instead of the enum description.
                if (UnitHelper.GetUnitByUnitType(UnitType.RefrigerantCapacity) == Unit.kWatt)
                {
                    sb.AppendLine("Q [W]");
                }
                else
                {
                    sb.AppendLine(String.Format("Q [{0}]", Zeta.EnterpriseLibrary.Tools.StringHelper.GetEnumDescription(UnitHelper.GetUnitByUnitType(UnitType.RefrigerantCapacity))));
                }
                sb.AppendLine(String.Format("P [{0}]", Zeta.EnterpriseLibrary.Tools.StringHelper.GetEnumDescription(UnitHelper.GetUnitByUnitType(UnitType.DrivePower))));
                if (IsCurrentVisible)
                {
                    sb.Append(String.Format("I [{0}]", Zeta.EnterpriseLibrary.Tools.StringHelper.GetEnumDescription(UnitHelper.GetUnitByUnitType(UnitType.Current))));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Each ValueN getter reads index N-1 of _cparams and _cresults, so Value10 needs at least
        /// ten entries in both arrays. The cell text is capacity, then drive power, then current if
        /// it is shown, one per line.
        /// </summary>
        public override string Value1
        {
            get
            {
                // A point outside the application limits for its To, Tc and capacity data produces
                // an empty cell instead of numbers.
                if (InsideApplicationLimits(_cparams[0].To, _cparams[0].Tc, _cparams[0].CapacityData))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[0].Qo_Verdichter1));
                    // Drive power is converted to the display unit and formatted with "N2": two
                    // decimals and culture grouping, so 1234.567 shows as "1,234.57" under an
                    // English culture.
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[0].Pel1).ToString("N2"));
                    if (IsCurrentVisible)
                    {
                        // The current is added last, with no newline after it, so the cell has the
                        // same line count as the header labels.
                        sb.Append((_cresults[0].I1).ToString("N2"));
                    }
                    return sb.ToString();
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// This getter follows the same pattern as Value1, for column index 1.
        /// </summary>
        public override string Value2
        {
            get
            {
                if (InsideApplicationLimits(_cparams[1].To, _cparams[1].Tc, _cparams[1].CapacityData))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[1].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[1].Pel1).ToString("N2"));
                    if (IsCurrentVisible)
                    {
                        sb.Append((_cresults[1].I1).ToString("N2"));
                    }
                    return sb.ToString();
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// This getter follows the same pattern as Value1, for column index 2.
        /// </summary>
        public override string Value3
        {
            get
            {
                if (InsideApplicationLimits(_cparams[2].To, _cparams[2].Tc, _cparams[2].CapacityData))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[2].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[2].Pel1).ToString("N2"));
                    if (IsCurrentVisible)
                    {
                        sb.Append((_cresults[2].I1).ToString("N2"));
                    }
                    return sb.ToString();
                }
                return string.Empty;
            }
        }
        public override string Value4
        {
            get
            {
                if (InsideApplicationLimits(_cparams[3].To, _cparams[3].Tc, _cparams[3].CapacityData))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[3].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[3].Pel1).ToString("N2"));
                    if (IsCurrentVisible)
                    {
                        sb.Append((_cresults[3].I1).ToString("N2"));
                    }
                    return sb.ToString();
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// This getter follows the same pattern as Value1, for column index 4.
        /// </summary>
        public override string Value5
        {
            get
            {
                if (InsideApplicationLimits(_cparams[4].To, _cparams[4].Tc, _cparams[4].CapacityData))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[4].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[4].Pel1).ToString("N2"));
                    if (IsCurrentVisible)
                    {
                        sb.Append((_cresults[4].I1).ToString("N2"));
                    }
                    return sb.ToString();
                }
                return string.Empty;
            }
        }
        public override string Value6
        {
            get
            {
                if (InsideApplicationLimits(_cparams[5].To, _cparams[5].Tc, _cparams[5].CapacityData))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[5].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[5].Pel1).ToString("N2"));
                    if (IsCurrentVisible)
                    {
                        sb.Append((_cresults[5].I1).ToString("N2"));
                    }
                    return sb.ToString();
                }
                return string.Empty;
            }
        }
        public override string Value7
        {
            get
            {
                if (InsideApplicationLimits(_cparams[6].To, _cparams[6].Tc, _cparams[6].CapacityData))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[6].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[6].Pel1).ToString("N2"));
                    if (IsCurrentVisible)
                    {
                        sb.Append((_cresults[6].I1).ToString("N2"));
                    }
                    return sb.ToString();
                }
                return string.Empty;
            }
        }
        public override string Value8
        {
            get
            {
                if (InsideApplicationLimits(_cparams[7].To, _cparams[7].Tc, _cparams[7].CapacityData))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[7].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[7].Pel1).ToString("N2"));
                    if (IsCurrentVisible)
                    {
                        sb.Append((_cresults[7].I1).ToString("N2"));
                    }
                    return sb.ToString();
                }
                return string.Empty;
            }
        }
        public override string Value9
        {
            get
            {
                if (InsideApplicationLimits(_cparams[8].To, _cparams[8].Tc, _cparams[8].CapacityData))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[8].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[8].Pel1).ToString("N2"));
                    if (IsCurrentVisible)
                    {
                        sb.Append((_cresults[8].I1).ToString("N2"));
                    }
                    return sb.ToString();
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// This is the last column getter. It reads index 9 and follows the same limits check and
        /// line layout as Value1.
        /// </summary>
        public override string Value10
        {
            get
            {
                if (InsideApplicationLimits(_cparams[9].To, _cparams[9].Tc, _cparams[9].CapacityData))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[9].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[9].Pel1).ToString("N2"));
                    if (IsCurrentVisible)
                    {
                        sb.Append((_cresults[9].I1).ToString("N2"));
                    }
                    return sb.ToString();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The loop fills _cresults at the same index as each _cparams entry. It runs over the full
        /// length of _cparams, not just the ten indexes the ValueN getters read.
        /// </summary>
        protected override void Calculate()
        {
            // The provider is picked once, from the first entry's Compressor and the current host,
            // and is then used for every column. This assumes all entries in the row belong to the
            // same compressor.
            ICalculationProvider provider = CalculationManager.GetCalculationProvider(_cparams[0].Compressor, AppHost.Host.Current);
            for (int i = 0; i < _cparams.Length; i++)
            {
                // A column past the end of the to range (To = double.MinValue) is not calculated;
                // its cell stays empty.
                if (_cparams[i].To == double.MinValue) continue;

                // A skipped index is never assigned by this loop, so _cresults keeps whatever that
                // slot held before.
                _cresults[i] = provider.Calculate(_cparams[i]);
            }
        }
    }
}
