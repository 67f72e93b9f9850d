using System;

using Caldedex.Vap.Reflib;
using Caldedex.Vap.Calculation;

namespace Caldedex.Vap.Calculation.Formula
{
    /// <summary>
    /// Formulas for HA compressors: the discharge temperature is the isentropic discharge
    /// temperature plus an empirical rise that depends on mass flow.
    /// </summary>
    public static class HA
    {
        #region Formula 62 2017/2/16

        /// <summary>
        /// Formel 62 (02/2017)
        /// Parameterauszug aus der Formel-Tabelle
        ///     tv2         = C290           R290/R404-R448-R449-R744-R1270/uy_HA(C8-25;W7-30;W7-35;G9-10)  [°C]
        /// </summary>
        /// <param name="c">Koeffizienten a_n für die vorherzustellende Kompressorenbaureihe</param>
        /// <returns>Temperatur am Verdichteraustritt in Abhängigkeit des Produkts in °C</returns>
        public static double tv2(double mR, double tv2_isentrop, double?[] c, double deltaTv2HaMin, double tv2HaMin)
        {
            // Any missing coefficient out of the first three gives NaN rather than an exception,
            // so callers must check for NaN.
            if (!c[0].HasValue || !c[1].HasValue || !c[2].HasValue)
                return double.NaN;

            // The rise is c0 + c1/mR + c2/mR², e.g. c = {10, 200, 0} and mR = 100 gives 12 K. An
            // mR of zero makes the result infinite.
            var deltaTv2 = c[0].Value + (c[1].Value / mR) + (c[2].Value / Math.Pow(mR, 2));

            // The rise is floored at deltaTv2HaMin first, and the resulting temperature is then
            // floored at tv2HaMin.
            if (deltaTv2 < deltaTv2HaMin)
                deltaTv2 = deltaTv2HaMin;

            var tv2 = tv2_isentrop + deltaTv2;

            if (tv2 < tv2HaMin)
                tv2 = tv2HaMin;

            return tv2;
        }

        /// <summary>
        /// Isentropischer Wärmeaustritt
        /// </summary>
        /// <param name="refrigerant">Kältemittel</param>
        /// <param name="pc">Verflüssigerdruck</param>
        /// <param name="s">Entropie</param>
        /// <returns></returns>
        public static double tv2_isentrop(string refrigerant, double pc, double s)
        {
            // Pressure is converted from bar to Pa and the library result from kelvin back to °C.
            return ReflibAny.ILK_F_Entro(refrigerant, pc * Math.Pow(10, 5), s) - CalculationManager.TemperatureOffset;
        }

        /// <summary>
        /// Entropie am Eintritt in Verdichter
        /// </summary>
        /// <param name="refrigerant">Kältemittel</param>
        /// <param name="tv1">Vorheizung (Sauggastemperatur)</param>
        /// <param name="po">Enthalpie im Verdampfer</param>
        /// <returns></returns>
        public static double s1(string refrigerant, double tv1, double po)
        {
            // The entropy is returned in the library's own units, with no unit conversion, so it
            // pairs directly with tv2_isentrop.
            return ReflibAny.ILK_s_Tp(refrigerant, tv1 + CalculationManager.TemperatureOffset, po * Math.Pow(10, 5));
        }

        #endregion Formula 62 2017/2/16
    }
}
