/*
 * Builds one row of a performance table. The row head is the display temperature of the first
 * parameter set's Tc. Each of ten value cells holds a capacity line above a drive-power line for
 * one parameter set. Calculate fills _cresults by index from a single calculation provider, and
 * each ValueN getter reads _cparams[N-1] and _cresults[N-1]. A cell is left empty when
 * InsideApplicationLimits rejects that set's To and Tc for its capacity data. Reading ValueN needs
 * at least N entries in both arrays.
 */
using System.Text;
using Caldedex.Vap.Calculation;
using Caldedex.Vap.Calculation.Provider;
using Caldedex.Vap.Calculation.Units;
using Caldedex.Vap.Main.Code.Base;
using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Zeta.EnterpriseLibrary.Tools;

namespace Caldedex.Vap.Main.Code.ListItems
{
    /// <summary>
    /// 性能数据开放列表项
    /// </summary>
    public class PerformanceDataOpenListItem : PerformanceDataListItemBase
    {
        /// <summary>
        /// 构造参数
        /// </summary>
        /// <param name="params">参数列表</param>
        public PerformanceDataOpenListItem(CalculationParameters[] @params)
            : base(@params)
        {
        }

        /// <summary>
        /// 行头1
        /// [N0]
        /// </summary>
        /// <value>The row head1.</value>
        public override string RowHead1
        {
            // Only the first parameter set's Tc is read. It is converted to the display
            // temperature unit and formatted with N0, so a converted 45.4 shows as "45", with
            // culture group separators for large values.
            get { return UnitConverter.ConvertTemperatureForDisplay(_cparams[0].Tc).ToString("N0"); }
        }

        /// <summary>
        /// 行头2
        /// 
        /// Q [W or kW]
        /// P [kW]
        /// </summary>
        /// <value>The row head2.</value>
        public override string RowHead2
        {
            get
            {
                var sb = new StringBuilder();

                // For kW "W" is written out directly, and any other capacity unit is named by its
                // enum description. The two lines match the two lines of each value cell: capacity
                // above, power below.
                if (UnitHelper.GetUnitByUnitType(UnitType.RefrigerantCapacity) == Unit.kWatt)
                    sb.AppendLine("Q [W]");
                else
                    sb.AppendLine(string.Format("Q [{0}]", 
                        StringHelper.GetEnumDescription(UnitHelper.GetUnitByUnitType(UnitType.RefrigerantCapacity))));
                // The power label always takes the drive-power unit's enum description. Append is
                // used rather than AppendLine, so the header ends without a trailing line break,
                // for example "Q [W]" newline "P [kW]".
                sb.Append(string.Format("P [{0}]", StringHelper.GetEnumDescription(
                    UnitHelper.GetUnitByUnitType(UnitType.DrivePower))));

                // The single line break comes from AppendLine, so it is Environment.NewLine.
                return sb.ToString();
            }
        }

