/*
 * Computes compressor results for a machine running at two drive frequencies, Frequency1 and
 * Frequency2, from its tabulated standard capacity and drive power data. Calculate hands the
 * request to the base provider when DoCalc is false, and otherwise to DoCalculate. DoCalculate
 * validates and converts To and Tc to the dew-point basis. It then derives pressures and
 * enthalpies and scales one standard mass flow and power by a frequency factor for each frequency.
 * The two points are summed into one COP and mass flow, minimum and maximum capacities are added
 * from the compressor's frequency limits, and everything is returned rounded in a
 * CalculationResults.
 */
namespace Caldedex.Vap.Calculation.Provider {
    using System;
    using Caldedex.Vap.Calculation.Formula;
    using Caldedex.Vap.Calculation.Specifications;
    using Caldedex.Vap.Runtime.BLL.Base.AppHost;
    using Caldedex.Vap.Runtime.BLL.Exceptions;
    using Caldedex.Vap.Runtime.DAL.Objects.Vap;
    using Enums = Caldedex.Vap.Runtime.BLL.Enums;

    public class CalculationProviderDHG : CalculationProviderBase {
        public CalculationProviderDHG(IVapHost appHost) : base(appHost) {
        }

        /// <summary>
        /// When DoCalc is false, the base provider produces the result; only a true DoCalc reaches
        /// DoCalculate.
        /// </summary>
        public override CalculationResults Calculate(CalculationParameters parameter) {
            return !parameter.DoCalc
                ? base.Calculate(parameter)
                : this.DoCalculate(parameter);
        }

        /// <summary>
        /// Runs the base checks first, then treats a To equal to double.MinValue or double.MaxValue
        /// as unset and throws ValidationException. Any other To passes this check, including NaN,
        /// because every comparison with NaN is false.
        /// </summary>
        public override void Validate(CalculationParameters parameter) {
            base.Validate(parameter);
            if (parameter.To == double.MinValue || parameter.To == double.MaxValue) {
                throw new ValidationException("CalculationProviderDHG: Missing parameter To");
            }
        }

        public override void Dispose() {
        }

