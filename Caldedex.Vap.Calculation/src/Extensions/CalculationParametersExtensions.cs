/*
 * Extension methods on calculation parameters that copy their inputs and classify them against
 * compressor limits. GetOperatingLimitsState maps the inputs into the plane of the capacity data's
 * application-limit polygons and tests the point there. GetParameterLimitsState checks speed,
 * frequency, subcooling and gas cooler outlet values against per-compressor minimum and maximum
 * values. Both methods return on the first decisive test. GetMaxI reads the maximum current from
 * the motor record stored for the compressor and motor pair.
 */
namespace Caldedex.Vap.Calculation.Extensions
{
    using Caldedex.Vap.Calculation.Formula;
    using Caldedex.Vap.Calculation.Provider;
    using Caldedex.Vap.Calculation.Specifications;
    using Runtime.BLL.Base.AppHost;
    using Runtime.DAL.Objects.Vap;
    using System;

    /// <summary>
    /// Class CalculationParametersExtensions.
    /// </summary>
    public static class CalculationParametersExtensions
    {
        /// <summary>
        /// Copies the instance from the source.
        /// </summary>
        /// <param name="this">The this.</param>
        /// <param name="source">The source.</param>
        public static void CopyInstance(this CalculationParameters @this, CalculationParameters source)
        {
            // Copies only the properties listed below, with one assignment each; any property of
            // CalculationParameters not named here keeps its current value on the target.
            @this.AppHost = source.AppHost;
            @this.Compressor = source.Compressor;
            @this.Motor = source.Motor;
            @this.CapacityData = source.CapacityData;
            @this.RefrigerantAshrae = source.RefrigerantAshrae;
            @this.To = source.To;
            @this.Tc = source.Tc;
            @this.Tg2 = source.Tg2;
            @this.Tle = source.Tle;
            @this.Phd = source.Phd;
            @this.Tv1 = source.Tv1;
            @this.Dtc2u = source.Dtc2u;
            @this.Dto2h = source.Dto2h;
            @this.FrequencyMotor = source.FrequencyMotor;
            @this.Frequency1 = source.Frequency1;
            @this.Frequency2 = source.Frequency2;
            @this.FrequencyChanger = source.FrequencyChanger;
            @this.VoltageMotor = source.VoltageMotor;
            @this.Voltage1 = source.Voltage1;
            @this.Voltage2 = source.Voltage2;
            @this.RotationSpeed = source.RotationSpeed;
            @this.IsDto2h100P = source.IsDto2h100P;
            @this.IsSuctionGasTemp = source.IsSuctionGasTemp;
            @this.DoCalcTv2 = source.DoCalcTv2;
            @this.Usage = source.Usage;
            @this.ReferenceTemperature = source.ReferenceTemperature;
        }

