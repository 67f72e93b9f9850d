/*
 * Computes a compressor operating point whose condensing temperature can be found by balancing the
 * compressor's heat output against an air-cooled condenser's capacity. DoCalculate loads the
 * condenser record for the compressor article and refrigerant and builds the suction state from
 * To. It then gets tc through calculateTc, which either returns the given Tc or runs the Newton
 * search in calculateTcWithNewton. For a MediumTemperature reference the suction and condensing
 * chain repeats until the dew-point to settles. The chain is then rerun at the minimum and capped
 * maximum frequency for capacity and heating ranges, and rounded figures go into
 * CalculationResults.
 */
using System;
using Caldedex.Vap.Calculation.Exceptions;
using Caldedex.Vap.Calculation.Formula;
using Caldedex.Vap.Calculation.Specifications;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Enums;
using Caldedex.Vap.Runtime.BLL.Exceptions;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;

namespace Caldedex.Vap.Calculation.Provider
{
	public class CalculationProviderSHGL : CalculationProviderBase
	{
		public CalculationProviderSHGL(IVapHost appHost) : base(appHost)
		{
		}

		public override CalculationResults Calculate(CalculationParameters parameter)
		{
			return this.DoCalculate(parameter);
		}

		/// <summary>
		/// Base checks run first; a To at double.MinValue or double.MaxValue counts as unset and
		/// raises ValidationException.
		/// </summary>
		public override void Validate(CalculationParameters parameter)
		{
			base.Validate(parameter);
			bool missingTo = parameter.To == -1.7976931348623157E+308 || parameter.To == 1.7976931348623157E+308;
			if (missingTo)
			{
				throw new ValidationException("CalculationProviderSHGL: Missing parameter To");
			}
		}

		public override void Dispose()
		{
		}

