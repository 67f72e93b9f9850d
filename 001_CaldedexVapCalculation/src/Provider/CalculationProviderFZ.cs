namespace Caldedex.Vap.Calculation.Provider {
    using Caldedex.Vap.Calculation.Formula;
    using Caldedex.Vap.Calculation.Specifications;
    using Caldedex.Vap.Runtime.BLL.Base.AppHost;
    using Caldedex.Vap.Runtime.BLL.Exceptions;
    using Caldedex.Vap.Runtime.DAL.Objects.Vap;
    using Enums = Caldedex.Vap.Runtime.BLL.Enums;

    /// <summary>
    /// Provider for two-stage open-drive compressors. It combines the HGZ intermediate-stage
    /// balance with shaft power and torque at RotationSpeed.
    /// </summary>
    public class CalculationProviderFZ : CalculationProviderBase {
        public CalculationProviderFZ(IVapHost appHost) : base(appHost) {
        }

        public override CalculationResults Calculate(CalculationParameters parameter) {
            return this.DoCalculate(parameter);
        }

        public override void Validate(CalculationParameters parameter) {
            base.Validate(parameter);
            // double.MinValue and double.MaxValue act as "not set" markers for To.
            if (parameter.To == double.MinValue || parameter.To == double.MaxValue) {
                throw new ValidationException("CalculationProviderFZ: Missing parameter To");
            }
        }

        public override void Dispose() {
        }

        private CalculationResults DoCalculate(CalculationParameters cparams) {
            this.Validate(cparams);
            VapCapacityData capacityData = cparams.CapacityData;
            double ts = cparams.ReferenceTemperature == Enums.ReferenceTemperature.DewPoint
                ? cparams.Tc
                : Standard.tcD(cparams.RefrigerantAshrae, cparams.Tc);
            double pHd = Standard.pHD(cparams.RefrigerantAshrae, ts);
            double num = Standard.tc2_std(cparams.RefrigerantAshrae, pHd);
            double hu = HG.hc2u(cparams.RefrigerantAshrae, num, cparams.Dtc2u);
            // The converted To depends on the subcooled liquid enthalpy hu, so hc2u has to be
            // computed first.
            double num2 = cparams.ReferenceTemperature == Enums.ReferenceTemperature.DewPoint
                ? cparams.To
                : Standard.toD(cparams.RefrigerantAshrae, cparams.To, hu * 1000.0, 20);
            double num3 = HG.po(cparams.RefrigerantAshrae, num2);
            double num4 = cparams.IsSuctionGasTemp ? cparams.Tv1 : HG.tv1(num2, cparams.Tv1);
            double ts2 = cparams.IsDto2h100P ? HG.dto2h100P(num2, num4) : cparams.Dto2h;
            double num5 = HG.to2(num2, ts2);
            double ho = HG.ho2(cparams.RefrigerantAshrae, num5, num3);
            double num6 = Standard.hV1_std(cparams.RefrigerantAshrae,
                cparams.CapacityData.SuctionGasFlag
                    ? cparams.CapacityData.SuctionGasValue
                    : num2 + cparams.CapacityData.SuctionGasValue, num3);
            double num7 = HG.hV1(cparams.RefrigerantAshrae, num3, num4);
            // The intermediate-stage liquid temperature is computed from the converted To. Its
            // enthalpy num9 is used for the mass flow and for both capacities.
            double num8 = HGZ.tFUA(cparams.RefrigerantAshrae, num2, ts);
            double num9 = Standard.h8_std(cparams.RefrigerantAshrae, num8);
            double qo_std = Standard.Qo_std(num2, ts, capacityData.RefrigeratingSubcriticalCapacities);
            double num10 = Standard.Pel_std(num2, ts, capacityData.DrivePowers);
            double m_std = Standard.mR_std(qo_std, num6, num9);
            double v1_std = Standard.vV1_std(cparams.RefrigerantAshrae, num3,
                cparams.CapacityData.SuctionGasFlag
                    ? cparams.CapacityData.SuctionGasValue
                    : num2 + cparams.CapacityData.SuctionGasValue);
            double v = HG.vV1(cparams.RefrigerantAshrae, num3, num4);
            // Mass flow is scaled by the suction volume ratio and by the frequency factor at
            // RotationSpeed.
            double num11 = HGZ.mND(m_std, v1_std, v,
                HG.Fq(cparams.RotationSpeed, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
            double num12 = HGZ.Qo_Verdichter(num11, num7, num9);
            double num13 = HGZ.Qo_Verdampfer(num11, ho, num9);
            // Shaft power uses FZ.Pa, torque uses F.M, and discharge temperature is not computed.
            double num14 = FZ.Pa(num10,
                HG.Fp(cparams.RotationSpeed, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double num15 = HG.COP(num12, num14);
            double num16 = F.M(num14, cparams.RotationSpeed);
            double num17 = CalculationManager.RoundUp(num12);
            double num18 = CalculationManager.RoundUp(num13);
            double num19 = CalculationManager.RoundUp(num16);
            double num20 = CalculationManager.RoundUp(num15);
            double num21 = CalculationManager.RoundDown(num14);
            double num22 = CalculationManager.RoundUp(Standard.Qc(num12, num14, cparams.Compressor.IsHAArticle));
            // The heating COP divides rounded heat by rounded-down power, so it comes out slightly
            // higher than it would from the unrounded values. For example, 10.04/2.97 gives about
            // 3.38, against about 3.36 for 10.0/2.975.
            double num23 = CalculationManager.RoundUp(num22 / num21);
            return new CalculationResults {
                UnderlyingParameters = cparams,
                RawResults = {Qo_std = qo_std, m_std = m_std, m_comp = num11, V1_std = v1_std, V1 = v},
                COP = num20,
                Pel1 = num21,
                Qo_Verdampfer1 = num18,
                Qo_Verdichter1 = num17,
                Qheiz1 = num22,
                PHD = pHd,
                Po = num3,
                Tc = ts,
                To = num2,
                TFUA = num8,
                M = num19,
                OperatingLimitCurrentXAxisPosition = num2,
                OperatingLimitCurrentYAxisPosition = ts,
                COPheiz = num23
            };
        }
    }
}
