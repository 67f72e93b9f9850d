/*
 * Computes one compressor operating point from tabulated capacity and drive-power data for a
 * refrigerant, an evaporating and a condensing temperature, and a rotation speed. Calculate hands
 * off to DoCalculate, which validates and then derives pressures, enthalpies and specific volumes.
 * It scales the standard mass flow to the actual suction state and speed, then gets capacities,
 * power, COP, M and discharge temperature. The figures are rounded before they go into
 * CalculationResults, next to the unrounded raw values.
 */
using Caldedex.Vap.Calculation.Formula;
using Caldedex.Vap.Calculation.Specifications;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Enums;
using Caldedex.Vap.Runtime.BLL.Exceptions;

namespace Caldedex.Vap.Calculation.Provider
{
	public class CalculationProviderFK : CalculationProviderBase
	{
		public CalculationProviderFK(IVapHost appHost) : base(appHost)
		{
		}

		public override CalculationResults Calculate(CalculationParameters parameter)
		{
			return this.DoCalculate(parameter);
		}

		/// <summary>
		/// Base checks run first; a To equal to double.MinValue or double.MaxValue counts as unset
		/// and raises ValidationException.
		/// </summary>
		public override void Validate(CalculationParameters parameter)
		{
			base.Validate(parameter);
			bool missingTo = parameter.To == -1.7976931348623157E+308 || parameter.To == 1.7976931348623157E+308;
			if (missingTo)
			{
				throw new ValidationException("CalculationProviderFK: Missing parameter To");
			}
		}

		public override void Dispose()
		{
		}