		private CalculationResults DoCalculate(CalculationParameters cparams)
		{
			// Validation runs before the database lookup, so an unset To fails with
			// ValidationException rather than a calculation error.
			this.Validate(cparams);
			VapCapacityData capacityData = cparams.CapacityData;
			VapMotor motor = cparams.Motor;
			// Condenser data is looked up by the compressor's effective article ID and
			// refrigerant; Pva always needs it, so without a record the method stops with a
			// CalculationException.
			VapAirCooledCondensersRefrigerant vapAirCooledCondensersRefrigerant = this.AppHost.DboManager.GetVapAirCooledCondensersRefrigerantByArticleAndAshrae(cparams.Compressor.EffectiveVapArticle.ID, cparams.RefrigerantAshrae);
			bool missingCondenserData = vapAirCooledCondensersRefrigerant == null;
			if (missingCondenserData)
			{
				throw new CalculationException(string.Format("No air cooled condenser data present for product '{0}'", cparams.Compressor));
			}
			// to starts as the input To and is replaced only inside the MediumTemperature loop
			// below.
			double to = cparams.To;
			double po = HG.po(cparams.RefrigerantAshrae, to);
			double hV1Std = Standard.hV1_std(cparams.RefrigerantAshrae, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : (to + cparams.CapacityData.SuctionGasValue), po);
			double tv1 = cparams.IsSuctionGasTemp ? cparams.Tv1 : HG.tv1(to, cparams.Tv1);
			double dto2h = cparams.IsDto2h100P ? HG.dto2h100P(to, tv1) : cparams.Dto2h;
			double hV1 = HG.hV1(cparams.RefrigerantAshrae, po, tv1);
			double vV1Std = Standard.vV1_std(cparams.RefrigerantAshrae, po, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : (to + cparams.CapacityData.SuctionGasValue));
			double vV1 = HG.vV1(cparams.RefrigerantAshrae, po, tv1);
			// tc must come after the suction state, because the Newton search inside calculateTc
			// takes hV1Std, hV1, vV1Std and vV1 at the current to.
			double tc = this.calculateTc(cparams, cparams.Frequency1, cparams.FrequencyMotor, hV1Std, hV1, vV1Std, vV1, to);
			double pHD = Standard.pHD(cparams.RefrigerantAshrae, tc);
			double tc2 = Standard.tc2_std(cparams.RefrigerantAshrae, pHD);
			double hc2u = HG.hc2u(cparams.RefrigerantAshrae, tc2, cparams.Dtc2u);
			// For a MediumTemperature reference the dew-point to depends on hc2u, which depends on
			// tc, which depends on to, so this is a fixed-point iteration. Each pass rebuilds the
			// whole suction and condensing chain from the latest toDew and stops once toDew moves
			// by no more than 0.001. toD is always fed the input To, so only the condensing data
			// changes between passes. Other references skip the loop and keep To as given.
			bool isMidPoint = cparams.ReferenceTemperature == ReferenceTemperature.MediumTemperature;
			if (isMidPoint)
			{
				double toDew = Standard.toD(cparams.RefrigerantAshrae, cparams.To, hc2u * 1000.0, 20.0);
				while (Math.Abs(toDew - to) > 0.001)
				{
					to = toDew;
					po = HG.po(cparams.RefrigerantAshrae, to);
					hV1Std = Standard.hV1_std(cparams.RefrigerantAshrae, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : (to + cparams.CapacityData.SuctionGasValue), po);
					tv1 = (cparams.IsSuctionGasTemp ? cparams.Tv1 : HG.tv1(to, cparams.Tv1));
					hV1 = HG.hV1(cparams.RefrigerantAshrae, po, tv1);
					vV1Std = Standard.vV1_std(cparams.RefrigerantAshrae, po, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : (to + cparams.CapacityData.SuctionGasValue));
					vV1 = HG.vV1(cparams.RefrigerantAshrae, po, tv1);
					tc = this.calculateTc(cparams, cparams.Frequency1, cparams.FrequencyMotor, hV1Std, hV1, vV1Std, vV1, to);
					pHD = Standard.pHD(cparams.RefrigerantAshrae, tc);
					tc2 = Standard.tc2_std(cparams.RefrigerantAshrae, pHD);
					hc2u = HG.hc2u(cparams.RefrigerantAshrae, tc2, cparams.Dtc2u);
					toDew = Standard.toD(cparams.RefrigerantAshrae, cparams.To, hc2u * 1000.0, 20.0);
				}
			}
			double hc2Std = HG.hc2_std(cparams.RefrigerantAshrae, tc2);
			double to2 = HG.to2(cparams.To, dto2h);
			double ho2 = HG.ho2(cparams.RefrigerantAshrae, to2, po);
			// From here the chain uses the settled to and tc, with mass flow scaled by the Fq
			// speed factor at Frequency1.
			double qoStd = Standard.Qo_std(to, tc, capacityData.RefrigeratingSubcriticalCapacities);
			double pelStd = Standard.Pel_std(to, tc, capacityData.DrivePowers);
			double mStd = Standard.mR_std(qoStd, hV1Std, hc2Std);
			double mComp = HG.mR(mStd, vV1Std, vV1, HG.Fq(cparams.Frequency1, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
			double qoCompressor = HG.Qo_Verdichter(mComp, hV1, hc2u);
			double qoCompressor0K = HG.Qo_Verdichter_0K(qoCompressor, hV1, hc2Std, hc2u);
			double qoEvaporator = HG.Qo_Verdampfer(mComp, ho2, hc2u);
			double pel = HG.Pel(pelStd, HG.Fp(cparams.Frequency1, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
			// Pva combines compressor power with the condenser record at the motor frequency; COP
			// divides by Pva, while the heating COP below divides by pel alone.
			double pva = SHGL.Pva(vapAirCooledCondensersRefrigerant, pel, cparams.FrequencyMotor);
			double cop = HG.COP(qoCompressor, pva);
			double current = Standard.I(pelStd, motor.Currents, cparams.Frequency1, cparams.VoltageMotor);
			double hV2 = HG.hV2(pel, mComp, hV1);
			double tv2 = HG.tv2(cparams.RefrigerantAshrae, pHD, hV2);
			// The discharge temperature is replaced by the isentropic HA path only for SHA
			// articles whose capacity data has a first DeltaTv2Ha entry; missing minimum values
			// fall back to 0 through GetValueOrDefault.
			bool useShaDischargeTemperature = cparams.Compressor.IsShaArticle && cparams.CapacityData.DeltaTv2Ha[0].HasValue;
			if (useShaDischargeTemperature)
			{
				double s1 = HA.s1(cparams.RefrigerantAshrae, tv1, po);
				double tv2Isentropic = HA.tv2_isentrop(cparams.RefrigerantAshrae, pHD, s1);
				tv2 = HA.tv2(mComp, tv2Isentropic, cparams.CapacityData.DeltaTv2Ha, cparams.CapacityData.DeltaTv2HaMin.GetValueOrDefault(), cparams.CapacityData.Tv2HaMin.GetValueOrDefault());
			}
			// The frequency limit comes from PmaxEfc and the compressor power at 50, with tc
			// solved again for frequency 50 before that power is looked up.
			double pelStd50 = Standard.Pel_std(to, calculateTc(cparams, 50.0, cparams.FrequencyMotor, hV1Std, hV1, vV1Std, vV1, to), capacityData.DrivePowers);
			double pel50 = HG.Pel(pelStd50, HG.Fp(50.0, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
			double maxFrequency = Standard.MaxEfcFq(cparams.Compressor.PmaxEfc, pel50, cparams.FrequencyMotor, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger));
			// These three descriptions are matched after upper-casing and lose 5 from the computed
			// maximum, and the result is then capped at Limits.GetMaxFq. For example, 72 becomes
			// 67, and with a cap of 60 it ends at 60. No lower bound is applied to the maximum.
			bool isReducedFrequencyModel = cparams.Compressor.Description1.ToUpper().Equals("SHG12P/110-4 SL") || cparams.Compressor.Description1.ToUpper().Equals("SHG22P/190-4 SL") || cparams.Compressor.Description1.ToUpper().Equals("SHG34E/380-4 SL");
			if (isReducedFrequencyModel)
			{
				maxFrequency -= 5.0;
			}
			bool exceedsMaxFrequency = maxFrequency > Limits.GetMaxFq(cparams.Compressor);
			if (exceedsMaxFrequency)
			{
				maxFrequency = Limits.GetMaxFq(cparams.Compressor);
			}
			// The minimum and maximum points reuse the suction values and the operating point's
			// hc2Std and hc2u; only tc, the capacity and power lookups and the speed factors
			// change with frequency.
			double tcMin = this.calculateTc(cparams, Limits.GetMinFq(cparams.Compressor), cparams.FrequencyMotor, hV1Std, hV1, vV1Std, vV1, to);
			double tcMax = this.calculateTc(cparams, maxFrequency, cparams.FrequencyMotor, hV1Std, hV1, vV1Std, vV1, to);
			double qoStdMin = Standard.Qo_std(to, tcMin, capacityData.RefrigeratingSubcriticalCapacities);
			double qoStdMax = Standard.Qo_std(to, tcMax, capacityData.RefrigeratingSubcriticalCapacities);
			double mStdMin = Standard.mR_std(qoStdMin, hV1Std, hc2Std);
			double mStdMax = Standard.mR_std(qoStdMax, hV1Std, hc2Std);
			double mCompMin = HG.mR(mStdMin, vV1Std, vV1, HG.Fq(Limits.GetMinFq(cparams.Compressor), cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
			double mCompMax = HG.mR(mStdMax, vV1Std, vV1, HG.Fq(maxFrequency, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
			double qoMin = HG.Qo_Verdichter(mCompMin, hV1, hc2u);
			double qoMax = HG.Qo_Verdichter(mCompMax, hV1, hc2u);
			double pelStdMin = Standard.Pel_std(to, tcMin, capacityData.DrivePowers);
			double pelStdMax = Standard.Pel_std(to, tcMax, capacityData.DrivePowers);
			double pelMin = HG.Pel(pelStdMin, HG.Fp(Limits.GetMinFq(cparams.Compressor), cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
			double pelMax = HG.Pel(pelStdMax, HG.Fp(maxFrequency, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
			// The Qc handling flag is set for HA and for SHA articles alike, here and in every
			// other Qc call of this provider.
			double qc = Standard.Qc(qoCompressor, pel, cparams.Compressor.IsHAArticle || cparams.Compressor.IsShaArticle);
			double copHeating = qc / pel;
			double qcMin = Standard.Qc(qoMin, pelMin, cparams.Compressor.IsHAArticle || cparams.Compressor.IsShaArticle);
			double qcMax = CalculationManager.RoundUp(Standard.Qc(qoMax, pelMax, cparams.Compressor.IsHAArticle || cparams.Compressor.IsShaArticle));
			double roundedQoCompressor = CalculationManager.RoundUp(qoCompressor);
			double roundedQoEvaporator = CalculationManager.RoundUp(qoEvaporator);
			double roundedQoMin = CalculationManager.RoundUp(qoMin);
			double roundedQoMax = CalculationManager.RoundUp(qoMax);
			double roundedCurrent = CalculationManager.RoundUp(current);
			double roundedCop = CalculationManager.RoundUp(cop);
			double roundedPva = CalculationManager.RoundDown(pva);
			// The reported Qc is built from the 0K compressor capacity, while Qheiz1 uses qc,
			// which comes from the actual compressor capacity.
			double roundedQc0K = CalculationManager.RoundUp(Standard.Qc(qoCompressor0K, pel, cparams.Compressor.IsHAArticle || cparams.Compressor.IsShaArticle));
			double roundedQheating = CalculationManager.RoundUp(qc);
			double roundedCopHeating = CalculationManager.RoundUp(copHeating);
			double roundedQheatingMin = CalculationManager.RoundUp(qcMin);
			double roundedQheatingMax = CalculationManager.RoundUp(qcMax);
			// Tc is reported in the input's reference: unchanged for DewPoint, otherwise converted
			// back with tcM, and the chart position uses the same value.
			double tcResult = (cparams.ReferenceTemperature == ReferenceTemperature.DewPoint) ? tc : Standard.tcM(cparams.RefrigerantAshrae, tc);
			// A Tv2 at or above 140.0 is reported as double.MinValue instead of the computed
			// value; FEFC carries the capped maximum frequency.
			return new CalculationResults
			{
				UnderlyingParameters = cparams,
				RawResults = 
				{
					Qo_std = qoStd,
					m_std = mStd,
					m_comp = mComp,
					V1_std = vV1Std,
					V1 = vV1
				},
				COP = roundedCop,
				Pel1 = roundedPva,
				Qc = roundedQc0K,
				Qo_Verdampfer1 = roundedQoEvaporator,
				Qo_Verdichter1 = roundedQoCompressor,
				Qo_Min1 = roundedQoMin,
				Qo_Max1 = roundedQoMax,
				I1 = roundedCurrent,
				PHD = pHD,
				Po = po,
				Tc = tcResult,
				To = to,
				Tv2 = ((tv2 >= 140.0) ? double.MinValue : tv2),
				FEFC = maxFrequency,
				OperatingLimitCurrentXAxisPosition = to,
				OperatingLimitCurrentYAxisPosition = tcResult,
				Qheiz1 = roundedQheating,
				COPheiz = roundedCopHeating,
				QheizMin1 = roundedQheatingMin,
				QheizMax1 = roundedQheatingMax
			};
		}

		/// <summary>
		/// Returns the given Tc when Tle is unset, so the frequency and suction arguments then have
		/// no effect. Otherwise tc is solved so that compressor heat output matches condenser
		/// capacity at that frequency.
		/// </summary>
		private double calculateTc(CalculationParameters cparams, double frequency, double motorFrequency, double hV1_std, double hV1, double vV1_std, double vv1, double to)
		{
			return cparams.Tle.HasValue ? this.calculateTcWithNewton(cparams, frequency, motorFrequency, hV1_std, hV1, vV1_std, vv1, to) : cparams.Tc;
		}

		/// <summary>
		/// Newton iteration on tc, starting at Tle + 5. Each pass takes the deviation of compressor
		/// heat output from condenser capacity at tcCurrent and at tcCurrent + 0.001, uses the
		/// forward difference as the slope and moves tcNext by deviation over slope. For example,
		/// deviations of 2.0 and 1.9 give a slope of -100 and raise tc by 0.02. The loop stops when
		/// a step is under 0.005 and returns the point last evaluated, not the final tcNext.
		/// </summary>
		private double calculateTcWithNewton(CalculationParameters cparams, double frequency, double motorFrequency, double hV1_std, double hV1, double vV1_std, double vv1, double to)
		{
			VapCapacityData capacityData = cparams.CapacityData;
			// The record is fetched again on every call and is not checked here; DoCalculate has
			// already thrown if it is missing.
			VapAirCooledCondensersRefrigerant vapAirCooledCondensersRefrigerant = this.AppHost.DboManager.GetVapAirCooledCondensersRefrigerantByArticleAndAshrae(cparams.Compressor.EffectiveVapArticle.ID, cparams.RefrigerantAshrae);
			double tcNext = cparams.Tle.GetValueOrDefault() + 5.0;
			double tcCurrent;
			do
			{
				tcCurrent = tcNext;
				double pHD = Standard.pHD(cparams.RefrigerantAshrae, tcCurrent);
				double tc2 = Standard.tc2_std(cparams.RefrigerantAshrae, pHD);
				double hc2u = HG.hc2u(cparams.RefrigerantAshrae, tc2, cparams.Dtc2u);
				double hc2Std = HG.hc2_std(cparams.RefrigerantAshrae, tc2);
				double qoStd = Standard.Qo_std(to, tcCurrent, capacityData.RefrigeratingSubcriticalCapacities);
				double pelStd = Standard.Pel_std(to, tcCurrent, capacityData.DrivePowers);
				double mStd = Standard.mR_std(qoStd, hV1_std, hc2Std);
				double mComp = HG.mR(mStd, vV1_std, vv1, HG.Fq(frequency, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
				double qoCompressor = HG.Qo_Verdichter(mComp, hV1, hc2u);
				double qoCompressor0K = HG.Qo_Verdichter_0K(qoCompressor, hV1, hc2Std, hc2u);
				// The power factor here is built with Fp and the Fp coefficient, as
				// DoCalculate uses for pel.
				double pel = HG.Pel(pelStd, HG.Fp(frequency, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
				double qc = Standard.Qc(qoCompressor0K, pel, cparams.Compressor.IsHAArticle || cparams.Compressor.IsShaArticle);
				// Condenser capacity depends on tc, Tle and the Fc factor of the motor frequency,
				// not on the compressor frequency passed in.
				double qcCondenser = SHGL.Qc_Verfluessiger(SHGL.Fc(motorFrequency), tcCurrent, cparams.Tle.GetValueOrDefault(), vapAirCooledCondensersRefrigerant.CondenserCapacities);
				double deviation = qc - qcCondenser;
				// The same chain is recomputed at tc shifted by 0.001, and the difference in
				// deviation over that step gives the slope.
				pHD = Standard.pHD(cparams.RefrigerantAshrae, tcCurrent + 0.001);
				tc2 = Standard.tc2_std(cparams.RefrigerantAshrae, pHD);
				hc2u = HG.hc2u(cparams.RefrigerantAshrae, tc2, cparams.Dtc2u);
				hc2Std = HG.hc2_std(cparams.RefrigerantAshrae, tc2);
				qoStd = Standard.Qo_std(to, tcCurrent + 0.001, capacityData.RefrigeratingSubcriticalCapacities);
				pelStd = Standard.Pel_std(to, tcCurrent + 0.001, capacityData.DrivePowers);
				mStd = Standard.mR_std(qoStd, hV1_std, hc2Std);
				mComp = HG.mR(mStd, vV1_std, vv1, HG.Fq(frequency, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
				qoCompressor = HG.Qo_Verdichter(mComp, hV1, hc2u);
				qoCompressor0K = HG.Qo_Verdichter_0K(qoCompressor, hV1, hc2Std, hc2u);
				pel = HG.Pel(pelStd, HG.Fp(frequency, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
				qc = Standard.Qc(qoCompressor0K, pel, cparams.Compressor.IsHAArticle || cparams.Compressor.IsShaArticle);
				qcCondenser = SHGL.Qc_Verfluessiger(SHGL.Fc(motorFrequency), tcCurrent + 0.001, cparams.Tle.GetValueOrDefault(), vapAirCooledCondensersRefrigerant.CondenserCapacities);
				double shiftedDeviation = qc - qcCondenser;
				double derivative = (shiftedDeviation - deviation) / 0.001;
				tcNext -= deviation / derivative;
			}
			while (Math.Abs(tcNext - tcCurrent) >= 0.005);
			return tcCurrent;
		}
	}
}
