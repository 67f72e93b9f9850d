/*
 * Builds one row of a ten-column performance table by running the compressor calculation once per
 * parameter entry at construction and then formatting each stored result as a multi-line cell. The
 * base constructor calls Calculate, which fills _cresults slot i from _cparams[i]; Value1 to
 * Value10 then read slots 0 to 9. Each cell holds a capacity line, a drive-power line and, when
 * IsCurrentVisible holds, a current line, in the same order as the labels built by RowHead2. A
 * cell is empty when its slot was not calculated or its operating point lies outside the
 * application limits.
 */
using System.Text;
using Caldedex.Vap.Calculation;
using Caldedex.Vap.Calculation.Provider;
using Caldedex.Vap.Calculation.Units;
using Caldedex.Vap.Main.Code.Base;
using Zeta.EnterpriseLibrary.Tools;

namespace Caldedex.Vap.Main.Code.ListItems
{
    /// <summary>
    /// Represents the list item for <see cref="PerformanceDataPanel"/>.
    /// </summary>
    public class PerformanceDataSubListItem : PerformanceDataListItemBase
    {
        /// <summary>
        /// Creates a new instance of the <see cref="PerformanceDataSubListItem"/> class.
        /// </summary>
        /// <param name="params">The <see cref="CalculationParameters"/>.</param>
        public PerformanceDataSubListItem(CalculationParameters[] @params)
            : base(@params)
        {
        }

        /// <summary>
        /// Gets the 1st row head value.
        /// </summary>
        /// <value>The 1st row head value.</value>
        public override string RowHead1
        {
            // Only the first parameter entry's Tc is used for the row label, converted to the
            // display temperature unit and rounded to whole numbers, e.g. 35.4 becomes "35".
            get { return UnitConverter.ConvertTemperatureForDisplay(_cparams[0].Tc).ToString("N0"); }
        }

