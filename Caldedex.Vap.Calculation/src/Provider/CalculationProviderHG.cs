/*
 * Computes compressor performance for subcritical refrigerants from catalogue data. Calculate
 * returns the base result when DoCalc is false and otherwise runs DoCalculate, which validates the
 * parameters itself. DoCalculate converts Tc and To to reference temperatures unless DewPoint is
 * selected, then looks up catalogue capacity and power at those temperatures. It corrects mass
 * flow and power for the actual suction state and frequency, and derives capacity, power, current,
 * COP, discharge temperature, heat output and the frequency range. Unrounded catalogue and
 * mass-flow values go to RawResults, and rounded figures go to the top-level result fields.
 */
using Caldedex.Vap.Calculation.Extensions;
using Caldedex.Vap.Calculation.Formula;
using Caldedex.Vap.Calculation.Specifications;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Enums;
using Caldedex.Vap.Runtime.BLL.Exceptions;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;

namespace Caldedex.Vap.Calculation.Provider
{
    /// <summary>
    /// provider class for subcritical refrigerant calculations
    /// </summary>
    public class CalculationProviderHG : CalculationProviderBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="appHost"></param>
        public CalculationProviderHG(IVapHost appHost) : base(appHost) { }

        /// <summary>
        /// Specialized charge Calculate method
        /// </summary>
        /// <param name="parameter">Calculation running parameters</param>
        /// <returns></returns>
        public override CalculationResults Calculate(CalculationParameters parameter)
        {
            // Validation is skipped when DoCalc is false; DoCalculate runs it otherwise.
            if (!parameter.DoCalc)
            {
                return base.Calculate(parameter);
            }

            return this.DoCalculate(parameter);
        }

        /// <summary>
        /// check missing parameters
        /// </summary>
        public override void Validate(CalculationParameters parameter)
        {
            base.Validate(parameter);

            // Exact comparison with the sentinels double.MinValue and double.MaxValue, which mark
            // To as missing.
            if (parameter.To == double.MinValue || parameter.To == double.MaxValue)
            {
                throw new ValidationException("CalculationProviderHG: Missing parameter To");
            }
        }

        /// <inheritdoc />
        public override void Dispose() { }

