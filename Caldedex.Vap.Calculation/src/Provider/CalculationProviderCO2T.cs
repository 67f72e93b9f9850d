/*
 * Computes compressor performance for a CO2 refrigerant, choosing between a subcritical and a
 * transcritical path. Calculate runs Validate and then PreCalculate, which fills in whichever of
 * Tc or Phd is unset. It returns the base result when DoCalc is false, and otherwise compares Phd
 * with the critical pressure to pick the path. Both paths look up catalogue capacity and power at
 * the operating point and correct mass flow and power for the actual suction state and frequency.
 * From these they derive capacity, power, current, COP, heat output and a frequency range bounded
 * by FEFC, returned as raw and rounded figures. PreCalculate changes the parameters object in
 * place, and that object travels into the result as UnderlyingParameters.
 */
using System;
using Caldedex.Vap.Calculation.Extensions;
using Caldedex.Vap.Calculation.Formula;
using Caldedex.Vap.Calculation.Exceptions;
using Caldedex.Vap.Calculation.Specifications;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Enums;
using Caldedex.Vap.Runtime.BLL.Exceptions;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;

namespace Caldedex.Vap.Calculation.Provider
{
    /// <summary>
    /// Provider class for CO2 (CO_2) refrigerant calculations
    /// </summary>
    public class CalculationProviderCO2T : CalculationProviderBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="appHost"></param>
        public CalculationProviderCO2T(IVapHost appHost) : base(appHost) { }

        /// <summary>
        /// Specialized charge Calculate method
        /// </summary>
        /// <param name="parameter">Calculation running parameters</param>
        /// <returns></returns>
        public override CalculationResults Calculate(CalculationParameters parameter)
        {
            // Validation runs before PreCalculate and before the DoCalc check, so To and the
            // reference temperature are checked even when no calculation follows.
            this.Validate(parameter);

            this.PreCalculate(parameter);

            // When DoCalc is false the base class result is returned, but the values PreCalculate
            // filled into the parameters stay in place.
            if (!parameter.DoCalc)
            {
                return base.Calculate(parameter);
            }

            // A Phd equal to the critical pressure counts as subcritical, and because the
            // comparison is negated, a NaN Phd also lands on the subcritical path. Only a Phd
            // strictly above pKrit takes the transcritical path.
            return !(parameter.Phd > CO2.pKrit(parameter.RefrigerantAshrae)) ? this.calculateSubcritical(parameter) : this.calculateTranscritical(parameter);
        }

        /// <inheritdoc />
        /// <summary>
        /// Calculates the values that are needed before the main calculation can start.
        /// </summary>
        /// <param name="p"></param>
        public override void PreCalculate(CalculationParameters p)
        {
            // double.MinValue marks an unset value. With Tc unset and Phd set, Tc is derived from
            // Phd.
            if (Math.Abs(p.Tc - double.MinValue) < double.Epsilon && p.Phd > double.MinValue)
            {
                p.Tc = CO2.t(p.RefrigerantAshrae, p.Phd);
            }

            // With Phd unset and Tc known, Phd comes from Tc. This step runs before the Tg2 step,
            // so a known Tc takes precedence over Tg2.
            if (Math.Abs(p.Phd - double.MinValue) < double.Epsilon && p.Tc > double.MinValue)
            {
                p.Phd = Standard.pHD(p.RefrigerantAshrae, p.Tc);
            }

            // Phd can still be unset here only if Tc was unset too; Phd is then derived from Tg2
            // and To. If Tg2 is also unset, Phd stays at double.MinValue and Tc is not filled in.
            if (Math.Abs(p.Phd - double.MinValue) < double.Epsilon && p.Tg2 > double.MinValue)
            {
                p.Phd = CO2.pHD_opt(p.Tg2, p.To);
            }
        }

