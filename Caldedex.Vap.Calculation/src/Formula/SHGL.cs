/*
 * Adds the condenser-side formulas used when heat is reclaimed: a linear frequency correction Fc,
 * a bilinear condenser capacity in tc and tLE scaled by Fc, and a total power Pva that adds the
 * air-cooled condenser's Pvl50 or Pvl60 value. The SHGZ provider subtracts Qc_Verfluessiger from
 * compressor heat output while solving for tc.
 */
using Caldedex.Vap.Reflib;
using Caldedex.Vap.Calculation;
using Caldedex.Vap.Calculation.Exceptions;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;

namespace Caldedex.Vap.Calculation.Formula
{
    public class SHGL : HG
    {
        #region Formula Qc
        /// <summary>
        /// Kondensatorleistung an VLV (02/2017)
        /// </summary>
        /// <param name="Fc">Correction Factor Condenser Power (Datasheet VLV) function of motor frequency</param>
        /// <param name="tc">Condensing Temperature</param>
        /// <param name="tLE">Bubble temperature in °C</param>
        /// <param name="coefficients">BeheizterVerflüssiger_Leistung</param>
        /// <returns>Kondensatorleistung an VLV (02/2017)</returns>
        public static double Qc_Verfluessiger(double Fc, double tc, double tLE, double[] coefficients)
        {
            // Requires at least four coefficients; the term in tc·tLE makes capacity depend on
            // both temperatures together.
            return Fc * (coefficients[0] + (coefficients[1]*tc) + (coefficients[2] * tLE) + (coefficients[3] * tc * tLE));
        }
        #endregion

        #region Formula Fc SHGL
        public static double Fc(double f)
        {
            // Gives 1.0 at 50 Hz and 1.05 at 60 Hz.
            return (0.005 * f) + 0.75;
        }
        #endregion Formula Fc SHGL

        #region Formula Pva SHGL
        public static double Pva(VapAirCooledCondensersRefrigerant vapAirCondenser, double pel, double fq)
        {
            // Compares exactly, so only 50.0 or 60.0 pass; 49.99 throws. The stored value is
            // divided by 1000 before adding to pel.
            if (fq == 50.0)
                return pel + (vapAirCondenser.VapAirCooledCondenser.Pvl50 / 1000);
            else if (fq == 60.0)
                return pel + (vapAirCondenser.VapAirCooledCondenser.Pvl60 / 1000);
            else
                throw new CalculationException("[SHGL] Frequenz zur Bestimmung von Pvl muss entweder 50 Hz oder 60 Hz betragen.");
        }
        #endregion Formula Pva SHGL
    }
}