        private CalculationResults DoCalculate(CalculationParameters cparams)
        {
            // Validation comes before any parameter is read, so a missing To throws
            // ValidationException.
            this.Validate(cparams);

            VapCapacityData cdata           = cparams.CapacityData;
            VapMotor        motor           = cparams.Motor;
            // With DewPoint the input Tc is used directly. Otherwise it is converted to the
            // reference condensing temperature before the pressure is derived.
            double tcAshrae = cparams.ReferenceTemperature == ReferenceTemperature.DewPoint ? cparams.Tc : Standard.tcD(cparams.RefrigerantAshrae, cparams.Tc);
            // phd comes from the converted tcAshrae, and tc is then derived again from phd for the
            // enthalpy calculations.
            double phd                      = Standard.pHD(cparams.RefrigerantAshrae, tcAshrae);
            double tc                       =Standard.tc2_std(cparams.RefrigerantAshrae, phd);
            double hc2u                     =HG.hc2u(cparams.RefrigerantAshrae, tc, cparams.Dtc2u);
            // To can only be converted once hc2u exists, because the conversion takes that
            // enthalpy scaled by 1000.
            double toAshrae                 =cparams.ReferenceTemperature == ReferenceTemperature.DewPoint ? cparams.To : Standard.toD(cparams.RefrigerantAshrae, cparams.To, hc2u * 1000 , 20);
            double po                       =HG.po(cparams.RefrigerantAshrae, toAshrae);
            // Unlike the CO2 provider, tv1, dto2h and to2 all build on the converted toAshrae.
            double tv1                      =cparams.IsSuctionGasTemp ? cparams.Tv1 : HG.tv1(toAshrae, cparams.Tv1);
            double dto2h                    =cparams.IsDto2h100P ? HG.dto2h100P(toAshrae, tv1) : cparams.Dto2h;
            double to2                      = HG.to2(toAshrae, dto2h);

            double ho2                      = HG.ho2(cparams.RefrigerantAshrae, to2, po);
            // hV1 is the standard suction enthalpy and feeds only mRclc; hV1_ is the actual one,
            // used for the capacities and the discharge enthalpy.
            double hV1                      = Standard.hV1_std(cparams.RefrigerantAshrae, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : toAshrae + cparams.CapacityData.SuctionGasValue, po);
            double hV1_                     = HG.hV1(cparams.RefrigerantAshrae, po, tv1);
            double hc2uStd                  = HG.hc2_std(cparams.RefrigerantAshrae, tc);
            // The catalogue lookup is keyed by the temperatures toAshrae and tcAshrae rather than
            // by a pressure.
            double Qoclc                    = Standard.Qo_std(toAshrae, tcAshrae, cdata.RefrigeratingSubcriticalCapacities);
            double Pclc                     = Standard.Pel_std(toAshrae, tcAshrae, cdata.DrivePowers);
            double mRclc                    = Standard.mR_std(Qoclc, hV1, hc2uStd);
            double vV1std                   = Standard.vV1_std(cparams.RefrigerantAshrae, po, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : toAshrae + cparams.CapacityData.SuctionGasValue);
            double vV1_                     = HG.vV1(cparams.RefrigerantAshrae, po, tv1);
            double mR                       = HG.mR(mRclc, vV1std, vV1_, HG.Fq(cparams.Frequency1, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
            double Qo_Verdi                 = HG.Qo_Verdichter(mR, hV1_, hc2u);
            double Qo_clc_0K                = HG.Qo_Verdichter_0K(Qo_Verdi, hV1_, hc2uStd, hc2u);
            double Qo_Verdampfer1           = HG.Qo_Verdampfer(mR, ho2, hc2u);
            double P                        = HG.Pel(Pclc, HG.Fp(cparams.Frequency1, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));

            double COP                      = HG.COP(Qo_Verdi, P);

            // Mobile builds compute the current from the frequency-corrected P and the compressor;
            // other builds use the catalogue power Pclc and the motor voltage.
            double I                        = AppHost.Settings.IsMobileVersion ? HG.I(P, motor.Currents, cparams.Frequency1, cparams.Compressor) : Standard.I(Pclc, motor.Currents, cparams.Frequency1, cparams.VoltageMotor);
            double hV2                      = HG.hV2(P, mR, hV1_);
            // The discharge temperature is always computed here; this provider has no DoCalcTv2
            // switch.
            double tV2                      = HG.tv2(cparams.RefrigerantAshrae, phd, hV2);

            // For HA articles whose first DeltaTv2Ha entry has a value, tV2 is replaced by an
            // estimate built from the suction entropy at tv1 and po and the isentropic temperature
            // at phd, which HA.tv2 then adjusts with the mass flow and the delta table. DeltaTv2Ha
            // must hold at least one entry, and unset minimum values become 0.
            if (cparams.Compressor.IsHAArticle && cparams.CapacityData.DeltaTv2Ha[0].HasValue)
            {
                double s1            = HA.s1(cparams.RefrigerantAshrae, tv1, po);
                double tv2Isentrop      = HA.tv2_isentrop(cparams.RefrigerantAshrae, phd, s1);
                tV2                     = HA.tv2(mR, tv2Isentrop, cparams.CapacityData.DeltaTv2Ha, cparams.CapacityData.DeltaTv2HaMin.GetValueOrDefault(), cparams.CapacityData.Tv2HaMin.GetValueOrDefault());
            }

            // The 50 Hz power always uses the EFC coefficient, whatever converter is selected. The
            // frequency calculation on the next line uses the selected converter's coefficient.
            double pElc                     = HG.Pel(Pclc, HG.Fp(50, cparams.Compressor.GetFpCoefficient(FrequencyChanger.EFC)));
            double FEFC                     = Standard.MaxEfcFq(cparams.Compressor.PmaxEfc, pElc, cparams.FrequencyMotor, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger));

            // Six specific model descriptions, matched after upper-casing, have FEFC lowered by 5
            // before the cap, so the cap still applies afterwards: 72 becomes 67 and is then
            // capped if the maximum is lower. A null Description1 throws here.
            if (cparams.Compressor.Description1.ToUpper().Equals("HG12P/110-4 S")
                 || cparams.Compressor.Description1.ToUpper().Equals("HG22P/190-4 S")
                 || cparams.Compressor.Description1.ToUpper().Equals("HG34E/380-4 S")
                 || cparams.Compressor.Description1.ToUpper().Equals("SHG12P/110-4 SRU")
                 || cparams.Compressor.Description1.ToUpper().Equals("SHG22P/190-4 SRU")
                 || cparams.Compressor.Description1.ToUpper().Equals("SHG34E/380-4 SRU"))
            {
                FEFC -= 5;
            }

            // Only an upper cap is applied; FEFC gets no lower bound.
            if (FEFC > Limits.GetMaxFq(cparams.Compressor))
            {
                FEFC = Limits.GetMaxFq(cparams.Compressor);
            }

            double mRMinFeFc                = HG.mR(mRclc, vV1std, vV1_, HG.Fq(Limits.GetMinFq(cparams.Compressor), cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
            double mR_FeFc                  = HG.mR(mRclc, vV1std, vV1_, HG.Fq(FEFC, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
            double Qo_VerdiMin              = HG.Qo_Verdichter(mRMinFeFc, hV1_, hc2u);
            double Qo_VerdiMax              = HG.Qo_Verdichter(mR_FeFc, hV1_, hc2u);
            double PmaxCLC                  = HG.Pel(Pclc, HG.Fp(Limits.GetMinFq(cparams.Compressor), cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double PmaxCLCMax               = HG.Pel(Pclc, HG.Fp(FEFC, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            // HA and SHA articles are flagged alike in every heat-output call.
            double Qc                       = Standard.Qc(Qo_Verdi, P, cparams.Compressor.IsHAArticle || cparams.Compressor.IsShaArticle);
            // A P of zero gives infinity or NaN rather than an exception.
            double P1 = Qc / P;
            double QcMin                    = Standard.Qc(Qo_VerdiMin, PmaxCLC, cparams.Compressor.IsHAArticle || cparams.Compressor.IsShaArticle);
            double QcMax                    = CalculationManager.RoundUp(Standard.Qc(Qo_VerdiMax, PmaxCLCMax, cparams.Compressor.IsHAArticle || cparams.Compressor.IsShaArticle));
            double Qo_Vergi1                = CalculationManager.RoundUp(Qo_Verdi);
            double Qo_Verdampfer            = CalculationManager.RoundUp(Qo_Verdampfer1);
            double QoMin                    = CalculationManager.RoundUp(Qo_VerdiMin);
            double QoMax                    = CalculationManager.RoundUp(Qo_VerdiMax);
            double I1                       = CalculationManager.RoundUp(I);
            double COP1                     = CalculationManager.RoundUp(COP);
            double Pel_Soll1                = CalculationManager.RoundDown(P);
            // The rated heat output uses the 0 K capacity, so it can differ from Qheiz.
            double Qc1_Soll                 = CalculationManager.RoundUp(Standard.Qc(Qo_clc_0K, P, cparams.Compressor.IsHAArticle || cparams.Compressor.IsShaArticle));
            double Qheiz                    = CalculationManager.RoundUp(Qc);
            double P1heiz                   = CalculationManager.RoundUp(P1);
            double QcMinRound               = CalculationManager.RoundUp(QcMin);
            double QcMaxRound               = CalculationManager.RoundUp(QcMax);

            // Tc, To and both operating-limit positions are the converted temperatures, and a Tv2
            // at or above 140 is reported as the unset marker.
            return new CalculationResults()
            {
                UnderlyingParameters = cparams,
                RawResults =
                {
                    Qo_std = Qoclc,
                    m_std = mRclc,
                    m_comp = mR,
                    V1_std = vV1std,
                    V1 = vV1_
                },
                COP = COP1,
                Pel1 = Pel_Soll1,
                Qo_Verdampfer1 = Qo_Verdampfer,
                Qo_Verdichter1 = Qo_Vergi1,
                Qo_Min1 = QoMin,
                Qo_Max1 = QoMax,
                Qc = Qc1_Soll,
                I1 = I1,
                PHD = phd,
                Po = po,
                Tc = tcAshrae,
                To = toAshrae,
                Tv2 = tV2 >= 140 ? double.MinValue : tV2,
                FEFC = FEFC,
                OperatingLimitCurrentXAxisPosition = toAshrae,
                OperatingLimitCurrentYAxisPosition = tcAshrae,
                Qheiz1 = Qheiz,
                COPheiz = P1heiz,
                QheizMin1 = QcMinRound,
                QheizMax1 = QcMaxRound,
            };
        }
    }
}
