/*
 * Works out subcritical CO2 compressor results from one parameter set. Calculate skips the work
 * unless DoCalc is set. Otherwise CalculateSubcritical validates the parameters and derives
 * pressures, enthalpies and specific volumes. It then scales the standard mass flow and power from
 * the capacity data to the operating frequency, and repeats this at the minimum speed and at the
 * capped maximum speed FEFC. Limits supplies the speed bounds. Unrounded values go into
 * RawResults, and rounded values fill the reported fields.
 */
using System.Diagnostics.CodeAnalysis;
using Caldedex.Vap.Calculation.Exceptions;
using Caldedex.Vap.Calculation.Extensions;
using Caldedex.Vap.Calculation.Formula;
using Caldedex.Vap.Calculation.Specifications;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Enums;
using Caldedex.Vap.Runtime.BLL.Exceptions;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;

namespace Caldedex.Vap.Calculation.Provider
{
	public class CalculationProviderCO2 : CalculationProviderBase
	{
	    public CalculationProviderCO2( IVapHost appHost ) 
            : base( appHost )
		{
		}

		public override CalculationResults Calculate( CalculationParameters parameter )
		{
			// When DoCalc is false, the base class's empty results are returned and no validation
			// runs.
			if( !parameter.DoCalc )
			{
				return base.Calculate( parameter );
			}

		    return CalculateSubcritical( parameter );
		}

	    [SuppressMessage( "ReSharper", "CompareOfFloatsByEqualityOperator" )]
		public override void Validate( CalculationParameters parameter )
		{
			base.Validate( parameter );

			// double.MinValue and double.MaxValue mark a temperature that was never set, so an
			// exact comparison is intended here.
			if( parameter.To == double.MinValue || parameter.To == double.MaxValue )
			{
				throw new ValidationException( $"{nameof(CalculationProviderCO2)}: Missing parameter To" );
			}
			if( parameter.Tc == double.MinValue || parameter.Tc == double.MaxValue )
			{
                throw new ValidationException( $"{nameof( CalculationProviderCO2 )}: Missing parameter Tc" );
            }
			// Only the DewPoint reference temperature is supported. MediumTemperature is rejected,
			// so later steps take To and Tc as plain values.
			if( parameter.ReferenceTemperature == ReferenceTemperature.MediumTemperature )
			{
			    throw new ValidationException( $"{nameof( CalculationProviderCO2 )}: Calculation of {nameof( ReferenceTemperature )}.{parameter.ReferenceTemperature} is not implemented" );
			}
		}

		public override void Dispose()
		{
		}
        
        #region Sub-Critical
		
