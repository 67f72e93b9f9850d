/*
 * Computes an operating point for this compressor family from circuit parameters: it validates To,
 * loads the air-cooled condenser record for the compressor and refrigerant, derives suction-side
 * states from the evaporating temperature, and gets the condensing temperature either as given or
 * by a Newton search that balances compressor heat output against condenser capacity at Tle. For
 * MediumTemperature the evaporating temperature is then refined by fixed-point iteration around
 * that whole chain. Capacities, power, current and COP follow from the final pair, are rounded and
 * returned in one CalculationResults.
 */
using System;
using System.Collections.Generic;
using Caldedex.Vap.Calculation.Formula;
using Caldedex.Vap.Calculation.Exceptions;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;
using Caldedex.Vap.Runtime.BLL.Enums;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Exceptions;
using Caldedex.Vap.Resources;
using Caldedex.Vap.Reflib;

namespace Caldedex.Vap.Calculation.Provider
{
    public class CalculationProviderSHGZ : CalculationProviderBase
    {
        /// <summary>
        /// Constructor initializing with the corresponding AppHost
        /// </summary>
        /// <param name="appHost"></param>
        public CalculationProviderSHGZ(IVapHost appHost) : base(appHost) { }

        /// <summary>
        /// Method to acqire te calculation provider
        /// </summary>
        /// <param name="parameter">contains all circuit parameters for the calculation</param>
        public override CalculationResults Calculate(CalculationParameters parameter)
        {
            // Delegates entirely to DoCalculate, which also validates.
            var ret = DoCalculate(parameter);

            return ret;
        }

        /// <summary>
        /// Check the given parameter object if all necessary parameters are given
        /// </summary>
        /// <param name="parameter">Parameter instance to check contents of</param>
        public override void Validate(CalculationParameters parameter)
        {
            base.Validate(parameter);

            // double.MinValue and double.MaxValue act as markers for an unset To.
            if (parameter.To == double.MinValue || parameter.To == double.MaxValue)
                throw new ValidationException("CalculationProviderSHGZ: Missing parameter To");
        }

        /// <summary>
        /// Implements IDisposable
        /// </summary>
        public override void Dispose()
        {
        }

