/*
 * Computes results for a single operating point at Frequency1, with both capacities resting on the
 * liquid enthalpy h8_std at the temperature tkon from HGZ.tFUA. doCalculate validates and derives
 * the condensing and suction state values. It turns the standard capacity and power from the
 * capacity data into the mass flow mND and the power pel using the Fq and Fp factors, and adds a
 * motor current from the motor data. Rounded capacities, power, current and COP values are
 * returned in a CalculationResults.
 */
namespace Caldedex.Vap.Calculation.Provider {
    using Caldedex.Vap.Calculation.Formula;
    using Caldedex.Vap.Calculation.Specifications;
    using Caldedex.Vap.Runtime.BLL.Base.AppHost;
    using Caldedex.Vap.Runtime.BLL.Exceptions;
    using Caldedex.Vap.Runtime.DAL.Objects.Vap;
    using Enums = Caldedex.Vap.Runtime.BLL.Enums;

    public class CalculationProviderHGZ : CalculationProviderBase {
        public CalculationProviderHGZ(IVapHost appHost) : base(appHost) {
        }

        public override CalculationResults Calculate(CalculationParameters parameter) {
            return this.doCalculate(parameter);
        }

        /// <summary>
        /// Base checks run first; a To of double.MinValue or double.MaxValue counts as missing and
        /// throws ValidationException.
        /// </summary>
        public override void Validate(CalculationParameters parameter) {
            base.Validate(parameter);
            if (parameter.To == double.MinValue || parameter.To == double.MaxValue) {
                throw new ValidationException("CalculationProviderHGZ: Missing parameter To");
            }
        }

        public override void Dispose() {
        }

        private CalculationResults doCalculate(CalculationParameters cparams) {
            this.Validate(cparams);
            VapCapacityData capacityData = cparams.CapacityData;
            // The motor is read only for its current data in the current calculation.
            VapMotor vapMotor = cparams.Motor;
            // When the reference is not DewPoint, Tc is converted to the standard basis, and every
            // later condensing-side value is built on that converted temperature.
            double tcAshrae = cparams.ReferenceTemperature == Enums.ReferenceTemperature.DewPoint ? cparams.Tc : Standard.tcD(cparams.RefrigerantAshrae, cparams.Tc);
            double pHd = Standard.pHD(cparams.RefrigerantAshrae, tcAshrae);
            double tc2 = Standard.tc2_std(cparams.RefrigerantAshrae, pHd);
            double hc2u = HG.hc2u(cparams.RefrigerantAshrae, tc2, cparams.Dtc2u);
            double toAshrae = cparams.ReferenceTemperature == Enums.ReferenceTemperature.DewPoint ? cparams.To : Standard.toD(cparams.RefrigerantAshrae, cparams.To, hc2u * 1000.0, 20);
            double po = HG.po(cparams.RefrigerantAshrae, toAshrae);
            double tv1 = cparams.IsSuctionGasTemp ? cparams.Tv1 : HG.tv1(toAshrae, cparams.Tv1);
            // IsDto2h100P makes HG.dto2h100P derive dto2h from toAshrae and tv1; otherwise the
            // given Dto2h is used.
            double dto2h;
            if (cparams.IsDto2h100P) {
                dto2h = HG.dto2h100P(toAshrae, tv1);
            } else {
                dto2h = cparams.Dto2h;
            }
            // This uses the converted toAshrae, like the other providers.
            double to2 = HG.to2(toAshrae, dto2h);
            double ho = HG.ho2(cparams.RefrigerantAshrae, to2, po);
            double hV1_std = Standard.hV1_std(cparams.RefrigerantAshrae, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : cparams.To + cparams.CapacityData.SuctionGasValue, po);
            double hV1 = HG.hV1(cparams.RefrigerantAshrae, po, tv1);
            double tkon = HGZ.tFUA(cparams.RefrigerantAshrae, cparams.To, tcAshrae);
            double h8_std = Standard.h8_std(cparams.RefrigerantAshrae, tkon);
            double qo_std = Standard.Qo_std(cparams.To, tcAshrae, capacityData.RefrigeratingSubcriticalCapacities);
            double pel_std = Standard.Pel_std(cparams.To, tcAshrae, capacityData.DrivePowers);
            // m_std divides the standard capacity through hV1_std and h8_std, so the later
            // capacities depend on tkon.
            double m_std = Standard.mR_std(qo_std, hV1_std, h8_std);
            double v1_std = Standard.vV1_std(cparams.RefrigerantAshrae, po, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : cparams.To + cparams.CapacityData.SuctionGasValue);
            double v = HG.vV1(cparams.RefrigerantAshrae, po, tv1);
            // Only Frequency1 is used; Frequency2 plays no part in this provider.
            double mND = HGZ.mND(m_std, v1_std, v, HG.Fq(cparams.Frequency1, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
            double qo_Verdichter = HGZ.Qo_Verdichter(mND, hV1, h8_std);
            double qo_Verdampfer = HGZ.Qo_Verdampfer(mND, ho, h8_std);
            double pel = HG.Pel(pel_std, HG.Fp(cparams.Frequency1, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double cop = HG.COP(qo_Verdichter, pel);
            // The current comes from pel_std, the motor currents, Frequency1 and VoltageMotor, not
            // from the frequency-scaled pel.
            double current = Standard.I(pel_std, vapMotor.Currents, cparams.Frequency1, cparams.VoltageMotor);
            double qc = Standard.Qc(qo_Verdichter, pel, cparams.Compressor.IsHAArticle);
            // A pel of zero gives infinity or NaN under double division rather than an exception.
            double copHeiz = qc / pel;
            double qo_Verdichter_rounded = CalculationManager.RoundUp(qo_Verdichter);
            double qo_Verdampfer_rounded = CalculationManager.RoundUp(qo_Verdampfer);
            double current_rounded = CalculationManager.RoundUp(current);
            double cop_rounded = CalculationManager.RoundUp(cop);
            // Power is rounded down, while capacities, current and COPs are rounded up.
            double pel_rounded = CalculationManager.RoundDown(pel);
            // This value and qheiz_rounded below come from Standard.Qc with the same
            // qo_Verdichter, pel and IsHAArticle inputs, so Qc and Qheiz1 carry the same number.
            double qc_rounded = CalculationManager.RoundUp(Standard.Qc(qo_Verdichter, pel, cparams.Compressor.IsHAArticle));
            double qheiz_rounded = CalculationManager.RoundUp(qc);
            double copHeiz_rounded = CalculationManager.RoundUp(copHeiz);
            // RawResults keeps the unrounded standard values, with m_comp set to mND. TFUA returns
            // tkon, and both operating-limit axis positions use the converted temperatures.
            return new CalculationResults {
                UnderlyingParameters = cparams,
                COP = cop_rounded,
                RawResults = {Qo_std = qo_std, m_std = m_std, m_comp = mND, V1_std = v1_std, V1 = v},
                Pel1 = pel_rounded,
                Qo_Verdampfer1 = qo_Verdampfer_rounded,
                Qo_Verdichter1 = qo_Verdichter_rounded,
                Qc = qc_rounded,
                I1 = current_rounded,
                PHD = pHd,
                Po = po,
                Tc = tcAshrae,
                To = toAshrae,
                TFUA = tkon,
                OperatingLimitCurrentXAxisPosition = toAshrae,
                OperatingLimitCurrentYAxisPosition = tcAshrae,
                Qheiz1 = qheiz_rounded,
                COPheiz = copHeiz_rounded
            };
        }
    }
}