		private CalculationResults CalculateSubcritical( CalculationParameters cparams )
		{
			// Validation runs inside this method, so every calculation that Calculate lets through
			// is checked before the capacity data and motor are read.
			Validate( cparams );

			VapCapacityData capacityData = cparams.CapacityData;
			VapMotor motor = cparams.Motor;

			
			double PHD = Standard.pHD( cparams.RefrigerantAshrae, cparams.Tc );
			double po = CO2.po( cparams.RefrigerantAshrae, cparams.To );
			

			double tc2_std = Standard.tc2_std( cparams.RefrigerantAshrae, PHD );
			// When IsSuctionGasTemp is set, Tv1 is used as the suction temperature directly.
			// Otherwise CO2.tv1 derives it from To and Tv1.
			double tv1 = ( cparams.IsSuctionGasTemp ? cparams.Tv1 : CO2.tv1( cparams.To, cparams.Tv1 ) );
			double dto2h = ( cparams.IsDto2h100P ? CO2.dto2h100P( cparams.To, tv1 ) : cparams.Dto2h );
			double to2 = CO2.to2( cparams.To, dto2h );
			double ho2 = CO2.ho2( cparams.RefrigerantAshrae, to2, po );

			double vc2u = CO2.vc2u( cparams.RefrigerantAshrae, PHD, tc2_std, cparams.Dtc2u );
			double hc2u = CO2.hc2u( cparams.RefrigerantAshrae, tc2_std, cparams.Dtc2u, vc2u );

			// For the standard suction state, SuctionGasFlag decides whether SuctionGasValue is an
			// absolute temperature or an offset added to To. For example, To -10 with a value of
			// 20 and the flag off gives 10. The same choice must be made for v1_std further down,
			// or the two standard values would describe different states.
			double hV1_std = Standard.hV1_std( cparams.RefrigerantAshrae, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : ( cparams.To + cparams.CapacityData.SuctionGasValue ), po );
			double hV1 = CO2.hV1( cparams.RefrigerantAshrae, po, tv1 );
			double hc2_std = CO2.hc2_std( cparams.RefrigerantAshrae, tc2_std );

			double qo_std = Standard.Qo_std( cparams.To, cparams.Tc, capacityData.RefrigeratingSubcriticalCapacities );
			double pel_std = Standard.Pel_std( cparams.To, cparams.Tc, capacityData.DrivePowers );
			double m_std = Standard.mR_std( qo_std, hV1_std, hc2_std );

			double v1_std = Standard.vV1_std( cparams.RefrigerantAshrae, po, cparams.CapacityData.SuctionGasFlag ? cparams.CapacityData.SuctionGasValue : ( cparams.To + cparams.CapacityData.SuctionGasValue ) );
			double v1 = CO2.vV1( cparams.RefrigerantAshrae, po, tv1 );
			// The compressor mass flow rescales m_std by the ratio of specific volumes and by a
			// frequency factor. That factor is built from Frequency1 and the coefficient for the
			// chosen frequency changer.
			double m_comp = HG.mR( m_std, v1_std, v1, HG.Fq( cparams.Frequency1, cparams.Compressor.GetFqCoefficient( cparams.FrequencyChanger ) ) );

			double qo_comp = CO2.Qo_Verdichter( m_comp, hV1, hc2u );
			double qo_comp_0K = CO2.Qo_Verdichter_0K( qo_comp, hV1, hc2_std, hc2u );
			double qo_evap = CO2.Qo_Verdampfer( m_comp, ho2, hc2u );
			double P = HG.Pel( pel_std, HG.Fp( cparams.Frequency1, cparams.Compressor.GetFpCoefficient( cparams.FrequencyChanger ) ) );
			double COP = CO2.COP( qo_comp, P );
			double I1 = Standard.I( pel_std, motor.Currents, cparams.Frequency1, cparams.VoltageMotor );

			// Pel50 is the power at a fixed 50, and it feeds the maximum-speed estimate. FEFC is
			// then capped at the article's SpeedOfRotationMax. For example, an estimate of 80
			// against a maximum of 70 gives 70.
			double Pel50 = HG.Pel( pel_std, HG.Fp( 50, cparams.Compressor.GetFpCoefficient( cparams.FrequencyChanger ) ) );
			double FEFC = Standard.MaxEfcFq( cparams.Compressor.PmaxEfc, Pel50, cparams.FrequencyMotor, cparams.Compressor.GetFpCoefficient( cparams.FrequencyChanger ) );
			if( FEFC > Limits.GetMaxFq( cparams.Compressor ) )
			{
				FEFC = Limits.GetMaxFq( cparams.Compressor );
			}

			// The minimum and maximum mass flows reuse the m_comp formula, with the speed replaced
			// by GetMinFq and by FEFC.
			double m_comp_min = HG.mR( m_std, v1_std, v1, HG.Fq( Limits.GetMinFq( cparams.Compressor ), cparams.Compressor.GetFqCoefficient( cparams.FrequencyChanger ) ) );
			double m_comp_max = HG.mR( m_std, v1_std, v1, HG.Fq( FEFC, cparams.Compressor.GetFqCoefficient( cparams.FrequencyChanger ) ) );
			double qo_comp_min = CO2.Qo_Verdichter( m_comp_min, hV1, hc2u );
			double qo_comp_max = CO2.Qo_Verdichter( m_comp_max, hV1, hc2u );

			// Tv2 stays at double.MinValue, meaning no value, unless DoCalcTv2 is set. HaCo2
			// articles compute the discharge enthalpy with HACO2T instead of HG.
			double Tv2 = double.MinValue;
			if( cparams.DoCalcTv2 )
			{
				double hV2 = cparams.Compressor.IsHaCo2Article ? HACO2T.hV2( P, m_comp, hV1 ) : HG.hV2( P, m_comp, hV1 );
				Tv2 = HG.tv2( cparams.RefrigerantAshrae, PHD, hV2 );
			}

			double P_Max_min = HG.Pel( pel_std, HG.Fp( Limits.GetMinFq( cparams.Compressor ), cparams.Compressor.GetFpCoefficient( cparams.FrequencyChanger ) ) );
			double P_Max_max = HG.Pel( pel_std, HG.Fp( FEFC, cparams.Compressor.GetFpCoefficient( cparams.FrequencyChanger ) ) );

			double Qc = Standard.Qc( qo_comp, P, cparams.Compressor.IsHaCo2Article );
			// COPheiz uses the unrounded Qc and P. Because both are doubles, a P of zero gives
			// infinity or NaN rather than an exception.
			double COPheiz = Qc / P;
			double Qc_Max_min = Standard.Qc( qo_comp_min, P_Max_min, cparams.Compressor.IsHaCo2Article );
			double Qc_Max_max = CalculationManager.RoundUp( Standard.Qc( qo_comp_max, P_Max_max, cparams.Compressor.IsHaCo2Article ) );

			// Reported capacities, current and COP are rounded up. Pel1 is the only value rounded
			// down.
			double Qo_Verdichter = CalculationManager.RoundUp( qo_comp );
			double Qo_Verdampfer = CalculationManager.RoundUp( qo_evap );
			double Qo_Min = CalculationManager.RoundUp( qo_comp_min );
			double Qo_Max = CalculationManager.RoundUp( qo_comp_max );
			double I1Rounded = CalculationManager.RoundUp( I1 );
			double COPRounded = CalculationManager.RoundUp( COP );
			double Pel1 = CalculationManager.RoundDown( P );
			// This value, taken from the 0 K capacity and passed through Standard.Qc, is the one
			// reported as Qc in the results, not Qheiz1.
			double Qo_Verdichter_0K = CalculationManager.RoundUp( Standard.Qc( qo_comp_0K, P, cparams.Compressor.IsHaCo2Article ) );
			double Qheiz1 = CalculationManager.RoundUp( Qc );
			double COPheiz2 = CalculationManager.RoundUp( COPheiz );
			double QheizMin1 = CalculationManager.RoundUp( Qc_Max_min );
			double QheizMax1 = CalculationManager.RoundUp( Qc_Max_max );

			// A Tv2 of 170 or more is reported as double.MinValue, the same marker used when Tv2
			// is not calculated.
			return( new CalculationResults
			        {
			            UnderlyingParameters = cparams,
			            RawResults =
			            {
			                Qo_std = qo_std,
			                Qo_comp = qo_comp,
			                Qo_evap = qo_evap,
							P = P,
							P_std = pel_std,
			                m_std = m_std,
			                m_comp = m_comp,
			                V1_std = v1_std,
			                V1 = v1
			            },
			            COP = COPRounded,
			            Pel1 = Pel1,
			            Qo_Verdampfer1 = Qo_Verdampfer,
			            Qo_Verdichter1 = Qo_Verdichter,
			            Qo_Min1 = Qo_Min,
			            Qo_Max1 = Qo_Max,
			            Qc = Qo_Verdichter_0K,
			            I1 = I1Rounded,
			            PHD = PHD,
			            Tc = cparams.Tc,
			            To = cparams.To,
			            Po = po,
			            Tv2 = ( Tv2 >= 170 ? double.MinValue : Tv2 ),
			            FEFC = FEFC,
			            OperatingLimitCurrentXAxisPosition = cparams.To,
			            OperatingLimitCurrentYAxisPosition = cparams.Tc,
						Qheiz1 = Qheiz1,
						COPheiz = COPheiz2,
						QheizMin1 = QheizMin1,
						QheizMax1 = QheizMax1,
						IMax = cparams.GetMaxI()
			        } );
		}
		#endregion
	}
}
