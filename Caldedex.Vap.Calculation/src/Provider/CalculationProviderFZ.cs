/*
 * Computes results for a single operating point at RotationSpeed, with both capacities resting on
 * the liquid enthalpy h8_std at the temperature tFUA. DoCalculate validates and converts To and Tc
 * to the dew-point basis, then derives state values with the HG formulas. It builds the mass flow
 * mND from the standard data and the Fq factor, and takes the power pa from FZ.Pa with the Fp
 * factor. Rounded capacities, power, torque and COP are returned in a CalculationResults together
 * with tFUA.
 */
namespace Caldedex.Vap.Calculation.Provider {
    using Caldedex.Vap.Calculation.Formula;
    using Caldedex.Vap.Calculation.Specifications;
    using Caldedex.Vap.Runtime.BLL.Base.AppHost;
    using Caldedex.Vap.Runtime.BLL.Exceptions;
    using Caldedex.Vap.Runtime.DAL.Objects.Vap;
    using Enums = Caldedex.Vap.Runtime.BLL.Enums;

    public class CalculationProviderFZ : CalculationProviderBase {
        public CalculationProviderFZ(IVapHost appHost) : base(appHost) {
        }

        public override CalculationResults Calculate(CalculationParameters parameter) {
            return this.DoCalculate(parameter);
        }

        /// <summary>
        /// Base checks run first; a To of double.MinValue or double.MaxValue counts as missing and
        /// throws ValidationException.
        /// </summary>
        public override void Validate(CalculationParameters parameter) {
            base.Validate(parameter);
            if (parameter.To == double.MinValue || parameter.To == double.MaxValue) {
                throw new ValidationException("CalculationProviderFZ: Missing parameter To");
            }
        }

        public override void Dispose() {
        }

        private CalculationResults DoCalculate(CalculationParameters cparams) {
            this.Validate(cparams);
            VapCapacityData capacityData = cparams.CapacityData;
            // A DewPoint reference keeps Tc as given; any other reference converts it through
            // Standard.tcD. The resulting ts feeds pHd, tFUA and the table lookups.
            double ts = cparams.ReferenceTemperature == Enums.ReferenceTemperature.DewPoint
                ? cparams.Tc
                : Standard.tcD(cparams.RefrigerantAshrae, cparams.Tc);
            double pHd = Standard.pHD(cparams.RefrigerantAshrae, ts);
            double tc2 = Standard.tc2_std(cparams.RefrigerantAshrae, pHd);
            double hu = HG.hc2u(cparams.RefrigerantAshrae, tc2, cparams.Dtc2u);
            double toAshrae = cparams.ReferenceTemperature == Enums.ReferenceTemperature.DewPoint
                ? cparams.To
                : Standard.toD(cparams.RefrigerantAshrae, cparams.To, hu * 1000.0, 20);
            double po = HG.po(cparams.RefrigerantAshrae, toAshrae);
            double tv1 = cparams.IsSuctionGasTemp ? cparams.Tv1 : HG.tv1(toAshrae, cparams.Tv1);
            // IsDto2h100P makes HG.dto2h100P derive dto2h from toAshrae and tv1; otherwise the
            // given Dto2h is used.
            double dto2h = cparams.IsDto2h100P ? HG.dto2h100P(toAshrae, tv1) : cparams.Dto2h;
            double to2 = HG.to2(toAshrae, dto2h);
            double ho = HG.ho2(cparams.RefrigerantAshrae, to2, po);
            double hV1_std = Standard.hV1_std(cparams.RefrigerantAshrae,
                cparams.CapacityData.SuctionGasFlag
                    ? cparams.CapacityData.SuctionGasValue
                    : toAshrae + cparams.CapacityData.SuctionGasValue, po);
            double hV1 = HG.hV1(cparams.RefrigerantAshrae, po, tv1);
            // The intermediate-stage liquid temperature is computed from the converted To. Its
            // enthalpy h8_std is used for the mass flow and for both capacities.
            double tFUA = HGZ.tFUA(cparams.RefrigerantAshrae, toAshrae, ts);
            double h8_std = Standard.h8_std(cparams.RefrigerantAshrae, tFUA);
            double qo_std = Standard.Qo_std(toAshrae, ts, capacityData.RefrigeratingSubcriticalCapacities);
            double pel_std = Standard.Pel_std(toAshrae, ts, capacityData.DrivePowers);
            // Because h8_std takes the place of a condenser outlet enthalpy here, m_std, mND and
            // both capacities all depend on tFUA.
            double m_std = Standard.mR_std(qo_std, hV1_std, h8_std);
            double v1_std = Standard.vV1_std(cparams.RefrigerantAshrae, po,
                cparams.CapacityData.SuctionGasFlag
                    ? cparams.CapacityData.SuctionGasValue
                    : toAshrae + cparams.CapacityData.SuctionGasValue);
            double v = HG.vV1(cparams.RefrigerantAshrae, po, tv1);
            // The frequency factor is taken at RotationSpeed, with the coefficient chosen by
            // FrequencyChanger; the same applies to Fp below.
            double mND = HGZ.mND(m_std, v1_std, v,
                HG.Fq(cparams.RotationSpeed, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
            double qo_Verdichter = HGZ.Qo_Verdichter(mND, hV1, h8_std);
            double qo_Verdampfer = HGZ.Qo_Verdampfer(mND, ho, h8_std);
            double pa = FZ.Pa(pel_std,
                HG.Fp(cparams.RotationSpeed, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double cop = HG.COP(qo_Verdichter, pa);
            // Torque uses the F formula with pa and RotationSpeed.
            double torque = F.M(pa, cparams.RotationSpeed);
            double qo_Verdichter_rounded = CalculationManager.RoundUp(qo_Verdichter);
            double qo_Verdampfer_rounded = CalculationManager.RoundUp(qo_Verdampfer);
            double torque_rounded = CalculationManager.RoundUp(torque);
            double cop_rounded = CalculationManager.RoundUp(cop);
            double pa_rounded = CalculationManager.RoundDown(pa);
            // The heating capacity is rounded once and returned as Qheiz1. It is also the
            // numerator of the heating COP.
            double qc_rounded = CalculationManager.RoundUp(Standard.Qc(qo_Verdichter, pa, cparams.Compressor.IsHAArticle));
            // COPheiz divides two already rounded values and rounds the quotient again, so 12.0 /
            // 4.0 gives 3.0 before the final RoundUp. A pa_rounded of zero gives infinity or NaN.
            double copHeiz_rounded = CalculationManager.RoundUp(qc_rounded / pa_rounded);
            return new CalculationResults {
                UnderlyingParameters = cparams,
                RawResults = {Qo_std = qo_std, m_std = m_std, m_comp = mND, V1_std = v1_std, V1 = v},
                COP = cop_rounded,
                Pel1 = pa_rounded,
                Qo_Verdampfer1 = qo_Verdampfer_rounded,
                Qo_Verdichter1 = qo_Verdichter_rounded,
                Qheiz1 = qc_rounded,
                PHD = pHd,
                Po = po,
                Tc = ts,
                To = toAshrae,
                TFUA = tFUA,
                M = torque_rounded,
                OperatingLimitCurrentXAxisPosition = toAshrae,
                OperatingLimitCurrentYAxisPosition = ts,
                COPheiz = copHeiz_rounded
            };
        }
    }
}