		private CalculationResults DoCalculate(CalculationParameters cparams)
		{
			// Validation repeats here, so Calculate never works on an unchecked To even when the
			// caller skipped Validate.
			this.Validate(cparams);
			Caldedex.Vap.Runtime.DAL.Objects.Vap.VapCapacityData capacityData = cparams.CapacityData;
			// A DewPoint reference uses Tc as given; any other reference is turned into a
			// dew-point value by tcD before the pressure is derived.
			double tc = (cparams.ReferenceTemperature == ReferenceTemperature.DewPoint) ? cparams.Tc : Standard.tcD(cparams.RefrigerantAshrae, cparams.Tc);
			double pHD = Standard.pHD(cparams.RefrigerantAshrae, tc);
			double tc2 = Standard.tc2_std(cparams.RefrigerantAshrae, pHD);
			double hc2u = Caldedex.Vap.Calculation.Formula.F.hc2u(cparams.RefrigerantAshrae, tc2, cparams.Dtc2u);
			// To follows the same rule, but toD also needs hc2u (times 1000) and a fixed 20.0,
			// which is why the condensing chain tc, pHD, tc2, hc2u has to be built first.
			double to = cparams.ReferenceTemperature == ReferenceTemperature.DewPoint ? cparams.To : Caldedex.Vap.Calculation.Formula.Standard.toD(cparams.RefrigerantAshrae, cparams.To, hc2u * 1000.0, 20.0);
			double po = Caldedex.Vap.Calculation.Formula.F.po(cparams.RefrigerantAshrae, to);
			double tv1 = cparams.IsSuctionGasTemp ? cparams.Tv1 : Caldedex.Vap.Calculation.Formula.F.tv1(to, cparams.Tv1);
			double dto2h = cparams.IsDto2h100P ? Caldedex.Vap.Calculation.Formula.F.dto2h100P(to, tv1) : cparams.Dto2h;
			double to2 = Caldedex.Vap.Calculation.Formula.F.to2(to, dto2h);
			double ho2 = Caldedex.Vap.Calculation.Formula.F.ho2(cparams.RefrigerantAshrae, to2, po);
			// With SuctionGasFlag set, SuctionGasValue is used directly as the standard suction
			// temperature; otherwise it is added to to, so a to of -10 and a value of 20 give 10.
			double hV1Std = Caldedex.Vap.Calculation.Formula.Standard.hV1_std(cparams.RefrigerantAshrae, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : (to + cparams.CapacityData.SuctionGasValue), po);
			double hV1 = Caldedex.Vap.Calculation.Formula.F.hV1(cparams.RefrigerantAshrae, po, tv1);
			double hc2Std = Caldedex.Vap.Calculation.Formula.F.hc2_std(cparams.RefrigerantAshrae, tc2);
			double qoStd = Caldedex.Vap.Calculation.Formula.Standard.Qo_std(to, tc, capacityData.RefrigeratingSubcriticalCapacities);
			double pelStd = Caldedex.Vap.Calculation.Formula.Standard.Pel_std(to, tc, capacityData.DrivePowers);
			double mStd = Caldedex.Vap.Calculation.Formula.Standard.mR_std(qoStd, hV1Std, hc2Std);
			double vV1Std = Caldedex.Vap.Calculation.Formula.Standard.vV1_std(cparams.RefrigerantAshrae, po, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : (to + cparams.CapacityData.SuctionGasValue));
			double vV1 = Caldedex.Vap.Calculation.Formula.F.vV1(cparams.RefrigerantAshrae, po, tv1);
			// The standard mass flow is scaled by the standard and actual suction specific volumes
			// and by Fq, built from RotationSpeed and the compressor's coefficient for the chosen
			// frequency changer.
			double mComp = Caldedex.Vap.Calculation.Formula.F.mR(mStd, vV1Std, vV1, HG.Fq(cparams.RotationSpeed, cparams.Compressor.GetFqCoefficient(cparams.FrequencyChanger)));
			double qoCompressor = Caldedex.Vap.Calculation.Formula.F.Qo_Verdichter(mComp, hV1, hc2u);
			Caldedex.Vap.Calculation.Formula.F.Qo_Verdichter_0K(qoCompressor, hV1, hc2Std, hc2u);
			double qoEvaporator = Caldedex.Vap.Calculation.Formula.F.Qo_Verdampfer(mComp, ho2, hc2u);
			double pa = Caldedex.Vap.Calculation.Formula.F.Pa(pelStd, HG.Fp(cparams.RotationSpeed, cparams.Compressor.GetFpCoefficient(cparams.FrequencyChanger)));
			double cop = Caldedex.Vap.Calculation.Formula.F.COP(qoCompressor, pa);
			double torque = Caldedex.Vap.Calculation.Formula.F.M(pa, cparams.RotationSpeed);
			double hV2 = HG.hV2(pa, mComp, hV1);
			double tv2 = HG.tv2(cparams.RefrigerantAshrae, pHD, hV2);
			// Capacities, COP and M round up while Pa rounds down; the heating COP divides the
			// already rounded Qc by the rounded Pa, so it agrees with the shown figures rather
			// than the raw ones.
			double roundedQoCompressor = CalculationManager.RoundUp(qoCompressor);
			double roundedQoEvaporator = CalculationManager.RoundUp(qoEvaporator);
			double roundedTorque = CalculationManager.RoundUp(torque);
			double roundedCop = CalculationManager.RoundUp(cop);
			double roundedPa = CalculationManager.RoundDown(pa);
			double roundedQc = CalculationManager.RoundUp(Standard.Qc(qoCompressor, pa, cparams.Compressor.IsHAArticle));
			double roundedCopHeating = CalculationManager.RoundUp(roundedQc / roundedPa);
			// Qc and Qheiz1 hold the same rounded value; the chart position is (to, tc), both
			// dew-point values.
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
				Pel1 = roundedPa,
				Qo_Verdampfer1 = roundedQoEvaporator,
				Qo_Verdichter1 = roundedQoCompressor,
				Qc = roundedQc,
				Qheiz1 = roundedQc,
				M = roundedTorque,
				PHD = pHD,
				Tv2 = tv2,
				Tc = tc,
				To = to,
				Po = po,
				OperatingLimitCurrentXAxisPosition = to,
				OperatingLimitCurrentYAxisPosition = tc,
				COPheiz = roundedCopHeating
			};
		}
	}
}
