/*
 * Extends the HG formula set with variants that subtract an h8 enthalpy instead of hc2, a
 * frequency- and density-scaled mass flow, and a polynomial estimate of tFUA from evaporating and
 * condensing temperature. Every member is static and keeps no state beyond read-only coefficient
 * tables chosen by refrigerant name. The SHGZ calculation provider chains them: tFUA feeds an h8
 * lookup, mND scales the catalogue mass flow, and the two Qo methods multiply that flow by an
 * enthalpy difference.
 */
using System;

using Caldedex.Vap.Reflib;
using Caldedex.Vap.Calculation;

namespace Caldedex.Vap.Calculation.Formula
{
    /// <summary>
    /// All HG formulas are inherited; the new Qo methods hide the base ones only when called
    /// through HGZ, so a call written as HG.Qo_Verdichter still runs the hc2 version.
    /// </summary>
    public class HGZ : HG
    {
        #region Formula 102 2017/2/16

        /// <summary>
        /// Scales the standard mass flow by the frequency factor and the ratio of standard to
        /// actual suction volume, e.g. 100 * 1.1 * (0.05 / 0.055) = 100; a vV1 of zero gives
        /// infinity rather than an exception, since all operands are double.
        /// </summary>
        public static double mND(double mND_std, double vV1_std, double vV1, double Fq)
        {
            return ((mND_std * Fq) * (vV1_std / vV1));
        }

        /// <summary>
        /// Same product as HG.Qo_Verdichter, with h8 as the subtracted enthalpy; units follow those
        /// of mR and the enthalpies.
        /// </summary>
        public static new double Qo_Verdichter(double mR, double hV1, double h8)
        {
            return mR * (hV1 - h8);
        }

        /// <summary>
        /// Evaporator-side counterpart using the evaporator outlet enthalpy ho2 against the same
        /// h8.
        /// </summary>
        public static new double Qo_Verdampfer(double mR, double ho2, double h8)
        {
            return mR * (ho2 - h8);
        }
        #endregion

        #region tFUA1
        /// <summary>
        /// Also the fallback for any refrigerant name not matched in tFUA; its last three terms are
        /// zero, so it reduces to a linear function of to and tc.
        /// </summary>
        private static readonly double[] coefficients_tFUA_R22 = new double[]
        {
                                            34.19826905,
                                             1.147660436,
                                             0.323844461,
                                             0,
                                             0,
                                             0
        };

        /// <summary>
        /// Entries a0 to a5 map in order to the constant, to, tc, to², to·tc and tc² terms of tFUA.
        /// </summary>
        private static readonly double[] coefficients_tFUA_R404A = new double[]
        {
                                            26.30122928, //a0
                                             0.663132059, //a1
                                             0.2907688929, //a2
                                            -0.003230243104, //a3
                                             0.005028111199, //a4
                                             0.004950360025 //a5
        };

        private static readonly double[] coefficients_tFUA_R410A = new double[]
        {
                                             15.8600022,
                                             0.68800003,
                                             0.29799997,
                                             0,
                                             6.6666e-05,
                                             0
        };

        private static readonly double[] coefficients_tFUA_R448A_R449A = new double[]
        {
                                            16.3221258626382, //a0
                                             0.973121421470167, //a1
                                             0.669948190723022, //a2
                                             0.00420806790267153, //a3
                                             0.0135103572568333, //a4
                                             0.00513384019547098 //a5
        };

        /// <summary>
        /// Berechnung der Temperatur am Kondensatoreintritt / Calculate temperature at condenser entrance (°C)
        /// </summary>
        /// <param name="to">Verdampfertemperatur / Evaporator temperature (°C)</param>
        /// <param name="tc">Kondensatortemperatur / Condenser temperature (°C)</param>
        /// <returns>Temperatur am Kondensatoreintritt / Temperature at condenser entrance (°C)</returns>
        public static double tFUA(String refrigerant, double to, double tc)
        {
            // Unmatched names, null included, keep the R22 table because a string switch with no
            // matching case leaves this value as it is.
            double[] coefficients = coefficients_tFUA_R22;

            switch (refrigerant)
            {
                case "R404A":
                    coefficients = coefficients_tFUA_R404A;
                    break;
                case "R410A":
                    coefficients = coefficients_tFUA_R410A;
                    break;
                // Both refrigerants share one table through the empty case label.
                case "R448A":
                case "R449A":
                    coefficients = coefficients_tFUA_R448A_R449A;
                    break;
            }

            // Example with the R22 table, to = -10 and tc = 40: 34.198 - 11.477 + 12.954 ≈ 35.68
            // °C.
            return coefficients[0] +
                    (coefficients[1] * to) +
                    (coefficients[2] * tc) + 
                    (coefficients[3] * Math.Pow(to, 2)) +
                    (coefficients[4] * to * tc) + 
                    (coefficients[5] * Math.Pow(tc, 2));
        }
        #endregion
    }
}