        /// <summary>
        /// 值对应参数列表第一个值，N1,N2之类
        /// 如果不在应用范围内则用string.Empty代替
        /// 
        /// Q [W]
        /// P [kW]
        /// </summary>
        /// <value>The value1.</value>
        public override string Value1
        {
            get
            {
                // The limit check is made before any result is touched, so the cell's values are
                // formatted only when that set's To and Tc pass for its capacity data.
                if (InsideApplicationLimits(_cparams[0].To, _cparams[0].Tc, _cparams[0].CapacityData))
                {
                    var sb = new StringBuilder();
                    // The capacity line is formatted by the base class helper from the first
                    // compressor's Qo value and ends with a line break, which puts it above the
                    // power.
                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[0].Qo_Verdichter1));
                    // Pel1 is converted to the display drive-power unit and shown with two
                    // decimals, so 3.456 becomes "3.46".
                    sb.Append(UnitConverter.ConvertDrivePowerForDisplay(_cresults[0].Pel1).ToString("N2"));
                    return sb.ToString();
                }
                else
                {
                    // An empty string rather than null, so the cell renders blank.
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// 值对应参数列表第二个值，N1,N2之类的
        /// 如果不在应用范围内则用string.Empty代替
        /// </summary>
        /// <value>The value2.</value>
        public override string Value2
        {
            get
            {
                // Same two-line layout as Value1, reading parameter set and result at index 1.
                if (InsideApplicationLimits(_cparams[1].To, _cparams[1].Tc, _cparams[1].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[1].Qo_Verdichter1));
                    sb.Append(UnitConverter.ConvertDrivePowerForDisplay(_cresults[1].Pel1).ToString("N2"));

                    return sb.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// 值对应参数列表第三个值，N1,N2之类的
        /// 如果不在应用范围内则用string.Empty代替
        /// </summary>
        /// <value>The value3.</value>
        public override string Value3
        {
            get
            {
                // Index 2 of both arrays; a blank cell means the limit check failed for this set.
                if (InsideApplicationLimits(_cparams[2].To, _cparams[2].Tc, _cparams[2].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[2].Qo_Verdichter1));
                    sb.Append(UnitConverter.ConvertDrivePowerForDisplay(_cresults[2].Pel1).ToString("N2"));

                    return sb.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// 值对应参数列表第四个值，N1,N2之类的
        /// 如果不在应用范围内则用string.Empty代替
        /// </summary>
        /// <value>The value4.</value>
        public override string Value4
        {
            get
            {
                // Index 3 of both arrays, same capacity and power formatting.
                if (InsideApplicationLimits(_cparams[3].To, _cparams[3].Tc, _cparams[3].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[3].Qo_Verdichter1));
                    sb.Append(UnitConverter.ConvertDrivePowerForDisplay(_cresults[3].Pel1).ToString("N2"));

                    return sb.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// 值对应参数列表第五个值，N1,N2之类的
        /// 如果不在应用范围内则用string.Empty代替
        /// </summary>
        /// <value>The value5.</value>
        public override string Value5
        {
            get
            {
                // Index 4 of both arrays, same capacity and power formatting.
                if (InsideApplicationLimits(_cparams[4].To, _cparams[4].Tc, _cparams[4].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[4].Qo_Verdichter1));
                    sb.Append(UnitConverter.ConvertDrivePowerForDisplay(_cresults[4].Pel1).ToString("N2"));

                    return sb.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// 值对应参数列表第六个值，N1,N2之类的
        /// 如果不在应用范围内则用string.Empty代替
        /// </summary>
        /// <value>The value6.</value>
        public override string Value6
        {
            get
            {
                // Index 5 of both arrays, same capacity and power formatting.
                if (InsideApplicationLimits(_cparams[5].To, _cparams[5].Tc, _cparams[5].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[5].Qo_Verdichter1));
                    sb.Append(UnitConverter.ConvertDrivePowerForDisplay(_cresults[5].Pel1).ToString("N2"));

                    return sb.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// 值对应参数列表第七个值，N1,N2之类的
        /// 如果不在应用范围内则用string.Empty代替
        /// </summary>
        /// <value>The value7.</value>
        public override string Value7
        {
            get
            {
                // Index 6 of both arrays, same capacity and power formatting.
                if (InsideApplicationLimits(_cparams[6].To, _cparams[6].Tc, _cparams[6].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[6].Qo_Verdichter1));
                    sb.Append(UnitConverter.ConvertDrivePowerForDisplay(_cresults[6].Pel1).ToString("N2"));

                    return sb.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// 值对应参数列表第八个值，N1,N2之类的
        /// 如果不在应用范围内则用string.Empty代替
        /// </summary>
        /// <value>The value8.</value>
        public override string Value8
        {
            get
            {
                // Index 7 of both arrays, same capacity and power formatting.
                if (InsideApplicationLimits(_cparams[7].To, _cparams[7].Tc, _cparams[7].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[7].Qo_Verdichter1));
                    sb.Append(UnitConverter.ConvertDrivePowerForDisplay(_cresults[7].Pel1).ToString("N2"));

                    return sb.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// 值对应参数列表第九个值，N1,N2之类的
        /// 如果不在应用范围内则用string.Empty代替
        /// </summary>
        /// <value>The value9.</value>
        public override string Value9
        {
            get
            {
                // Index 8 of both arrays, same capacity and power formatting.
                if (InsideApplicationLimits(_cparams[8].To, _cparams[8].Tc, _cparams[8].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[8].Qo_Verdichter1));
                    sb.Append(UnitConverter.ConvertDrivePowerForDisplay(_cresults[8].Pel1).ToString("N2"));

                    return sb.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// 值对应参数列表第十个值，N1,N2之类的
        /// 如果不在应用范围内则用string.Empty代替
        /// </summary>
        /// <value>The value10.</value>
        public override string Value10
        {
            get
            {
                // Index 9, the last column; reading it needs ten entries in _cparams and
                // _cresults.
                if (InsideApplicationLimits(_cparams[9].To, _cparams[9].Tc, _cparams[9].CapacityData))
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(GetRefrigerantCapacityForDisplay(_cresults[9].Qo_Verdichter1));
                    sb.Append(UnitConverter.ConvertDrivePowerForDisplay(_cresults[9].Pel1).ToString("N2"));

                    return sb.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// 计算
        /// </summary>
        protected override void Calculate()
        {
            // One provider is chosen from the first parameter set's compressor and the current
            // host, and every column is calculated with it, whatever compressor later parameter
            // sets name.
            var cp = CalculationManager.GetCalculationProvider(_cparams[0].Compressor, AppHost.Host.Current);

            // Results are stored at the same index as their parameters, so ValueN shows point N-1.
            // _cresults must be at least as long as _cparams.
            // A column past the end of the to range (To = double.MinValue) is not calculated; its
            // cell stays empty.
            for (var i = 0; i < _cparams.Length; i++)
                if (_cparams[i].To != double.MinValue)
                    _cresults[i] = cp.Calculate(_cparams[i]);
        }
    }
}
