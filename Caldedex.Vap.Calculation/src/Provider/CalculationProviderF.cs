/*
 * Computes results for a single operating point at RotationSpeed, using the F formula set for most
 * state values and the HG frequency factors. Calculate always goes to doCalculate, which validates
 * and converts To and Tc to the dew-point basis. It then scales the standard mass flow and power
 * by Fq and Fp and derives capacities, COP, torque and discharge temperature. The rounded values
 * are returned in a CalculationResults, with Pel1 carrying the power pa.
 */
namespace Caldedex.Vap.Calculation.Provider {
    using Caldedex.Vap.Calculation.Formula;
    using Caldedex.Vap.Runtime.BLL.Base.AppHost;
    using Caldedex.Vap.Runtime.BLL.Exceptions;
    using Caldedex.Vap.Runtime.DAL.Objects.Vap;
    using Enums = Caldedex.Vap.Runtime.BLL.Enums;

    public class CalculationProviderF : CalculationProviderBase {

        public CalculationProviderF(IVapHost appHost) : base(appHost) {
        }

        public override CalculationResults Calculate(CalculationParameters parameter) {
            return this.doCalculate(parameter);
        }

        /// <summary>
        /// Runs the base checks first; a To of double.MinValue or double.MaxValue counts as missing
        /// and throws ValidationException.
        /// </summary>
        public override void Validate(CalculationParameters parameter) {
            base.Validate(parameter);
            if (parameter.To == double.MinValue || parameter.To == double.MaxValue) {
                throw new ValidationException("CalculationProviderF: Missing parameter To");
            }
        }

        public override void Dispose() {
        }

        private CalculationResults doCalculate(CalculationParameters cparams) {
            this.Validate(cparams);
            VapCapacityData capacityData = cparams.CapacityData;
            double ts = cparams.ReferenceTemperature == Enums.ReferenceTemperature.DewPoint ? cparams.Tc : Standard.tcD(cparams.RefrigerantAshrae, cparams.Tc);
            double pHd = Standard.pHD(cparams.RefrigerantAshrae, ts);
            double tc2 = Standard.tc2_std(cparams.RefrigerantAshrae, pHd);
            double hc2u = F.hc2u(cparams.RefrigerantAshrae, tc2, cparams.Dtc2u);
            // The converted To depends on the subcooled liquid enthalpy hc2u, so it comes after
            // hc2u; the enthalpy is scaled by 1000.0 before toD gets it.
            double toAshrae = cparams.ReferenceTemperature == Enums.ReferenceTemperature.DewPoint ? cparams.To : Standard.toD(cparams.RefrigerantAshrae, cparams.To, hc2u * 1000.0, 20);
            double po = F.po(cparams.RefrigerantAshrae, toAshrae);
            double tv1 = cparams.IsSuctionGasTemp ? cparams.Tv1 : F.tv1(toAshrae, cparams.Tv1);
            double dto2h;
            if (cparams.IsDto2h100P) {
                dto2h = F.dto2h100P(toAshrae, tv1);
            } else {
                dto2h = cparams.Dto2h;
            }
            // Both factors are taken at RotationSpeed, which is passed where HG.Fq and HG.Fp take
            // a frequency. The coefficients are chosen by FrequencyChanger.
            double fq = HG.Fq(cparams.RotationSpeed, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger));
            double fp = HG.Fp(cparams.RotationSpeed, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger));
            double to2 = F.to2(toAshrae, dto2h);
            double ho = F.ho2(cparams.RefrigerantAshrae, to2, po);
            // With SuctionGasFlag set, SuctionGasValue is used as the temperature; otherwise it is
            // added to toAshrae. The v1_std lookup below makes the same choice.
            double hV1_std = Standard.hV1_std(cparams.RefrigerantAshrae, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : toAshrae + cparams.CapacityData.SuctionGasValue, po);
            double hV1 = F.hV1(cparams.RefrigerantAshrae, po, tv1);
            double hc2_std = F.hc2_std(cparams.RefrigerantAshrae, tc2);
            double qo_std = Standard.Qo_std(toAshrae, ts, capacityData.RefrigeratingSubcriticalCapacities);
            double pel_std = Standard.Pel_std(toAshrae, ts, capacityData.DrivePowers);
            double m_std = Standard.mR_std(qo_std, hV1_std, hc2_std);
            double v1_std = Standard.vV1_std(cparams.RefrigerantAshrae, po, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : toAshrae + cparams.CapacityData.SuctionGasValue);
            double v = F.vV1(cparams.RefrigerantAshrae, po, tv1);
            double mR = F.mR(m_std, v1_std, v, fq);
            double qo_Verdichter = F.Qo_Verdichter(mR, hV1, hc2u);
            double qo_Verdampfer = F.Qo_Verdampfer(mR, ho, hc2u);
            double qo_Verdichter_0K = F.Qo_Verdichter_0K(qo_Verdichter, hV1, hc2_std, hc2u);
            // pa is pel_std scaled by fp. It is the only power this provider computes, and it
            // feeds COP, torque, hV2 and both heating capacities.
            double pa = F.Pa(pel_std, fp);
            double cop = F.COP(qo_Verdichter, pa);
            double torque = F.M(pa, cparams.RotationSpeed);
            double hV2 = HG.hV2(pa, mR, hV1);
            // NH3 compressors get their discharge temperature from NH3.tv2; all others use HG.tv2,
            // both at pHd and hV2.
            double tv2 = (cparams.Compressor.IsNH3Article ? NH3.tv2(cparams.RefrigerantAshrae, pHd, hV2) : HG.tv2(cparams.RefrigerantAshrae, pHd, hV2));
            double qc = Standard.Qc(qo_Verdichter, pa, cparams.Compressor.IsHAArticle);
            // A pa of zero gives infinity or NaN here under double division rather than an
            // exception.
            double copHeiz = qc / pa;
            double qo_Verdichter_rounded = CalculationManager.RoundUp(qo_Verdichter);
            double qo_Verdampfer_rounded = CalculationManager.RoundUp(qo_Verdampfer);
            double torque_rounded = CalculationManager.RoundUp(torque);
            double cop_rounded = CalculationManager.RoundUp(cop);
            double pa_rounded = CalculationManager.RoundDown(pa);
            // The reported Qc comes from the 0K capacity, while Qheiz1 comes from the actual
            // capacity qc.
            double qc0K_rounded = CalculationManager.RoundUp(Standard.Qc(qo_Verdichter_0K, pa, cparams.Compressor.IsHAArticle));
            double qc_rounded = CalculationManager.RoundUp(qc);
            double copHeiz_rounded = CalculationManager.RoundUp(copHeiz);
            // RawResults keeps the unrounded values, with m_comp as the single mass flow mR. Tv2
            // is returned without a limit check.
            return new CalculationResults {
                UnderlyingParameters = cparams,
                RawResults = {Qo_std = qo_std, m_std = m_std, m_comp = mR, V1_std = v1_std, V1 = v},
                COP = cop_rounded,
                Pel1 = pa_rounded,
                Qo_Verdampfer1 = qo_Verdampfer_rounded,
                Qo_Verdichter1 = qo_Verdichter_rounded,
                Qc = qc0K_rounded,
                M = torque_rounded,
                PHD = pHd,
                Tc = ts,
                To = toAshrae,
                Po = po,
                Tv2 = tv2,
                Qheiz1 = qc_rounded,
                COPheiz = copHeiz_rounded,
                OperatingLimitCurrentXAxisPosition = toAshrae,
                OperatingLimitCurrentYAxisPosition = ts
            };
        }
    }
}