        /// <summary>
        /// Calls Validate itself, so an unset To throws before any property lookup. The two
        /// operating points share every state value (pHd, hc2u, po, hV1, m_std, v1_std, v) and
        /// differ only in the Fq and Fp factors taken at Frequency1 and Frequency2.
        /// </summary>
        private CalculationResults DoCalculate(CalculationParameters cparams) {
            this.Validate(cparams);
            VapCapacityData capacityData = cparams.CapacityData;
            VapMotor vapMotor = cparams.Motor;
            // With a DewPoint reference, Tc is used as given; otherwise Standard.tcD converts it.
            // The resulting ts drives pHd, tc2 and the table lookups, and is returned as Tc.
            double ts = cparams.ReferenceTemperature == Enums.ReferenceTemperature.DewPoint ? cparams.Tc : Standard.tcD(cparams.RefrigerantAshrae, cparams.Tc);
            double pHd = Standard.pHD(cparams.RefrigerantAshrae, ts);
            double tc2 = Standard.tc2_std(cparams.RefrigerantAshrae, pHd);
            double hc2u = HG.hc2u(cparams.RefrigerantAshrae, tc2, cparams.Dtc2u);
            // The converted To depends on the subcooled liquid enthalpy hc2u, so hc2u has to be
            // computed first.
            double toAshrae = cparams.ReferenceTemperature == Enums.ReferenceTemperature.DewPoint ? cparams.To : Standard.toD(cparams.RefrigerantAshrae, cparams.To, hc2u * 1000.0, 20);
            double po = HG.po(cparams.RefrigerantAshrae, toAshrae);
            double tv1 = cparams.IsSuctionGasTemp ? cparams.Tv1 : HG.tv1(toAshrae, cparams.Tv1);
            double dto2h;
            if (cparams.IsDto2h100P) {
                dto2h = HG.dto2h100P(toAshrae, tv1);
            } else {
                dto2h = cparams.Dto2h;
            }
            double to2 = HG.to2(toAshrae, dto2h);
            double ho = HG.ho2(cparams.RefrigerantAshrae, to2, po);
            // With SuctionGasFlag set, SuctionGasValue is the standard suction temperature itself;
            // otherwise it is added to toAshrae, so a toAshrae of -10 and a value of 10 give 0.
            // The v1_std lookup repeats the same choice, so both standard suction values use one
            // temperature.
            double hV1_std = Standard.hV1_std(cparams.RefrigerantAshrae, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : toAshrae + cparams.CapacityData.SuctionGasValue, po);
            double hV1 = HG.hV1(cparams.RefrigerantAshrae, po, tv1);
            // The standard-condition mass flow uses the condenser outlet enthalpy at the standard
            // condensing temperature. This is not the same as the subcooled value hc2u, which is
            // used for the actual capacities.
            double hc2_std = HG.hc2_std(cparams.RefrigerantAshrae, tc2);
            // Standard capacity and power are read from the capacity data at the point (toAshrae,
            // ts), and m_std turns that capacity into a mass flow through hV1_std and hc2_std.
            double qo_std = Standard.Qo_std(toAshrae, ts, capacityData.RefrigeratingSubcriticalCapacities);
            double pel_std = Standard.Pel_std(toAshrae, ts, capacityData.DrivePowers);
            double m_std = Standard.mR_std(qo_std, hV1_std, hc2_std);
            double v1_std = Standard.vV1_std(cparams.RefrigerantAshrae, po, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : toAshrae + cparams.CapacityData.SuctionGasValue);
            double v = HG.vV1(cparams.RefrigerantAshrae, po, tv1);
            double mR1 = HG.mR(m_std, v1_std, v, HG.Fq(cparams.Frequency1, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
            double mR = HG.mR(m_std, v1_std, v, HG.Fq(cparams.Frequency2, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
            double qo_Verdichter1 = HG.Qo_Verdichter(mR1, hV1, hc2u);
            double qo_Verdichter2 = HG.Qo_Verdichter(mR, hV1, hc2u);
            // The 0K capacities combine each actual capacity with hc2_std and hc2u. They are
            // summed later to produce the reported Qc.
            double qo_Verdichter_0K = HG.Qo_Verdichter_0K(qo_Verdichter1, hV1, hc2_std, hc2u);
            double qo_Verdichter_0K2 = HG.Qo_Verdichter_0K(qo_Verdichter2, hV1, hc2_std, hc2u);
            double qo_Verdampfer1 = HG.Qo_Verdampfer(mR1, ho, hc2u);
            double qo_Verdampfer2 = HG.Qo_Verdampfer(mR, ho, hc2u);
            double pel1 = HG.Pel(pel_std, HG.Fp(cparams.Frequency1, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double pel2 = HG.Pel(pel_std, HG.Fp(cparams.Frequency2, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            // Currents come from pel_std, the motor's current data, each frequency and the motor
            // voltage, not from the frequency-scaled pel1 and pel2.
            double current1 = Standard.I(pel_std, vapMotor.Currents, cparams.Frequency1, cparams.VoltageMotor);
            double current2 = Standard.I(pel_std, vapMotor.Currents, cparams.Frequency2, cparams.VoltageMotor);
            double cop = HG.COP(qo_Verdichter1 + qo_Verdichter2, pel1 + pel2);
            double mRTotal = mR1 + mR;
            // The discharge enthalpy uses the point with the higher power together with that
            // point's mass flow. With equal powers the comparison is false, so pel2 and mR, the
            // Frequency2 values, are used.
            double pelHigher = pel1 > pel2 ? pel1 : pel2;
            double hV2 = HG.hV2(pelHigher, pel1 > pel2 ? mR1 : mR, hV1);
            double tv2 = HG.tv2(cparams.RefrigerantAshrae, pHd, hV2);
            // pel50 is the power evaluated at frequency 50.0. MaxEfcFq combines it with PmaxEfc,
            // the motor frequency and the Fp coefficient to give the highest usable frequency.
            double pel50 = HG.Pel(pel_std, HG.Fp(50.0, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double maxEfcFq = Standard.MaxEfcFq(cparams.Compressor.PmaxEfc, pel50, cparams.FrequencyMotor, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger));
            // For the three descriptions listed here, compared after ToUpper, the frequency is
            // lowered by 5.0 before capping. A null Description1 makes ToUpper throw
            // NullReferenceException.
            if (cparams.Compressor.Description1.ToUpper().Equals("DHG12P/110-4 S") || cparams.Compressor.Description1.ToUpper().Equals("DHG22P/190-4 S") || cparams.Compressor.Description1.ToUpper().Equals("DHG34E/380-4 S")) {
                maxEfcFq -= 5.0;
            }
            // The cap is applied after the reduction: a computed 72 for a listed compressor
            // becomes 67, then 60 if Limits.GetMaxFq returns 60. The final value is returned as
            // FEFC and drives mRMax and pelMax.
            if (maxEfcFq > Limits.GetMaxFq(cparams.Compressor)) {
                maxEfcFq = Limits.GetMaxFq(cparams.Compressor);
            }
            // Minimum capacity is evaluated at the specification's minimum frequency, and maximum
            // capacity at the capped frequency maxEfcFq.
            double mRMin = HG.mR(m_std, v1_std, v, HG.Fq(Limits.GetMinFq(cparams.Compressor), cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
            double mRMax = HG.mR(m_std, v1_std, v, HG.Fq(maxEfcFq, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
            double mR2 = HG.mR(m_std, v1_std, v, HG.Fq(cparams.Frequency2, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
            double qo_VerdichterMin = HG.Qo_Verdichter(mRMin, hV1, hc2u);
            double qo_VerdichterMax = HG.Qo_Verdichter(mRMax, hV1, hc2u);
            double qo_VerdichterMax2 = HG.Qo_Verdichter(mR2, hV1, hc2u);
            double pelMin = HG.Pel(pel_std, HG.Fp(Limits.GetMinFq(cparams.Compressor), cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double pelMax = HG.Pel(pel_std, HG.Fp(maxEfcFq, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double pelMax2 = HG.Pel(pel_std, HG.Fp(cparams.Frequency2, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double qc1 = Standard.Qc(qo_Verdichter1, pel1, cparams.Compressor.IsDhaArticle);
            double qc2 = Standard.Qc(qo_Verdichter2, pel2, cparams.Compressor.IsDhaArticle);
            // The heating COP is taken over both points: heating capacities 14 and 18 with powers
            // 4 and 4 give 32 / 8 = 4. A zero power sum gives infinity or NaN under double
            // division, not an exception.
            double copHeiz = (qc1 + qc2) / (pel1 + pel2);
            double qcMin = Standard.Qc(qo_VerdichterMin, pelMin, cparams.Compressor.IsDhaArticle);
            double qcMax = Standard.Qc(qo_VerdichterMax, pelMax, cparams.Compressor.IsDhaArticle);
            double qcMax2 = CalculationManager.RoundUp(Standard.Qc(qo_VerdichterMax2, pelMax2, cparams.Compressor.IsDhaArticle));
            double qo_Verdichter1_rounded = CalculationManager.RoundUp(qo_Verdichter1);
            double qo_Verdichter2_rounded = CalculationManager.RoundUp(qo_Verdichter2);
            double qo_Verdampfer1_rounded = CalculationManager.RoundUp(qo_Verdampfer1);
            double qo_Verdampfer2_rounded = CalculationManager.RoundUp(qo_Verdampfer2);
            double qo_VerdichterMin_rounded = CalculationManager.RoundUp(qo_VerdichterMin);
            double qo_VerdichterMax_rounded = CalculationManager.RoundUp(qo_VerdichterMax);
            double qo_VerdichterMax2_rounded = CalculationManager.RoundUp(qo_VerdichterMax2);
            double current1_rounded = CalculationManager.RoundUp(current1);
            double current2_rounded = CalculationManager.RoundUp(current2);
            double cop_rounded = CalculationManager.RoundUp(cop);
            // Powers are rounded with RoundDown, while capacities, currents and COPs use RoundUp.
            double pel1_rounded = CalculationManager.RoundDown(pel1);
            double pel2_rounded = CalculationManager.RoundDown(pel2);
            // The reported Qc comes from the summed 0K capacities and the summed power, not from
            // qc1 and qc2.
            double qc0K_rounded = CalculationManager.RoundUp(Standard.Qc(qo_Verdichter_0K + qo_Verdichter_0K2, pel1 + pel2, cparams.Compressor.IsDhaArticle));
            double qc1_rounded = CalculationManager.RoundUp(qc1);
            double qc2_rounded = CalculationManager.RoundUp(qc2);
            double copHeiz_rounded = CalculationManager.RoundUp(copHeiz);
            double qcMin_rounded = CalculationManager.RoundUp(qcMin);
            double qcMax_rounded = CalculationManager.RoundUp(qcMax);
            // qcMax2 is already rounded, so this rounds it a second time.
            double qcMax2_rounded = CalculationManager.RoundUp(qcMax2);
            // RawResults keeps the unrounded standard values, with m_comp as the total mass flow
            // of both points. Qo_Min2 and QheizMin2 are fixed at 0.0. A Tv2 of 140.0 or more is
            // reported as double.MinValue, the same value Validate treats as an unset To.
            return new CalculationResults {
                UnderlyingParameters = cparams,
                RawResults = {Qo_std = qo_std, m_std = m_std, m_comp = mRTotal, V1_std = v1_std, V1 = v},
                COP = cop_rounded,
                Pel1 = pel1_rounded,
                Pel2 = pel2_rounded,
                Qo_Verdampfer1 = qo_Verdampfer1_rounded,
                Qo_Verdampfer2 = qo_Verdampfer2_rounded,
                Qo_Verdichter1 = qo_Verdichter1_rounded,
                Qo_Verdichter2 = qo_Verdichter2_rounded,
                Qo_Min1 = qo_VerdichterMin_rounded,
                Qo_Min2 = 0.0,
                Qo_Max1 = qo_VerdichterMax_rounded,
                Qo_Max2 = qo_VerdichterMax2_rounded,
                Qc = qc0K_rounded,
                I1 = current1_rounded,
                I2 = current2_rounded,
                PHD = pHd,
                Tc = ts,
                To = toAshrae,
                Po = po,
                Tv2 = tv2 >= 140.0 ? double.MinValue : tv2,
                FEFC = maxEfcFq,
                OperatingLimitCurrentXAxisPosition = toAshrae,
                OperatingLimitCurrentYAxisPosition = ts,
                Qheiz1 = qc1_rounded,
                Qheiz2 = qc2_rounded,
                COPheiz = copHeiz_rounded,
                QheizMin1 = qcMin_rounded,
                QheizMin2 = 0.0,
                QheizMax1 = qcMax_rounded,
                QheizMax2 = qcMax2_rounded
            };
        }
    }
}