        /// <summary>
        /// Gets the 2nd row head value.
        /// </summary>
        /// <value>The 2nd row head value.</value>
        public override string RowHead2
        {
            get
            {
                var sb = new StringBuilder();
                // When the configured capacity unit is kW the label reads W, matching the
                // Unit.kWatt, Unit.Watt pair that GetRefrigerantCapacityForDisplay passes when the
                // capacity cells are formatted; any other unit keeps its own description.
                if (UnitHelper.GetUnitByUnitType(UnitType.RefrigerantCapacity) == Unit.kWatt)
                {
                    sb.AppendLine("Q [W]");
                }
                else
                {
                    sb.AppendLine(string.Format("Q [{0}]", UnitHelper.GetUnitByUnitType(UnitType.RefrigerantCapacity).GetEnumDescription()));
                }

                sb.AppendLine(string.Format("P [{0}]", UnitHelper.GetUnitByUnitType(UnitType.DrivePower).GetEnumDescription()));

                // The current label is added with Append, as the current value is in each cell, so
                // labels and cells end the same way and their lines stay aligned; both are shown
                // under the same IsCurrentVisible test.
                if (IsCurrentVisible)
                {
                    sb.Append(string.Format("I [{0}]", UnitHelper.GetUnitByUnitType(UnitType.Current).GetEnumDescription()));
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Gets the 1st value.
        /// </summary>
        /// <value>The 1st value.</value>
        public override string Value1
        {
            get
            {
                // Slot 0 is null when the first column was skipped (To was double.MinValue) or no
                // parameter entry existed for it; otherwise the point (Po, PHD) must also lie
                // inside at least one of the three application-limit polygons, or the cell stays
                // blank.
                if (_cresults[0] != null && InsideApplicationLimits(_cresults[0].Po, _cresults[0].PHD, _cresults[0].CapacityData))
                {
                    var sb = new StringBuilder();

                    // Capacity comes from Qo_Verdichter1 and gets no decimals above 99 and two
                    // otherwise, e.g. 150.4 gives "150" and 85.237 gives "85.24"; drive power
                    // always gets two decimals.
                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[0].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[0].Pel1).ToString("N2"));

                    if (IsCurrentVisible)
                    {
                        // I1 is written with two decimals and no display unit conversion, and
                        // without a trailing line break.
                        sb.Append(_cresults[0].I1.ToString("N2"));
                    }

                    return sb.ToString();
                }

                // Without a result or outside the limits the cell is the empty string, not null.
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the 2nd value.
        /// </summary>
        /// <value>The 2nd value.</value>
        public override string Value2
        {
            get
            {
                // Same layout and checks as Value1, for the second column, read from slot 1.
                if (_cresults[1] != null && InsideApplicationLimits(_cresults[1].Po, _cresults[1].PHD, _cresults[1].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[1].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[1].Pel1).ToString("N2"));

                    if (IsCurrentVisible)
                    {
                        sb.Append(_cresults[1].I1.ToString("N2"));
                    }

                    return sb.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the 3rd value.
        /// </summary>
        /// <value>The 3rd value.</value>
        public override string Value3
        {
            get
            {
                // Same as Value1, for the third column, slot 2.
                if (_cresults[2] != null && InsideApplicationLimits(_cresults[2].Po, _cresults[2].PHD, _cresults[2].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[2].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[2].Pel1).ToString("N2"));

                    if (IsCurrentVisible)
                    {
                        sb.Append(_cresults[2].I1.ToString("N2"));
                    }

                    return sb.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the 4th value.
        /// </summary>
        /// <value>The 4th value.</value>
        public override string Value4
        {
            get
            {
                // Same as Value1, for the fourth column, slot 3.
                if (_cresults[3] != null && InsideApplicationLimits(_cresults[3].Po, _cresults[3].PHD, _cresults[3].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[3].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[3].Pel1).ToString("N2"));

                    if (IsCurrentVisible)
                    {
                        sb.Append(_cresults[3].I1.ToString("N2"));
                    }

                    return sb.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the 5th value.
        /// </summary>
        /// <value>The 5th value.</value>
        public override string Value5
        {
            get
            {
                // Same as Value1, for the fifth column, slot 4.
                if (_cresults[4] != null && InsideApplicationLimits(_cresults[4].Po, _cresults[4].PHD, _cresults[4].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[4].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[4].Pel1).ToString("N2"));

                    if (IsCurrentVisible)
                    {
                        sb.Append(_cresults[4].I1.ToString("N2"));
                    }

                    return sb.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the 6th value.
        /// </summary>
        /// <value>The 6th value.</value>
        public override string Value6
        {
            get
            {
                // Same as Value1, for the sixth column, slot 5.
                if (_cresults[5] != null && InsideApplicationLimits(_cresults[5].Po, _cresults[5].PHD, _cresults[5].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[5].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[5].Pel1).ToString("N2"));

                    if (IsCurrentVisible)
                    {
                        sb.Append(_cresults[5].I1.ToString("N2"));
                    }

                    return sb.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the 7th value.
        /// </summary>
        /// <value>The 7th value.</value>
        public override string Value7
        {
            get
            {
                // Same as Value1, for the seventh column, slot 6.
                if (_cresults[6] != null && InsideApplicationLimits(_cresults[6].Po, _cresults[6].PHD, _cresults[6].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[6].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[6].Pel1).ToString("N2"));

                    if (IsCurrentVisible)
                    {
                        sb.Append(_cresults[6].I1.ToString("N2"));
                    }

                    return sb.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the 8th value.
        /// </summary>
        /// <value>The 8th value.</value>
        public override string Value8
        {
            get
            {
                // Same as Value1, for the eighth column, slot 7.
                if (_cresults[7] != null && InsideApplicationLimits(_cresults[7].Po, _cresults[7].PHD, _cresults[7].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[7].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[7].Pel1).ToString("N2"));

                    if (IsCurrentVisible)
                    {
                        sb.Append(_cresults[7].I1.ToString("N2"));
                    }

                    return sb.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the 9th value.
        /// </summary>
        /// <value>The 9th value.</value>
        public override string Value9
        {
            get
            {
                // Same as Value1, for the ninth column, slot 8.
                if (_cresults[8] != null && InsideApplicationLimits(_cresults[8].Po, _cresults[8].PHD, _cresults[8].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[8].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[8].Pel1).ToString("N2"));

                    if (IsCurrentVisible)
                    {
                        sb.Append(_cresults[8].I1.ToString("N2"));
                    }

                    return sb.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the 10th value.
        /// </summary>
        /// <value>The 10th value.</value>
        public override string Value10
        {
            get
            {
                // Same as Value1, for the tenth and last column, slot 9.
                if (_cresults[9] != null && InsideApplicationLimits(_cresults[9].Po, _cresults[9].PHD, _cresults[9].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[9].Qo_Verdichter1));
                    sb.AppendLine(UnitConverter.ConvertDrivePowerForDisplay(_cresults[9].Pel1).ToString("N2"));

                    if (IsCurrentVisible)
                    {
                        sb.Append(_cresults[9].I1.ToString("N2"));
                    }

                    return sb.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Performs the calculation and creates the <see cref="CalculationResults"/>.
        /// </summary>
        protected override void Calculate()
        {
            // Runs from the base constructor, before any constructor body of this class, so it can
            // rely only on _cparams. The provider is chosen from the first entry's compressor and
            // is used for every column.
            var calculationProvider = CalculationManager.GetCalculationProvider(_cparams[0].Compressor, AppHost.Host.Current);

            // _cparams must hold at most ten entries, because each index i is written into the
            // ten-slot _cresults array; with fewer entries the trailing slots stay null and their
            // cells empty.
            for (var i = 0; i < _cparams.Length; i++)
            {
                // A column past the end of the to range (To = double.MinValue) is not calculated;
                // its cell stays empty.
                if (_cparams[i].To == double.MinValue) continue;

                // Slot i always corresponds to parameter entry i, so a skipped entry leaves a gap
                // at that index instead of shifting later results to the left.
                _cresults[i] = calculationProvider.Calculate(_cparams[i]);
            }
        }
    }
}