        /// <summary>
        /// holt sich noch notwendige Informationen aus der Datenbank und führt die eigentliche Berechnung durch
        /// </summary>
        /// <param name="cparams">Anlagenkreisparameter</param>
        private CalculationResults DoCalculate(CalculationParameters cparams)
        {
            this.Validate(cparams);

            var CapacityData = cparams.CapacityData;
            var Motor = cparams.Motor;

            // A missing condenser record stops the calculation here; calculateTcWithNewton repeats
            // the same lookup.
            var avavc = AppHost.DboManager.GetVapAirCooledCondensersRefrigerantByArticleAndAshrae(cparams.Compressor.EffectiveVapArticle.ID, cparams.RefrigerantAshrae);
            if (avavc == null)
                throw new CalculationException(String.Format("No air cooled condenser data present for product '{0}'", cparams.Compressor));

            // Xp starts at the requested To and is overwritten by the MediumTemperature loop.
            var Xp = cparams.To;

            var Po = HG.po(cparams.RefrigerantAshrae, Xp); // [bar]

            // When SuctionGasFlag is false the value is a superheat added to Xp (To -10, value 10
            // gives 0 °C); when true it is used as an absolute temperature.
            var hV1_std = Standard.hV1_std(cparams.RefrigerantAshrae, !cparams.CapacityData.SuctionGasFlag ? Xp + cparams.CapacityData.SuctionGasValue : cparams.CapacityData.SuctionGasValue, Po); // [kJ/kg]

            // Tv1 is either an absolute suction temperature or a superheat added to Xp, chosen by
            // IsSuctionGasTemp.
            var Tv1 = cparams.IsSuctionGasTemp ? cparams.Tv1 : HG.tv1(Xp, cparams.Tv1);

            var dto2h100P = cparams.IsDto2h100P ? HG.dto2h100P(Xp, Tv1) : cparams.Dto2h;

            var hV1 = HG.hV1(cparams.RefrigerantAshrae, Po, Tv1); // [kJ/kg]

            // Arguments go pressure first, then temperature, the reverse of hV1_std above.
            var vV1_std = Standard.vV1_std(cparams.RefrigerantAshrae, Po, !cparams.CapacityData.SuctionGasFlag ? Xp + cparams.CapacityData.SuctionGasValue : cparams.CapacityData.SuctionGasValue);

            var vV1 = HG.vV1(cparams.RefrigerantAshrae, Po, Tv1); // [m³/kg]

            // Uses the current Xp, so this must follow the suction-side values it receives.
            var Xc = this.calculateTc(cparams, cparams.Frequency1, cparams.FrequencyMotor, hV1_std, hV1, vV1_std, vV1, Xp);

            var PHD = Standard.pHD(cparams.RefrigerantAshrae, Xc); // [bar]
            
            var tc2_std = Standard.tc2_std(cparams.RefrigerantAshrae, PHD); // [°C]

            // Liquid enthalpy at tc2_std minus the subcooling Dtc2u, in kJ/kg.
            var hc2u = HG.hc2u(cparams.RefrigerantAshrae, tc2_std, cparams.Dtc2u); // [kJ/kg]

            // For MediumTemperature the evaporating temperature Xp is found by fixed-point
            // iteration, because the condensing temperature and the enthalpy hc2u both depend on it
            // and feed back into toD.
            if (cparams.ReferenceTemperature == ReferenceTemperature.MediumTemperature)
            {
                // toD receives hc2u converted back to J/kg; the loop repeats until two successive
                // evaporating temperatures differ by at most 0.001 K.
                var Tef = Standard.toD(cparams.RefrigerantAshrae, cparams.To, hc2u * 1000, 20);

                while (Math.Abs(Tef - Xp) > .001)
                {
                    // Each pass recomputes the whole chain in the same order as above, including
                    // the condensing-temperature search, because every step depends on Xp.
                    Xp = Tef;
                    Po = HG.po(cparams.RefrigerantAshrae, Xp);
                    hV1_std = Standard.hV1_std(cparams.RefrigerantAshrae, !cparams.CapacityData.SuctionGasFlag ? Xp + cparams.CapacityData.SuctionGasValue : cparams.CapacityData.SuctionGasValue, Po);
                    Tv1 = cparams.IsSuctionGasTemp ? cparams.Tv1 : HG.tv1(Xp, cparams.Tv1);
                    dto2h100P = cparams.IsDto2h100P ? HG.dto2h100P(Xp, Tv1) : cparams.Dto2h;
                    hV1 = HG.hV1(cparams.RefrigerantAshrae, Po, Tv1);
                    vV1_std = Standard.vV1_std(cparams.RefrigerantAshrae, Po, !cparams.CapacityData.SuctionGasFlag ? Xp + cparams.CapacityData.SuctionGasValue : cparams.CapacityData.SuctionGasValue);
                    vV1 = HG.vV1(cparams.RefrigerantAshrae, Po, Tv1);
                    Xc = this.calculateTc(cparams, cparams.Frequency1, cparams.FrequencyMotor, hV1_std, hV1, vV1_std, vV1, Xp);
                    PHD = Standard.pHD(cparams.RefrigerantAshrae, Xc);
                    tc2_std = Standard.tc2_std(cparams.RefrigerantAshrae, PHD);
                    hc2u = HG.hc2u(cparams.RefrigerantAshrae, tc2_std, cparams.Dtc2u);
                    Tef = Standard.toD(cparams.RefrigerantAshrae, cparams.To, hc2u * 1000, 20);
                }
            }

            // Uses dto2h100P from the last pass, so it matches the final Xp.
            var to2 = HG.to2(Xp, dto2h100P); // [°C]

            var ho2 = HG.ho2(cparams.RefrigerantAshrae, to2, Po); // [kJ/kg]

            // Catalogue capacity and power are taken at the final Xp/Xc pair, so this must stay
            // after the MediumTemperature loop.
            var Qo_std = Standard.Qo_std(Xp, Xc, CapacityData.RefrigeratingSubcriticalCapacities); // [kW] at Xp, Xc

            var Pel_std = Standard.Pel_std(Xp, Xc, CapacityData.DrivePowers); // [kW] at Xp, Xc

            // tFUA at the final Xp and Xc gives the temperature for the h8 enthalpy that replaces
            // hc2 in this family.
            var TFUA = HGZ.tFUA(cparams.RefrigerantAshrae, Xp, Xc); // [°C]

            var h8_std = Standard.h8_std(cparams.RefrigerantAshrae, TFUA); // [kJ/kg]

            var mR_std = Standard.mR_std(Qo_std, hV1_std, h8_std); // [kg/h]

            // The frequency factor uses coefficients for the selected FrequencyChanger and scales
            // the catalogue mass flow to the actual suction volume.
            var mR_comp = HGZ.mND(mR_std, vV1_std, vV1, HG.Fq(cparams.Frequency1, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger))); // [kg/h]

