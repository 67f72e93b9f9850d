namespace Caldedex.Vap.Calculation.Provider {
    using Caldedex.Vap.Calculation.Formula;
    using Caldedex.Vap.Runtime.BLL.Base.AppHost;
    using Caldedex.Vap.Runtime.BLL.Exceptions;
    using Caldedex.Vap.Runtime.DAL.Objects.Vap;
    using Enums = Caldedex.Vap.Runtime.BLL.Enums;

    /// <summary>
    /// Provider for open-drive compressors. Capacity and power scale with the shaft RotationSpeed,
    /// and shaft torque is reported as well.
    /// </summary>
    public class CalculationProviderF : CalculationProviderBase {

        public CalculationProviderF(IVapHost appHost) : base(appHost) {
        }

        public override CalculationResults Calculate(CalculationParameters parameter) {
            return this.doCalculate(parameter);
        }

        public override void Validate(CalculationParameters parameter) {
            base.Validate(parameter);
            // double.MinValue and double.MaxValue act as "not set" markers for To.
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
            double num = Standard.tc2_std(cparams.RefrigerantAshrae, pHd);
            double num2 = F.hc2u(cparams.RefrigerantAshrae, num, cparams.Dtc2u);
            // The converted To depends on the subcooled liquid enthalpy num2, so it comes after
            // hc2u; the enthalpy is scaled by 1000.0 before toD gets it.
            double num3 = cparams.ReferenceTemperature == Enums.ReferenceTemperature.DewPoint ? cparams.To : Standard.toD(cparams.RefrigerantAshrae, cparams.To, num2 * 1000.0, 20);
            double num4 = F.po(cparams.RefrigerantAshrae, num3);
            double num5 = cparams.IsSuctionGasTemp ? cparams.Tv1 : F.tv1(num3, cparams.Tv1);
            double dto2h;
            if (cparams.IsDto2h100P) {
                dto2h = F.dto2h100P(num3, num5);
            } else {
                dto2h = cparams.Dto2h;
            }
            // The frequency scaling factors are evaluated at RotationSpeed and reuse the HG
            // formulas with the coefficients for this compressor and frequency changer.
            double fq = HG.Fq(cparams.RotationSpeed, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger));
            double fp = HG.Fp(cparams.RotationSpeed, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger));
            double num6 = F.to2(num3, dto2h);
            double ho = F.ho2(cparams.RefrigerantAshrae, num6, num4);
            // With SuctionGasFlag set, SuctionGasValue is an absolute temperature; otherwise it is
            // a superheat added to the converted To.
            double num7 = Standard.hV1_std(cparams.RefrigerantAshrae, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : num3 + cparams.CapacityData.SuctionGasValue, num4);
            double num8 = F.hV1(cparams.RefrigerantAshrae, num4, num5);
            double num9 = F.hc2_std(cparams.RefrigerantAshrae, num);
            double qo_std = Standard.Qo_std(num3, ts, capacityData.RefrigeratingSubcriticalCapacities);
            double num10 = Standard.Pel_std(num3, ts, capacityData.DrivePowers);
            double m_std = Standard.mR_std(qo_std, num7, num9);
            double v1_std = Standard.vV1_std(cparams.RefrigerantAshrae, num4, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : num3 + cparams.CapacityData.SuctionGasValue);
            double v = F.vV1(cparams.RefrigerantAshrae, num4, num5);
            double num11 = F.mR(m_std, v1_std, v, fq);
            double num12 = F.Qo_Verdichter(num11, num8, num2);
            double num13 = F.Qo_Verdampfer(num11, ho, num2);
            double qo_Verdichter_0K = F.Qo_Verdichter_0K(num12, num8, num9, num2);
            // The shaft power Pa takes the place of electrical power. It is reported as Pel1 and
            // used as the divisor in every COP.
            double num14 = F.Pa(num10, fp);
            double num15 = F.COP(num12, num14);
            // Torque is derived from the shaft power and RotationSpeed.
            double num16 = F.M(num14, cparams.RotationSpeed);
            double tin = HG.hV2(num14, num11, num8);
            // NH3 articles use the ammonia discharge-temperature formula. Unlike the DHG provider,
            // no 140 cutoff is applied here.
            double pD = (cparams.Compressor.IsNH3Article ? NH3.tv2(cparams.RefrigerantAshrae, pHd, tin) : HG.tv2(cparams.RefrigerantAshrae, pHd, tin));
            double num17 = Standard.Qc(num12, num14, cparams.Compressor.IsHAArticle);
            // The heating COP uses unrounded heat and shaft power.
            double num18 = num17 / num14;
            double num19 = CalculationManager.RoundUp(num12);
            double num20 = CalculationManager.RoundUp(num13);
            double num21 = CalculationManager.RoundUp(num16);
            double num22 = CalculationManager.RoundUp(num15);
            double num23 = CalculationManager.RoundDown(num14);
            // The reported Qc uses the zero-subcooling capacity, while Qheiz1 uses the actual
            // capacity, so the two values can differ.
            double num24 = CalculationManager.RoundUp(Standard.Qc(qo_Verdichter_0K, num14, cparams.Compressor.IsHAArticle));
            double num25 = CalculationManager.RoundUp(num17);
            double num26 = CalculationManager.RoundUp(num18);
            return new CalculationResults {
                UnderlyingParameters = cparams,
                RawResults = {Qo_std = qo_std, m_std = m_std, m_comp = num11, V1_std = v1_std, V1 = v},
                COP = num22,
                Pel1 = num23,
                Qo_Verdampfer1 = num20,
                Qo_Verdichter1 = num19,
                Qc = num24,
                M = num21,
                PHD = pHd,
                Tc = ts,
                To = num3,
                Po = num4,
                Tv2 = pD,
                Qheiz1 = num25,
                COPheiz = num26,
                OperatingLimitCurrentXAxisPosition = num3,
                OperatingLimitCurrentYAxisPosition = ts
            };
        }
    }
}
