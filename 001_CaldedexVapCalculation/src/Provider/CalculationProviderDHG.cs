namespace Caldedex.Vap.Calculation.Provider {
    using System;
    using Caldedex.Vap.Calculation.Formula;
    using Caldedex.Vap.Calculation.Specifications;
    using Caldedex.Vap.Runtime.BLL.Base.AppHost;
    using Caldedex.Vap.Runtime.BLL.Exceptions;
    using Caldedex.Vap.Runtime.DAL.Objects.Vap;
    using Enums = Caldedex.Vap.Runtime.BLL.Enums;

    /// <summary>
    /// Provider for variable-frequency compressors run at two frequencies, Frequency1 and
    /// Frequency2. It also reports the minimum and maximum capacity that the frequency limits
    /// allow.
    /// </summary>
    public class CalculationProviderDHG : CalculationProviderBase {
        public CalculationProviderDHG(IVapHost appHost) : base(appHost) {
        }

        public override CalculationResults Calculate(CalculationParameters parameter) {
            // When DoCalc is false, the base implementation handles the request and none of the
            // code below runs.
            return !parameter.DoCalc
                ? base.Calculate(parameter)
                : this.DoCalculate(parameter);
        }

        public override void Validate(CalculationParameters parameter) {
            base.Validate(parameter);
            // double.MinValue and double.MaxValue act as "not set" markers for To.
            if (parameter.To == double.MinValue || parameter.To == double.MaxValue) {
                throw new ValidationException("CalculationProviderDHG: Missing parameter To");
            }
        }

        public override void Dispose() {
        }

        private CalculationResults DoCalculate(CalculationParameters cparams) {
            this.Validate(cparams);
            VapCapacityData capacityData = cparams.CapacityData;
            VapMotor vapMotor = cparams.Motor;
            double ts = cparams.ReferenceTemperature == Enums.ReferenceTemperature.DewPoint ? cparams.Tc : Standard.tcD(cparams.RefrigerantAshrae, cparams.Tc);
            double pHd = Standard.pHD(cparams.RefrigerantAshrae, ts);
            double num = Standard.tc2_std(cparams.RefrigerantAshrae, pHd);
            double num2 = HG.hc2u(cparams.RefrigerantAshrae, num, cparams.Dtc2u);
            // The converted To depends on the subcooled liquid enthalpy num2, so hc2u has to be
            // computed first.
            double num3 = cparams.ReferenceTemperature == Enums.ReferenceTemperature.DewPoint ? cparams.To : Standard.toD(cparams.RefrigerantAshrae, cparams.To, num2 * 1000.0, 20);
            double num4 = HG.po(cparams.RefrigerantAshrae, num3);
            double num5 = cparams.IsSuctionGasTemp ? cparams.Tv1 : HG.tv1(num3, cparams.Tv1);
            double dto2h;
            if (cparams.IsDto2h100P) {
                dto2h = HG.dto2h100P(num3, num5);
            } else {
                dto2h = cparams.Dto2h;
            }
            double num6 = HG.to2(num3, dto2h);
            double ho = HG.ho2(cparams.RefrigerantAshrae, num6, num4);
            double num7 = Standard.hV1_std(cparams.RefrigerantAshrae, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : num3 + cparams.CapacityData.SuctionGasValue, num4);
            double num8 = HG.hV1(cparams.RefrigerantAshrae, num4, num5);
            // The standard-condition mass flow uses the condenser outlet enthalpy at the standard
            // condensing temperature. This is not the same as the subcooled value num2, which is
            // used for the actual capacities.
            double num9 = HG.hc2_std(cparams.RefrigerantAshrae, num);
            double qo_std = Standard.Qo_std(num3, ts, capacityData.RefrigeratingSubcriticalCapacities);
            double num10 = Standard.Pel_std(num3, ts, capacityData.DrivePowers);
            double m_std = Standard.mR_std(qo_std, num7, num9);
            double v1_std = Standard.vV1_std(cparams.RefrigerantAshrae, num4, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : num3 + cparams.CapacityData.SuctionGasValue);
            double v = HG.vV1(cparams.RefrigerantAshrae, num4, num5);
            double num11 = HG.mR(m_std, v1_std, v, HG.Fq(cparams.Frequency1, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
            double mR = HG.mR(m_std, v1_std, v, HG.Fq(cparams.Frequency2, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
            double num12 = HG.Qo_Verdichter(num11, num8, num2);
            double num13 = HG.Qo_Verdichter(mR, num8, num2);
            double qo_Verdichter_0K = HG.Qo_Verdichter_0K(num12, num8, num9, num2);
            double qo_Verdichter_0K2 = HG.Qo_Verdichter_0K(num13, num8, num9, num2);
            double num14 = HG.Qo_Verdampfer(num11, ho, num2);
            double num15 = HG.Qo_Verdampfer(mR, ho, num2);
            double num16 = HG.Pel(num10, HG.Fp(cparams.Frequency1, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double num17 = HG.Pel(num10, HG.Fp(cparams.Frequency2, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double num18 = Standard.I(num10, vapMotor.Currents, cparams.Frequency1, cparams.VoltageMotor);
            double num19 = Standard.I(num10, vapMotor.Currents, cparams.Frequency2, cparams.VoltageMotor);
            // The combined COP sums capacity and power over both frequencies before dividing,
            // rather than averaging two separate COP values.
            double num20 = HG.COP(num12 + num13, num16 + num17);
            double num21 = num11 + mR;
            // The discharge temperature is taken from whichever frequency draws more power, using
            // that frequency's mass flow. When the two powers are equal, Frequency2 is used.
            double m_V = num16 > num17 ? num16 : num17;
            double tin = HG.hV2(m_V, num16 > num17 ? num11 : mR, num8);
            double pD = HG.tv2(cparams.RefrigerantAshrae, pHd, tin);
            // This is the power at a fixed 50 Hz, the reference that MaxEfcFq scales against
            // PmaxEfc.
            double hz = HG.Pel(num10, HG.Fp(50.0, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double num22 = Standard.MaxEfcFq(cparams.Compressor.PmaxEfc, hz, cparams.FrequencyMotor, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger));
            // These three models get a maximum frequency 5 Hz below the computed one. The match
            // ignores case, and the subtraction happens before the cap below, so the cap still has
            // the final say.
            if (cparams.Compressor.Description1.ToUpper().Equals("DHG12P/110-4 S") || cparams.Compressor.Description1.ToUpper().Equals("DHG22P/190-4 S") || cparams.Compressor.Description1.ToUpper().Equals("DHG34E/380-4 S")) {
                num22 -= 5.0;
            }
            // The frequency limit from the compressor's specification is an upper bound on the
            // result.
            if (num22 > Limits.GetMaxFq(cparams.Compressor)) {
                num22 = Limits.GetMaxFq(cparams.Compressor);
            }
            // Minimum capacity is evaluated at the specification's minimum frequency, and maximum
            // capacity at the capped frequency num22.
            double num23 = HG.mR(m_std, v1_std, v, HG.Fq(Limits.GetMinFq(cparams.Compressor), cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
            double num24 = HG.mR(m_std, v1_std, v, HG.Fq(num22, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
            // This is the same value as mR above, computed again for the Qo_Max2 and QheizMax2
            // results.
            double mR2 = HG.mR(m_std, v1_std, v, HG.Fq(cparams.Frequency2, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
            double num25 = HG.Qo_Verdichter(num23, num8, num2);
            double num26 = HG.Qo_Verdichter(num24, num8, num2);
            double num27 = HG.Qo_Verdichter(mR2, num8, num2);
            double num28 = HG.Pel(num10, HG.Fp(Limits.GetMinFq(cparams.Compressor), cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double num29 = HG.Pel(num10, HG.Fp(num22, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double num30 = HG.Pel(num10, HG.Fp(cparams.Frequency2, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double num31 = Standard.Qc(num12, num16, cparams.Compressor.IsDhaArticle);
            double num32 = Standard.Qc(num13, num17, cparams.Compressor.IsDhaArticle);
            // The heating COP for both frequencies together comes from unrounded heat and power.
            double num33 = (num31 + num32) / (num16 + num17);
            double num34 = Standard.Qc(num25, num28, cparams.Compressor.IsDhaArticle);
            double num35 = Standard.Qc(num26, num29, cparams.Compressor.IsDhaArticle);
            double num36 = CalculationManager.RoundUp(Standard.Qc(num27, num30, cparams.Compressor.IsDhaArticle));
            double num37 = CalculationManager.RoundUp(num12);
            double num38 = CalculationManager.RoundUp(num13);
            double num39 = CalculationManager.RoundUp(num14);
            double num40 = CalculationManager.RoundUp(num15);
            double num41 = CalculationManager.RoundUp(num25);
            double num42 = CalculationManager.RoundUp(num26);
            double num43 = CalculationManager.RoundUp(num27);
            double num44 = CalculationManager.RoundUp(num18);
            double num45 = CalculationManager.RoundUp(num19);
            double num46 = CalculationManager.RoundUp(num20);
            double num47 = CalculationManager.RoundDown(num16);
            double num48 = CalculationManager.RoundDown(num17);
            // The zero-subcooling capacities from both frequencies are summed, and the reported Qc
            // is the heat rejection for both frequencies combined.
            double num49 = CalculationManager.RoundUp(Standard.Qc(qo_Verdichter_0K + qo_Verdichter_0K2, num16 + num17, cparams.Compressor.IsDhaArticle));
            double num50 = CalculationManager.RoundUp(num31);
            double num51 = CalculationManager.RoundUp(num32);
            double num52 = CalculationManager.RoundUp(num33);
            double num53 = CalculationManager.RoundUp(num34);
            double num54 = CalculationManager.RoundUp(num35);
            // num36 is already rounded, so this rounds it a second time.
            double num55 = CalculationManager.RoundUp(num36);
            // Qo_Min2 and QheizMin2 are always reported as 0.0.
            return new CalculationResults {
                UnderlyingParameters = cparams,
                RawResults = {Qo_std = qo_std, m_std = m_std, m_comp = num21, V1_std = v1_std, V1 = v},
                COP = num46,
                Pel1 = num47,
                Pel2 = num48,
                Qo_Verdampfer1 = num39,
                Qo_Verdampfer2 = num40,
                Qo_Verdichter1 = num37,
                Qo_Verdichter2 = num38,
                Qo_Min1 = num41,
                Qo_Min2 = 0.0,
                Qo_Max1 = num42,
                Qo_Max2 = num43,
                Qc = num49,
                I1 = num44,
                I2 = num45,
                PHD = pHd,
                Tc = ts,
                To = num3,
                Po = num4,
                Tv2 = pD >= 140.0 ? double.MinValue : pD,
                FEFC = num22,
                OperatingLimitCurrentXAxisPosition = num3,
                OperatingLimitCurrentYAxisPosition = ts,
                Qheiz1 = num50,
                Qheiz2 = num51,
                COPheiz = num52,
                QheizMin1 = num53,
                QheizMin2 = 0.0,
                QheizMax1 = num54,
                QheizMax2 = num55
            };
        }
    }
}