        /// <summary>
        /// Gets the state of the operating limits.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <returns>LimitsState.</returns>
        public static LimitsState GetOperatingLimitsState(this CalculationParameters param)
        {
            try
            {
                // For IsCO2TArticle compressors the point is tested as pressure over pressure,
                // while the last branch uses evaporation temperature over condensing temperature,
                // so To and Phd carry different units depending on the branch.
                double To;
                double Phd;
                
                if (param.Compressor.IsCO2TArticle)
                {
                    To = CO2.po(param.RefrigerantAshrae, param.To);
                    Phd = param.Phd;

                    // A set Tc takes precedence. It is compared with the saturation temperature at
                    // the refrigerant's critical pressure, and a high-side pressure is derived
                    // from it only below that temperature; at or above it the point is reported as
                    // Outside.
                    if (param.Tc > CalculationParameters.EmptyDoubleValue)
                    {
                        double pKrit = CO2.pKrit(param.RefrigerantAshrae);
                        double tKrit = CO2.t(param.RefrigerantAshrae, pKrit);

                        if (param.Tc < tKrit)
                        {
                            Phd = Standard.pHD(param.RefrigerantAshrae, param.Tc);
                        }
                        else
                        {
                            return LimitsState.Outside;
                        }
                    }

                    if (param.Tg2 > CalculationParameters.EmptyDoubleValue)
                    {
                        // The optimum-pressure correlation is used only when neither Phd nor Tc
                        // was given, and it takes the raw temperature param.To rather than the
                        // converted pressure. Example: Tg2 = 35 and To = -10 give (2.778 + 0.157)
                        // * 35 + (-3.81 - 9.34) = 89.575.
                        if (param.Phd == CalculationParameters.EmptyDoubleValue && !(param.Tc > CalculationParameters.EmptyDoubleValue))
                        {
                            Phd = CO2.pHD_opt(param.Tg2, param.To); //pHDopt
                        }
                    }
                }
                else if (param.Compressor.IsShaLArticle || param.Compressor.IsShgLArticle || param.Compressor.IsSHGZArticle || param.Compressor.IsShgPBArticle || param.Compressor.IsShgPBArticle)
                {
                    // These article families are not classified here;
                    // CalculationResultsExtension.GetInsideApplicationLimits tests them against
                    // the calculated Tc instead.
                    return LimitsState.Unknown;
                }
                else
                {
                    To = param.To;
                    Phd = param.Tc; //tc' = tc (p19)
                }

                // The point counts as inside if it lies in any one of the three limit polygons.
                if (CalculationManager.IsPointInsidePolygon(To, Phd, param.CapacityData.ValidApplicationLimits) || 
                    CalculationManager.IsPointInsidePolygon(To, Phd, param.CapacityData.ValidApplicationLimits1) || 
                    CalculationManager.IsPointInsidePolygon(To, Phd, param.CapacityData.ValidApplicationLimits2))
                {
                    return LimitsState.Inside;
                }

                return LimitsState.Outside;
            }
            catch (Exception)
            {
                // Any exception during the conversions or polygon tests is reported as Outside
                // rather than propagated.
                return LimitsState.Outside;
            }
        }

        /// <summary>
        /// Gets the state of the parameter limits.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <returns>LimitsState.</returns>
        public static LimitsState GetParameterLimitsState(this CalculationParameters param)
        {
            // Each check returns Outside on the first violation. The bounds themselves count as
            // inside, because only strict less-than and greater-than comparisons fail.
            if (param.Compressor.IsFArticle)
            {
                if (param.RotationSpeed < Limits.GetMinRs(param.Compressor) ||
                    param.RotationSpeed > Limits.GetMaxRs(param.Compressor))
                {
                    return LimitsState.Outside;
                }
            }
            else
            {
                if (param.Frequency1 < Limits.GetMinFq(param.Compressor) || param.Frequency1 > Limits.GetMaxFq(param.Compressor))
                {
                    return LimitsState.Outside;
                }

                // Duplex articles have a second frequency that must meet the same limits as the
                // first.
                if (param.Compressor.IsDuplexArticle)
                {
                    if (param.Frequency2 < Limits.GetMinFq(param.Compressor) || param.Frequency2 > Limits.GetMaxFq(param.Compressor))
                    {
                        return LimitsState.Outside;
                    }
                }
            }

            // Subcooling and the gas cooler outlet temperature are checked only when Tg2 has been
            // set above the empty marker.
            if (param.Tg2 > CalculationParameters.EmptyDoubleValue)
            {
                if (param.Dtc2u < Limits.GetMinDtc2u(param.Compressor) || param.Dtc2u > Limits.GetMaxDtc2u(param.Compressor))
                {
                    return LimitsState.Outside;
                }
            }

            if (param.Tg2 > CalculationParameters.EmptyDoubleValue)
            {
                if (param.Tg2 < Limits.GetMinTga(param.Compressor) || param.Tg2 > Limits.GetMaxTga(param.Compressor))
                {
                    return LimitsState.Outside;
                }
            }

            return LimitsState.Inside;
        }

        public static double GetMaxI(this CalculationParameters param)
        {
            var vma = param.AppHost.DboManager.GetVapMotorsArticleByArticleAndMotor(param.Compressor.ID, param.Motor.ID);

            // Imax2 is used whenever it is positive; a zero or negative value falls back to Imax1.
            if (vma.Imax2 > 0)
            {
                return vma.Imax2;
            }

            return vma.Imax1;
        }
    }
}