        /// <summary>
        /// check missing parameters
        /// </summary>
        public override void Validate(CalculationParameters parameter)
        {
            base.Validate(parameter);

            // Both double.MinValue and double.MaxValue count as a missing To.
            if (Math.Abs(parameter.To - double.MinValue) < double.Epsilon || Math.Abs(parameter.To - double.MaxValue) < double.Epsilon)
            {
                throw new ValidationException("CalculationProviderCO2T: Missing parameter To");
            }

            // The MediumTemperature reference temperature is rejected here, so neither calculation
            // path has to handle it.
            if (parameter.ReferenceTemperature == ReferenceTemperature.MediumTemperature)
            {
                throw new ValidationException(string.Format("{0}: Calculation of {1}.{2} is not implemented", nameof(CalculationProviderCO2T), nameof(ReferenceTemperature), parameter.ReferenceTemperature));
            }
        }

        /// <inheritdoc />
        public override void Dispose() { }

        /// <summary>
        /// Subcritical path: catalogue values at the standard state (the Std and clc names) and
        /// values at the actual input state are built in sequence and then combined into capacities
        /// and powers.
        /// </summary>
        private CalculationResults calculateSubcritical(CalculationParameters cparams)
        {
            VapCapacityData cdata     = cparams.CapacityData;
            VapMotor        motor     = cparams.Motor;
            double          phd       = cparams.Phd;
            // tc is derived from phd rather than taken from the input Tc, yet the result still
            // reports the input Tc.
            double          tc        = Standard.tc2_std(cparams.RefrigerantAshrae, phd);
            // With IsSuctionGasTemp, Tv1 is used directly as the suction temperature; otherwise
            // CO2.tv1 derives it from To and Tv1. This line and to2 use the raw input To, not
            // toAshrae.
            double          tv1       = cparams.IsSuctionGasTemp ? cparams.Tv1 : CO2.tv1(cparams.To, cparams.Tv1);
            // With IsDto2h100P the value is derived from To and tv1; otherwise the input Dto2h is
            // used unchanged.
            double          dto2h     = cparams.IsDto2h100P ? CO2.dto2h100P(cparams.To, tv1) : cparams.Dto2h;
            double          to2       = CO2.to2(cparams.To, dto2h);
            double          vc2u      = CO2.vc2u(cparams.RefrigerantAshrae, phd, tc, cparams.Dtc2u);
            double          hc2u      = CO2.hc2u(cparams.RefrigerantAshrae, tc, cparams.Dtc2u, vc2u);
            // With DewPoint the input To is used as it is. Otherwise To is converted from the
            // liquid enthalpy, which is scaled by 1000 first.
            double          toAshrae  = cparams.ReferenceTemperature == ReferenceTemperature.DewPoint ? cparams.To : Standard.toD(cparams.RefrigerantAshrae, cparams.To, hc2u * 1000 , 20);
            // po, and every suction property that depends on it, builds on toAshrae.
            double          po        = CO2.po(cparams.RefrigerantAshrae, toAshrae);
            double          ho2       = CO2.ho2(cparams.RefrigerantAshrae, to2, po);
            // The standard suction temperature is SuctionGasValue itself when SuctionGasFlag is
            // set, otherwise an offset added to toAshrae: a toAshrae of -10 with a value of 10
            // gives 0. vV1std below follows the same rule.
            double          hV1std    = Standard.hV1_std(cparams.RefrigerantAshrae, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : toAshrae + cparams.CapacityData.SuctionGasValue, po);
            double          hV1       = CO2.hV1(cparams.RefrigerantAshrae, po, tv1);
            // These standard-state values depend only on phd and tc, not on the suction
            // conditions.
            double          vc2uStd   = CO2T.vc2_std(cparams.RefrigerantAshrae, phd);
            double          hc2uStd   = CO2T.hc2_std(cparams.RefrigerantAshrae, vc2uStd);
            double          hc2ubclc  = CO2T.hc2_bub(cparams.RefrigerantAshrae, tc);
            // Catalogue capacity and power are looked up at toAshrae and the pressure phd, from
            // the subcritical capacity table and the drive power table.
            double          Qoclc     = Standard.Qo_std(toAshrae, phd, cdata.RefrigeratingSubcriticalCapacities);
            double          Pclc      = Standard.Pel_std(toAshrae, phd, cdata.DrivePowers);
            // The catalogue mass flow is derived from the catalogue capacity and the standard
            // suction and high-side enthalpies.
            double          mRclc     = Standard.mR_std(Qoclc, hV1std, hc2uStd);
            double          vV1std    = Standard.vV1_std(cparams.RefrigerantAshrae, po, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : toAshrae + cparams.CapacityData.SuctionGasValue);
            double          vV1       = CO2.vV1(cparams.RefrigerantAshrae, po, tv1);
            // The actual mass flow scales the catalogue mass flow by the standard and actual
            // suction volumes and by the frequency factor for Frequency1. That factor's
            // coefficient depends on the selected frequency changer.
            double          mR        = HG.mR(mRclc, vV1std, vV1, HG.Fq(cparams.Frequency1, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
            double          Qo_Verdi  = CO2.Qo_Verdichter(mR, hV1, hc2u);
            // Capacity referred to the bubble enthalpy hc2ubclc. It feeds only the rated heat
            // output Qc1_Soll.
            double          Qo_clc_0K = CO2.Qo_Verdichter_0K(Qo_Verdi, hV1, hc2ubclc, hc2u);
            double          Qo_Verdampfer1 = CO2.Qo_Verdampfer(mR, ho2, hc2u);
            double          P         = HG.Pel(Pclc, HG.Fp(cparams.Frequency1, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double          COP       = CO2.COP(Qo_Verdi, P);
            // The current is based on the catalogue power Pclc, not on the frequency-corrected P.
            double          I         = Standard.I(Pclc, motor.Currents, cparams.Frequency1, cparams.VoltageMotor);
            // Stays at double.MinValue, the unset marker, unless DoCalcTv2 is set.
            double          tV2       = double.MinValue;

            if (cparams.DoCalcTv2)
            {
                // HA CO2 articles use their own discharge-enthalpy formula; all other compressors
                // use the HG formula.
                double hV2 = cparams.Compressor.IsHaCo2Article ? HACO2T.hV2(P, mR, hV1) : HG.hV2(P, mR, hV1);
                tV2 = HG.tv2(cparams.RefrigerantAshrae, phd, hV2);
            }

            // The power at 50 Hz is the basis from which MaxEfcFq derives the highest frequency
            // FEFC that the EFC power limit allows.
            double PmaxHz = HG.Pel(Pclc, HG.Fp(50, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double FEFC   = Standard.MaxEfcFq(cparams.Compressor.PmaxEfc, PmaxHz, cparams.FrequencyMotor, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger));

            // Only an upper cap is applied; an FEFC below the minimum frequency is not raised.
            if (FEFC > Limits.GetMaxFq(cparams.Compressor))
            {
                FEFC = Limits.GetMaxFq(cparams.Compressor);
            }

            // The corrections used for mR and P are repeated at the minimum frequency and at FEFC
            // to give the capacity and heating range.
            double mRMinFeFc    = HG.mR(mRclc, vV1std, vV1, HG.Fq(Limits.GetMinFq(cparams.Compressor), cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
            double mR_FeFc      = HG.mR(mRclc, vV1std, vV1, HG.Fq(FEFC, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
            double Qo_VerdiMin  = HG.Qo_Verdichter(mRMinFeFc, hV1, hc2u);
            double Qo_VerdiMax  = HG.Qo_Verdichter(mR_FeFc, hV1, hc2u);
            double PmaxCLC      = HG.Pel(Pclc, HG.Fp(Limits.GetMinFq(cparams.Compressor), cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double PmaxCLCMax   = HG.Pel(Pclc, HG.Fp(FEFC, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double Qc           = Standard.Qc(Qo_Verdi, P, cparams.Compressor.IsHaCo2Article);
            // Heating COP. A P of zero gives infinity or NaN rather than an exception.
            double P1           = Qc / P;
            double QcMin        = Standard.Qc(Qo_VerdiMin, PmaxCLC, cparams.Compressor.IsHaCo2Article);
            double QcMax        = CalculationManager.RoundUp(Standard.Qc(Qo_VerdiMax, PmaxCLCMax, cparams.Compressor.IsHaCo2Article));
            // Despite its name, Pel1 holds the rounded compressor capacity and is assigned to
            // Qo_Verdichter1.
            double Pel1         = CalculationManager.RoundUp(Qo_Verdi);            // der runde Weg
            double Qo_Verdampfer= CalculationManager.RoundUp(Qo_Verdampfer1);      // der runde Weg
            double QoMin1       = CalculationManager.RoundUp(Qo_VerdiMin);         // der runde Weg
            double QoMax1       = CalculationManager.RoundUp(Qo_VerdiMax);         // der runde Weg
            double I1           = CalculationManager.RoundUp(I);                   // der runde Weg
            double COP1         = CalculationManager.RoundUp(COP);                 // der runde Weg
            // Electrical power is the only figure in this block that is rounded down; all the
            // others are rounded up.
            double Pel_Soll1    = CalculationManager.RoundDown(P);                   // der flache Weg
            double Qc1_Soll     = CalculationManager.RoundUp(Standard.Qc(Qo_clc_0K, P, cparams.Compressor.IsHaCo2Article));
            double Qheiz        = CalculationManager.RoundUp(Qc);
            double P1heiz       = CalculationManager.RoundUp(P1);
            double QcMinRound   = CalculationManager.RoundUp(QcMin);
            double QcMaxRound   = CalculationManager.RoundUp(QcMax);

            // RawResults carries the unrounded intermediate values, while COP, power, capacities,
            // current and heat outputs at top level are the rounded ones. Tv2 at or above 170 is
            // reported as the unset marker.
            return new CalculationResults
                   {
                       UnderlyingParameters = cparams,
                       RawResults =
                       {
                           Qo_std = Qoclc,
                           Qo_comp = Qo_Verdi,
                           Qo_evap = Qo_Verdampfer1,
                           P = P,
                           P_std = Pclc,
                           m_std = mRclc,
                           m_comp = mR,
                           V1_std = vV1std,
                           V1 = vV1
                       },
                       COP = COP1,                        // der runde Weg
                       Pel1 = Pel_Soll1,                  // der flache Web
                       Qo_Verdampfer1 = Qo_Verdampfer,            // der runde Weg
                       Qo_Verdichter1 = Pel1,            // der runde Weg
                       Qo_Min1 = QoMin1,
                       Qo_Max1 = QoMax1,
                       Qc = Qc1_Soll,
                       I1 = I1,                           // der runde Weg
                       PHD = phd,                         // Roh-Wert
                       Tc = cparams.Tc,
                       To = cparams.To,
                       Po = po,
                       Tv2 = tV2 >= 170 ? double.MinValue : tV2,
                       FEFC = FEFC,
                       OperatingLimitCurrentXAxisPosition = po,
                       OperatingLimitCurrentYAxisPosition = phd,
                       Qheiz1 = Qheiz,
                       COPheiz = P1heiz,
                       QheizMin1 = QcMinRound,
                       QheizMax1 = QcMaxRound,
                       IMax = cparams.GetMaxI()
                   };
        }

        /// <summary>
        /// Transcritical path: the same sequence as the subcritical one, but the catalogue point is
        /// (To, Phd) from the transcritical table with no reference-temperature conversion. The
        /// high-side enthalpies come from a temperature and Phd instead of a condensing
        /// temperature.
        /// </summary>
        private CalculationResults calculateTranscritical(CalculationParameters cparams)
        {
            VapCapacityData cdata                   = cparams.CapacityData;
            VapMotor        motor                   = cparams.Motor;
            double          tv1                     = cparams.Tv1;

            // A missing capacity record stops the calculation here with a CalculationException,
            // before any table lookup dereferences cdata.
            if (cdata == null)
            {
                throw new CalculationException($"No capacity data present for product '{cparams.Compressor}'");
            }

            // Same rule as the subcritical path: Tv1 is used directly with IsSuctionGasTemp and is
            // otherwise derived from To.
            if (!cparams.IsSuctionGasTemp)
            {
                tv1 = CO2.tv1(cparams.To, cparams.Tv1);
            }

            double dto2h     = cparams.Dto2h;

            if (cparams.IsDto2h100P)
            {
                dto2h = CO2.dto2h100P(cparams.To, tv1);
            }

            // po comes straight from the input To.
            double po        = CO2.po(cparams.RefrigerantAshrae, cparams.To);
            // The standard temperature for the catalogue state is derived from Phd alone.
            double tgc_clc   = CO2T.tg2_std(cparams.Phd);
            double to2       = CO2.to2(cparams.To, dto2h);
            double ho2       = CO2.ho2(cparams.RefrigerantAshrae, to2, po);
            double hV1stdClc = Standard.hV1_std(cparams.RefrigerantAshrae, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : cparams.To + cparams.CapacityData.SuctionGasValue, po);
            double hV1       = CO2.hV1(cparams.RefrigerantAshrae, po, tv1);
            double hc2uStdClc= CO2T.hg2_std(cparams.RefrigerantAshrae, tgc_clc, cparams.Phd);
            // Despite its name, hc2uStd uses the input Tg2 and so describes the actual state.
            // hc2uStdClc is the standard value and feeds only mRclc.
            double hc2uStd   = CO2T.hg2(cparams.RefrigerantAshrae, cparams.Tg2, cparams.Phd);
            // The catalogue lookup uses the transcritical capacity table at To and Phd.
            double Qoclc     = Standard.Qo_std(cparams.To, cparams.Phd, cdata.RefrigeratingTranscriticalCapacities);
            double Pclc      = Standard.Pel_std(cparams.To, cparams.Phd, cdata.DrivePowers);
            double mRclc     = Standard.mR_std(Qoclc, hV1stdClc, hc2uStdClc);
            double vV1stdClc = Standard.vV1_std(cparams.RefrigerantAshrae, po, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : cparams.To + cparams.CapacityData.SuctionGasValue);
            double vV1       = CO2.vV1(cparams.RefrigerantAshrae, po, tv1);
            double mR        = HG.mR(mRclc, vV1stdClc, vV1, HG.Fq(cparams.Frequency1, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
            double Qo_Verdi  = CO2.Qo_Verdichter(mR, hV1, hc2uStd);
            double Qo_Verdampfer1 = CO2.Qo_Verdampfer(mR, ho2, hc2uStd);
            double P         = HG.Pel(Pclc, HG.Fp(cparams.Frequency1, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double COP       = CO2.COP(Qo_Verdi, P);
            double I         = Standard.I(Pclc, motor.Currents, cparams.Frequency1, cparams.VoltageMotor);
            double tV2       = double.MinValue;

            // As on the subcritical path, tV2 keeps the unset marker unless DoCalcTv2 is set.
            if (cparams.DoCalcTv2)
            {
                double hV2      = cparams.Compressor.IsHaCo2Article ? HACO2T.hV2(P, mR, hV1) : HG.hV2(P, mR, hV1);
                tV2             = HG.tv2(cparams.RefrigerantAshrae, cparams.Phd, hV2);
            }

            double PmaxHz       = HG.Pel(Pclc, HG.Fp(50, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double FEFC         = Standard.MaxEfcFq(cparams.Compressor.PmaxEfc, PmaxHz, cparams.FrequencyMotor, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger));

            if (FEFC > Limits.GetMaxFq(cparams.Compressor))
            {
                FEFC = Limits.GetMaxFq(cparams.Compressor);
            }

            double mRMinFeFc    = HG.mR(mRclc, vV1stdClc, vV1, HG.Fq(Limits.GetMinFq(cparams.Compressor), cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
            double mR_FeFc      = HG.mR(mRclc, vV1stdClc, vV1, HG.Fq(FEFC, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
            // This range uses CO2.Qo_Verdichter with the actual-state hc2uStd, whereas the
            // subcritical path uses HG.Qo_Verdichter here.
            double Qo_VerdiMin  = CO2.Qo_Verdichter(mRMinFeFc, hV1, hc2uStd);
            double Qo_VerdiMax  = CO2.Qo_Verdichter(mR_FeFc, hV1, hc2uStd);
            double PmaxCLC      = HG.Pel(Pclc, HG.Fp(Limits.GetMinFq(cparams.Compressor), cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double PmaxCLCMax   = HG.Pel(Pclc, HG.Fp(FEFC, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
            double Qc           = Standard.Qc(Qo_Verdi, P, cparams.Compressor.IsHaCo2Article);
            double P1           = Qc / P;
            double QcMin        = Standard.Qc(Qo_VerdiMin, PmaxCLC, cparams.Compressor.IsHaCo2Article);
            double QcMax        = CalculationManager.RoundUp(Standard.Qc(Qo_VerdiMax, PmaxCLCMax, cparams.Compressor.IsHaCo2Article));
            double Pel1         = CalculationManager.RoundUp(Qo_Verdi);            // der runde Weg
            double QoVerdampfer = CalculationManager.RoundUp(Qo_Verdampfer1);      // der runde Weg
            double Qo_Vergi1    = CalculationManager.RoundUp(Qo_VerdiMin);
            double Qo_Vergi2    = CalculationManager.RoundUp(Qo_VerdiMax);
            double I1           = CalculationManager.RoundUp(I);                   // der runde Weg
            double COP1         = CalculationManager.RoundUp(COP);                 // der runde Weg
            double Pel_Soll1    = CalculationManager.RoundDown(P);                   // der flache Weg
            // There is no 0 K capacity on this path, so the rated heat output is built from
            // Qo_Verdi and comes out equal to Qheiz.
            double Qc1_Soll     = CalculationManager.RoundUp(Standard.Qc(Qo_Verdi, P, cparams.Compressor.IsHaCo2Article));
            double Qheiz        = CalculationManager.RoundUp(Qc);
            double P1heiz       = CalculationManager.RoundUp(P1);
            double QcMinRound   = CalculationManager.RoundUp(QcMin);
            double QcMaxRound   = CalculationManager.RoundUp(QcMax);

            // Tv2 at or above 170 is replaced by the unset marker, and the operating-limit
            // position is given in pressures, po and Phd.
            return new CalculationResults
                   {
                       UnderlyingParameters = cparams,
                       RawResults =
                       {
                           Qo_std = Qoclc,
                           Qo_comp = Qo_Verdi,
                           Qo_evap = Qo_Verdampfer1,
                           P = P,
                           P_std = Pclc,
                           m_std = mRclc,
                           m_comp = mR,
                           V1_std = vV1stdClc,
                           V1 = vV1
                       },
                       PHD = cparams.Phd,
                       Tc = cparams.Tc,
                       To = cparams.To,
                       Po = po,
                       COP = COP1,                        // der runde Weg
                       Pel1 = Pel_Soll1,                  // der flache Web
                       Qo_Verdampfer1 = QoVerdampfer,            // der runde Weg
                       Qo_Verdichter1 = Pel1,            // der runde Weg
                       Qo_Min1 = Qo_Vergi1,
                       Qo_Max1 = Qo_Vergi2,
                       Qc = Qc1_Soll,
                       I1 = I1,                           // der runde Weg
                       Tv2 = tV2 >= 170 ? double.MinValue : tV2,
                       FEFC = FEFC,
                       OperatingLimitCurrentXAxisPosition = po,
                       OperatingLimitCurrentYAxisPosition = cparams.Phd,
                       Qheiz1 = Qheiz,
                       COPheiz = P1heiz,
                       QheizMin1 = QcMinRound,
                       QheizMax1 = QcMaxRound,
                       IMax = cparams.GetMaxI()
                   };
        }
    }
}
