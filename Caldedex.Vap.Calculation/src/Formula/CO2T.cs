using System;

using Caldedex.Vap.Reflib;
using Caldedex.Vap.Calculation;

namespace Caldedex.Vap.Calculation.Formula
{
    /// <summary>
    /// CO2 property formulas for the transcritical (T) variant. Several of them fix the gas-cooler
    /// outlet at -25 °C.
    /// </summary>
    public class CO2T : CO2
    {
        #region SHGe: ST

        #region SHGL

        /// <summary>
        /// Formel 34 (12.2013)
        /// Parameterauszug aus der Formel-Tabelle
        ///     vc2_std     = X45            Spez. Volumen Kondensator        / R744-R404A-T/IF95_V_PLT(,C6-45;C6-22)  [m³/kg]                  
        /// </summary>
        /// <param name="refrigerant">Kältemittelname (z.B. "R744")</param>
        /// <param name="pHd">Sättigungsdruck am Ver 1flüssiger nach Gleichung 24 (12.2013)</param>
        /// <returns>Errechnete spezifisches Volumen am Verflüssuger in den Standardbedingungen in m³/kg</returns>
        public static double vc2_std(string refrigerant, double pHd)
        {
            // The refrigerant library works in kelvin and pascal, so TemperatureOffset is added to
            // the fixed -25 °C and bar is multiplied by 1e5, e.g. 30 bar becomes 3,000,000 Pa.
            return ReflibAny.ILK_V_LPT(refrigerant, -25.0 + CalculationManager.TemperatureOffset, pHd * Math.Pow(10, 5));
        }

        /// <summary>
        /// Formel 26 (12.2013)
        /// Parameterauszug aus der Formel-Tabelle
        ///     hc2_std     = X43            Spezifische Enthalpie Kondensator/R744-R404A-T/IF95_H_Tv(,C6-25;1/C6-45) [Kj/kg]                 
        /// </summary>
        /// <param name="refrigerant">Kältemittelname (z.B. "R744")</param>
        /// <param name="vc2_std">spezifischer Druck am Kondensator</param>
        /// <returns>spezifische Enthalpie am Kondensator angegeben in Kj/kg</returns>
        public static double hc2_std(string refrigerant, double vc2_std)
        {
            // Evaluated at the same fixed -25 °C as vc2_std, so the state matches the specific
            // volume passed in.
            var hc2_std = ReflibAny.ILK_h_Tv(refrigerant, -25.0 + CalculationManager.TemperatureOffset, vc2_std);
            // The library returns J/kg; dividing by 1000 gives kJ/kg.
            return hc2_std / 1000.0;
        }

        /// <summary>
        /// Formel 9 (12.2013)
        /// Parameterauszug aus der Formel-Tabelle
        ///     hc2u        = X45            Enthalpie am Eintritt in Expansionsventil/R744-R404A-T/IF95_h_L(W7-30;,C18-30) [Kj/kg]                   W7-30=PHD
        /// </summary>
        /// <param name="refrigerant">Kältemittelname (z.B. "R744")</param>
        /// <param name="tc2_std">rechnerische Temperatur am Auslass des Kondensators in den Standardbedingungen</param>
        /// <returns>spezifische Enthalpie am Eintritt des Expansiosventils in Kj/kg</returns>
        public static double hc2_bub(string refrigerant, double tc2_std)
        {
            var hc2_bub = ReflibAny.ILK_h_L(refrigerant, tc2_std + CalculationManager.TemperatureOffset);
            return hc2_bub / 1000.0;
        }

        #endregion SHGL

        #region NH3

        /// <summary>
        /// Formel 16a (12.2013)
        /// Parameterauszug aus der Formel-Tabelle
        ///     tg2_std     = X45            Temperatur am Ausgang Kondensator/R744-R404A-T/IF95_H_Tv(,C6-25;1/C6-45)[Kj/kg]                 
        /// </summary>
        /// <param name="pHD">Sättigungsdruck am Verflüssiger in bar</param>
        /// <returns>Errchnete spezifische Temperatur am Drucksensor  in den Standardbedingungen</returns>
        public static double tg2_std(double pHD)
        {
            // The pressure argument is ignored and the result is always -25 °C.
            return -25.0;
        }

        /// <summary>
        /// Formel 24 (12.2013)
        /// Parameterauszug aus der Formel-Tabelle
        ///     PHD         = X44            RUNDEN R744-R404 FORMEL 18,822+1,8902*B25 /CO2-Plus/Abschätzung_pko_saett_ST(,C6-17)  [bar]
        /// </summary>
        /// <param name="tg2">Temperatur am Ausgang Kondensator</param>
        /// <returns>Errechneter Sättigungsdruck</returns>
        public static double pHD_std(double tg2)
        {
            // Linear estimate of saturation pressure in bar, e.g. tg2 = -25 gives 18.822 - 47.255
            // = -28.433. Only inputs above about -9.96 give a positive pressure.
            return 18.822 + 1.8902 * tg2;
        }

        /// <summary>
        /// Formel 25 (12.2013)
        /// Parameterauszug aus der Formel-Tabelle
        ///     hc2_std     = X43            Spezifische Enthalpie Kondensator/R744-R404A-T/IF95_H_Tv(,C6-25;1/C6-45) [Kj/kg]                 
        /// </summary>
        /// <param name="refrigerant">Kältemittelname (z.B. "R744")</param>
        /// <param name="tg2_std">rechnerische Temperatur am Auslass des Kondensators in den Standardbedingungen</param>
        /// <param name="pHD">Sättigungsdruck am Verflüssiger in bar</param>
        /// <returns>spezifische Enthalpie am Kondensator angegebnen in Kj/kg</returns>
        public static double hg2_std(string refrigerant, double tg2_std, double pHD)
        {
            // Vapour enthalpy at the given temperature and pressure, converted from °C and bar to
            // the library's kelvin and pascal, and from J/kg to kJ/kg.
            var hg2_std = ReflibAny.ILK_h_V(refrigerant, tg2_std + CalculationManager.TemperatureOffset, pHD * Math.Pow(10, 5));
            return hg2_std / 1000.0;
        }

        /// <summary>
        /// Formel 7 (12.2013)
        /// Parameterauszug aus der Formel-Tabelle
        ///     hg2         = X32            Enthalpie am Eintritt in Expansionsventil/NH3/I99_h_PT(C3-17;W7-30) [Kj/kg]               
        /// </summary>
        /// <param name="refrigerant">Kältemittelname (z.B. "R744")</param>
        /// <param name="tg2">rechnerische Temperatur am Auslass des Kondensators</param>
        /// <param name="pHD">Sättigungsdruck am Verflüssiger in bar</param>
        /// <returns>spezifische Enthalpie am Eintritt des Expansiosventils in Kj/kg</returns>
        public static double hg2(string refrigerant, double tg2, double pHD)
        {
            var hg2 = ReflibAny.ILK_h_V(refrigerant, tg2 + CalculationManager.TemperatureOffset, pHD * Math.Pow(10, 5));
            return hg2 / 1000.0;
        }
         #endregion NH3

        #endregion SHGe: ST
    }
}
