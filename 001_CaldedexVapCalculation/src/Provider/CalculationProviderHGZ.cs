namespace Caldedex.Vap.Calculation.Provider {
    using Caldedex.Vap.Calculation.Formula;
    using Caldedex.Vap.Calculation.Specifications;
    using Caldedex.Vap.Runtime.BLL.Base.AppHost;
    using Caldedex.Vap.Runtime.BLL.Exceptions;
    using Caldedex.Vap.Runtime.DAL.Objects.Vap;
    using Enums = Caldedex.Vap.Runtime.BLL.Enums;

    /// <summary>
    /// Calculation provider for two-stage compressors at a single operating point, driven by
    /// Frequency1.
    /// </summary>
    public class CalculationProviderHGZ : CalculationProviderBase {
        public CalculationProviderHGZ(IVapHost appHost) : base(appHost) {
        }

        public override CalculationResults Calculate(CalculationParameters parameter) {
            return this.doCalculate(parameter);
        }

        public override void Validate(CalculationParameters parameter) {
            base.Validate(parameter);
            // double.MinValue and double.MaxValue act as "not set" markers for To, so either one
            // counts as a missing evaporating temperature.
            if (parameter.To == double.MinValue || parameter.To == double.MaxValue) {
                throw new ValidationException("CalculationProviderHGZ: Missing parameter To");
            }
        }

        public override void Dispose() {
        }

        private CalculationResults doCalculate(CalculationParameters cparams) {
            this.Validate(cparams);
            VapCapacityData capacityData = cparams.CapacityData;
            VapMotor vapMotor = cparams.Motor;
            // When the reference is not DewPoint, Tc is converted to the standard basis, and every
            // later condensing-side value is built on that converted temperature.
            double num = cparams.ReferenceTemperature == Enums.ReferenceTemperature.DewPoint ? cparams.Tc : Standard.tcD(cparams.RefrigerantAshrae, cparams.Tc);
            double pHd = Standard.pHD(cparams.RefrigerantAshrae, num);
            double num2 = Standard.tc2_std(cparams.RefrigerantAshrae, pHd);
            double num3 = HG.hc2u(cparams.RefrigerantAshrae, num2, cparams.Dtc2u);
            // The converted To depends on the subcooled liquid enthalpy, so it has to come after
            // hc2u; the enthalpy is scaled by 1000.0 before toD gets it.
            double num4 = cparams.ReferenceTemperature == Enums.ReferenceTemperature.DewPoint ? cparams.To : Standard.toD(cparams.RefrigerantAshrae, cparams.To, num3 * 1000.0, 20);
            double num5 = HG.po(cparams.RefrigerantAshrae, num4);
            // When IsSuctionGasTemp is set, Tv1 is taken as an absolute suction gas temperature;
            // otherwise HG.tv1 derives it from To.
            double num6 = cparams.IsSuctionGasTemp ? cparams.Tv1 : HG.tv1(num4, cparams.Tv1);
            double dto2h;
            if (cparams.IsDto2h100P) {
                dto2h = HG.dto2h100P(num4, num6);
            } else {
                dto2h = cparams.Dto2h;
            }
            // This uses the converted num4, like the other providers.
            double num7 = HG.to2(num4, dto2h);
            double ho = HG.ho2(cparams.RefrigerantAshrae, num7, num5);
            // With SuctionGasFlag set, SuctionGasValue is an absolute temperature; otherwise it is
            // a superheat added to To. For example, To -10 and a value of 20 give a standard
            // suction temperature of 10.
            double num8 = Standard.hV1_std(cparams.RefrigerantAshrae, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : cparams.To + cparams.CapacityData.SuctionGasValue, num5);
            double num9 = HG.hV1(cparams.RefrigerantAshrae, num5, num6);
            // The intermediate-stage liquid temperature replaces the condenser outlet enthalpy in
            // the two-stage balance, so the mass flow and both capacities below use h8 rather than
            // hc2u.
            double tkon = HGZ.tFUA(cparams.RefrigerantAshrae, cparams.To, num);
            double num10 = Standard.h8_std(cparams.RefrigerantAshrae, tkon);
            double qo_std = Standard.Qo_std(cparams.To, num, capacityData.RefrigeratingSubcriticalCapacities);
            double num11 = Standard.Pel_std(cparams.To, num, capacityData.DrivePowers);
            double m_std = Standard.mR_std(qo_std, num8, num10);
            double v1_std = Standard.vV1_std(cparams.RefrigerantAshrae, num5, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : cparams.To + cparams.CapacityData.SuctionGasValue);
            double v = HG.vV1(cparams.RefrigerantAshrae, num5, num6);
            // The mass flow at standard conditions is rescaled by the ratio of suction volumes and
            // by the frequency factor for Frequency1.
            double num12 = HGZ.mND(m_std, v1_std, v, HG.Fq(cparams.Frequency1, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
            double num13 = HGZ.Qo_Verdichter(num12, num9, num10);
            double num14 = HGZ.Qo_Verdampfer(num12, ho, num10);
            double num15 = HG.Pel(num11, HG.Fp(cparams.Frequency1, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double num16 = HG.COP(num13, num15);
            double num17 = Standard.I(num11, vapMotor.Currents, cparams.Frequency1, cparams.VoltageMotor);
            double num18 = Standard.Qc(num13, num15, cparams.Compressor.IsHAArticle);
            // The heating COP uses the unrounded heat and power, so rounding does not compound.
            double num19 = num18 / num15;
            double num20 = CalculationManager.RoundUp(num13);
            double num21 = CalculationManager.RoundUp(num14);
            double num22 = CalculationManager.RoundUp(num17);
            double num23 = CalculationManager.RoundUp(num16);
            // Power is rounded down while capacities are rounded up.
            double num24 = CalculationManager.RoundDown(num15);
            // This repeats the Qc computed above and then rounds it. It gives the same value as
            // Qheiz1.
            double num25 = CalculationManager.RoundUp(Standard.Qc(num13, num15, cparams.Compressor.IsHAArticle));
            double num26 = CalculationManager.RoundUp(num18);
            double num27 = CalculationManager.RoundUp(num19);
            return new CalculationResults {
                UnderlyingParameters = cparams,
                COP = num23,
                RawResults = {Qo_std = qo_std, m_std = m_std, m_comp = num12, V1_std = v1_std, V1 = v},
                Pel1 = num24,
                Qo_Verdampfer1 = num21,
                Qo_Verdichter1 = num20,
                Qc = num25,
                I1 = num22,
                PHD = pHd,
                Po = num5,
                Tc = num,
                To = num4,
                TFUA = tkon,
                OperatingLimitCurrentXAxisPosition = num4,
                OperatingLimitCurrentYAxisPosition = num,
                Qheiz1 = num26,
                COPheiz = num27
            };
        }
    }
}