            var Qo_Verdichter = HGZ.Qo_Verdichter(mR_comp, hV1, h8_std); // [W]

            var Qo_Verdampfer = HGZ.Qo_Verdampfer(mR_comp, ho2, h8_std); // [W]

            // Pel_std is scaled by the Fp polynomial for the same frequency and changer.
            var Pel = HG.Pel(Pel_std, HG.Fp(cparams.Frequency1, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger))); // [kW]

            // Throws unless FrequencyMotor is exactly 50 or 60 Hz.
            var Pva = SHGL.Pva(avavc, Pel, cparams.FrequencyMotor);

            // COP divides by Pva, which includes the condenser's added power, not by compressor
            // power alone.
            var COP = HG.COP(Qo_Verdichter, Pva); // [-]

            // Current is estimated from the unscaled Pel_std and the motor voltage.
            var I1 = Standard.I(Pel_std, Motor.Currents, cparams.Frequency1, cparams.VoltageMotor);

            var Qc = Standard.Qc(Qo_Verdichter, Pel, cparams.Compressor.IsHAArticle);

            // Heating COP uses compressor power Pel, unlike COP above.
            var COPheiz = Qc / Pel;

            var Qo_Verdichter_rounded = CalculationManager.RoundUp(Qo_Verdichter);
            var Qo_Verdampfer_rounded = CalculationManager.RoundUp(Qo_Verdampfer);
            var I1_rounded = CalculationManager.RoundUp(I1);
            var COP_rounded = CalculationManager.RoundUp(COP);

            // Powers are rounded down while capacities are rounded up; Qc_Calc is recomputed from
            // the rounded power and becomes Qc in the result, while Qheiz1 carries Qc from the
            // unrounded power.
            var Pva_rounded = CalculationManager.RoundDown(Pva);
            var Pel_rounded = CalculationManager.RoundDown(Pel);
            var Qc_Calc = Standard.Qc(Qo_Verdichter, Pel_rounded, cparams.Compressor.IsHAArticle);
            var Qc_rounded = CalculationManager.RoundUp(Qc_Calc);
            var Qc_Calc_rounded = CalculationManager.RoundUp(Qc);
            var COPheiz_rounded = CalculationManager.RoundUp(COPheiz);

            double Xh;

            // For DewPoint the reported condensing temperature is Xc unchanged; otherwise it is
            // converted through tcM.
            if (cparams.ReferenceTemperature == ReferenceTemperature.DewPoint)
                Xh = Xc;
            else
                Xh = Standard.tcM(cparams.RefrigerantAshrae, Xc);


            // To and the operating-limit X position report the final Xp, and Pel1 reports Pva
            // rather than Pel.
            var result = new CalculationResults()
            {
                UnderlyingParameters = cparams,
                RawResults =
                {
                    Qo_std = Qo_std,
                    m_std = mR_std,
                    m_comp = mR_comp,
                    V1_std = vV1_std,
                    V1 = vV1                  
                },
                COP = COP_rounded,
                Pel1 = Pva_rounded,
                Qc = Qc_rounded,
                Qo_Verdampfer1 = Qo_Verdampfer_rounded,
                Qo_Verdichter1 = Qo_Verdichter_rounded,
                I1 = I1_rounded,
                To = Xp,
                Po = Po,
                Tc = Xh,
                PHD = PHD,                
                TFUA = TFUA,
                OperatingLimitCurrentXAxisPosition = Xp,
                OperatingLimitCurrentYAxisPosition = Xh,
                Qheiz1 = Qc_Calc_rounded,
                COPheiz = COPheiz_rounded                
            };

