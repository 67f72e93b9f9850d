using Caldedex.Vap.Reflib;
using Caldedex.Vap.Calculation;

namespace Caldedex.Vap.Calculation.Formula
{
    /// <summary>
    /// Discharge enthalpy for HA CO2 units, where 80 % of the electrical power goes into the gas.
    /// </summary>
    public class HACO2T
    {
        #region HA CO2 T
        /// <summary>
        /// hv2          = B12        Spezifische Enthalpie Verdichterausgang/CO2-SHGL-Z-HA-2019/Abschätzung_pko_saett_ST(,C6-17)
        /// </summary>
        /// <param name="Pel"></param>
        /// <param name="mR"></param>
        /// <param name="hV1"></param>
        /// <returns></returns>
        public static double hV2(double Pel, double mR, double hV1)
        {
            // Pel/mR is scaled by 0.8 and the sum with hV1 is multiplied by 1000, e.g. Pel = 10,
            // mR = 1, hV1 = 400 gives 408000.
            return ((Pel * (0.80) / mR) + hV1) * 1000;
        } 
        #endregion
    }
}
