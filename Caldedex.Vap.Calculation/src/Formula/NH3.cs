using System;

using Caldedex.Vap.Reflib;
using Caldedex.Vap.Calculation;

namespace Caldedex.Vap.Calculation.Formula
{
    /// <summary>
    /// Ammonia variant that hides HG.tv2.
    /// </summary>
    public class NH3 : HG
    {
        #region Formula 430-1 2017/2/16

        /// <summary>
        /// Formel 430-1 (02/2017)
        /// Parameterauszug aus der Formel-Tabelle
        ///     tv2         = C290            NH3SVDP/IF97_pta(,C3-200)  [bar]
        /// </summary>
        /// <param name="refrigerant"></param>
        /// <param name="pc"></param>
        /// <param name="hv2"></param>
        /// <returns></returns>
        public static new double tv2(string refrigerant, double pc, double hv2)
        {
            // The library temperature from pressure and enthalpy is converted to °C and then
            // lowered by a further fixed 10 K.
            return ReflibAny.ILK_F_Entha(refrigerant, pc * Math.Pow(10, 5), hv2) - CalculationManager.TemperatureOffset - 10;
        }
        #endregion
    }
}