            return result;
        }

        private double calculateTc(CalculationParameters cparams, double frequency, double motorFrequency, double hV1_std, double hV1, double vV1_std, double vv1, double to)
        {
            var Tle = cparams.Tle;

            // Without a Tle value there is no heat-reclaim balance to solve, so the given Tc is
            // used.
            if (Tle == CalculationParameters.EmptyDoubleValue)
                return cparams.Tc;
            else
                return this.calculateTcWithNewton(cparams, frequency, motorFrequency, hV1_std, hV1, vV1_std, vv1, to);
        }

        private double calculateTcWithNewton(CalculationParameters cparams, double frequency, double motorFrequency, double hV1Std, double hV1, double vV1Std, double vv1, double to)
        {
            var CapacityData = cparams.CapacityData;

            var avavc = AppHost.DboManager.GetVapAirCooledCondensersRefrigerantByArticleAndAshrae(cparams.Compressor.EffectiveVapArticle.ID, cparams.RefrigerantAshrae);
            
            double temperature;

            // Search starts 5 K above Tle; a null Tle counts as 0, starting at 5 °C.
            var startTemperature = cparams.Tle.GetValueOrDefault() + 5;

            // Newton iteration on f(T) = Qc(T) - condenser capacity(T), with the derivative from a
            // forward difference of 0.001 K; e.g. f = 2 and f(T+0.001) = 1.998 give f' = -2 and a
            // step of +1 K.
            do //Newton Approximation
            {
                temperature = startTemperature;

                // These calculations use the evaporating temperature the caller passed in as `to`.
                var Qo_std = Standard.Qo_std(to, temperature, CapacityData.RefrigeratingSubcriticalCapacities);
                var Pel_std = Standard.Pel_std(to, temperature, CapacityData.DrivePowers);
                var TFUA = HGZ.tFUA(cparams.RefrigerantAshrae, to, temperature);
                var h8_std = Standard.h8_std(cparams.RefrigerantAshrae, TFUA);
                var mR_std = Standard.mR_std(Qo_std, hV1Std, h8_std);
                var mR_comp = HGZ.mND(mR_std, vV1Std, vv1, HG.Fq(cparams.Frequency1, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
                var Qo_Verdichter = HGZ.Qo_Verdichter(mR_comp, hV1, h8_std);
                // Power is scaled here with the Fp power coefficients, as in DoCalculate.
                var Pel = HG.Pel(Pel_std, HG.Fp(cparams.Frequency1, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
                // Passes false for the HA flag regardless of the article.
                var Qc = Standard.Qc(Qo_Verdichter, Pel, false);
                // Condenser capacity at the trial temperature and Tle, corrected by Fc at the
                // motor frequency.
                var heatReclaim = SHGL.Qc_Verfluessiger(SHGL.Fc(cparams.FrequencyMotor), temperature, cparams.Tle.GetValueOrDefault(), avavc.CondenserCapacities);
                var step1 = Qc - heatReclaim;

                // Second evaluation repeats the same chain at T + 0.001 for the difference
                // quotient.
                Qo_std = Standard.Qo_std(to, temperature + 0.001, CapacityData.RefrigeratingSubcriticalCapacities);
                Pel_std = Standard.Pel_std(to, temperature + 0.001, CapacityData.DrivePowers);
                TFUA = HGZ.tFUA(cparams.RefrigerantAshrae, to, temperature + 0.001);
                h8_std = Standard.h8_std(cparams.RefrigerantAshrae, TFUA);
                mR_std = Standard.mR_std(Qo_std, hV1Std, h8_std);
                mR_comp = HGZ.mND(mR_std, vV1Std, vv1, HG.Fq(cparams.Frequency1, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
                Qo_Verdichter = HGZ.Qo_Verdichter(mR_comp, hV1, h8_std);
                Pel = HG.Pel(Pel_std, HG.Fp(cparams.Frequency1, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
                Qc = Standard.Qc(Qo_Verdichter, Pel, false);
                heatReclaim = SHGL.Qc_Verfluessiger(SHGL.Fc(cparams.FrequencyMotor), temperature + 0.001, cparams.Tle.GetValueOrDefault(), avavc.CondenserCapacities);
                var step2 = Qc - heatReclaim;

                var fPrime = (step2 - step1) / 0.001;

                startTemperature = startTemperature - (step1 / fPrime);
            } while (Math.Abs(startTemperature - temperature) >= 0.005);

            // Returns the temperature from before the last update, which stopped once the update
            // moved less than 0.005 K.
            return temperature;
        }
    }
}
