using Caldedex.Vap.Reflib;
using System;

namespace Caldedex.Vap.Calculation.Formula
{
    /// <summary>
    /// @see Formula.HG
    /// </summary>
    public class F
    {
        #region SHGe

        #region allgemein

        /// <summary>
        /// Formel 5 (02/2012); C3-45
        /// 
        ///     tg2         = X43
        /// </summary>
        /// <param name="tc2_std">Die Verflüssigertemperatur in den Standardbedingungen in °C</param>
        /// <param name="dtc2u">Unterkühlung am Kondensator in Kelvin</param>
        /// <returns>Die Temperatur am Kondensator unter Berücksichtigung der Druckverluste in °C</returns>
        public static double tg2(double tc2_std, double dtc2u)
        {
            // Subcooling lowers the condenser outlet temperature, e.g. 40 °C with 5 K gives 35 °C.
            return tc2_std - dtc2u;
        }

        /// <summary>
        /// Formel 3 (02/2012); X43 und X33
        ///   
        ///     po          = X42 / X32
        /// </summary>
        /// <param name="refrigerant">Die Kältemittelbezeichnung (z.B. "R744")</param>
        /// <param name="to">Die Verdampfungstemperatur in °C</param>
        /// <returns>Der Sättigungsdruck im Verdampfer in bar</returns>
        public static double po(string refrigerant, double to)
        {
            // The library works in kelvin and pascal; dividing by 1e5 converts the result to bar.
            var ret = ReflibAny.ILK_p_D(refrigerant, to + CalculationManager.TemperatureOffset);
            return ret / Math.Pow(10, 5);
        }

        /// <summary>
        /// Formel 2 (02/2012)
        /// 
        ///     to2         = X44
        /// </summary>
        /// <param name="to">Die Verdampfungstemperatur in °C</param>
        /// <param name="dto2h">Die Überhitzung am Verdampferausgang in Kelvin</param>
        /// <returns>Die Temperatur am Verdampferausgang in °C</returns>
        public static double to2(double to, double dto2h)
        {
            // Evaporator outlet temperature is the evaporating temperature plus superheat, e.g.
            // -10 + 8 = -2 °C.
            return to + dto2h;
        }

        /// <summary>
        /// Formel X (12.2013)
        /// 
        ///     dto2h100P= X
        /// </summary>
        /// <param name="to">Die Verdampfungstemperatur in °C</param>
        /// <param name="tV1">Die Temperatur am Sauggaseintritt im Verdichter in °C</param>
        /// <returns>Die Überhitzung beim Heranziehen aller Regelungsmaßnahmen am Verdampferaustritt passend zur Versorgungsspannung am integrierten Regler BSX-01 in Kelvin</returns>
        public static double dto2h100P(double to, double tV1)
        {
            // Superheat is the difference between the suction and evaporating temperatures, e.g.
            // 10 - (-10) = 20 K.
            return tV1 - to;
        }

        #endregion allgemein

        #region T

        #region Trockene saugung

        /// <summary>
        /// Formel 26 (02/2012)
        ///   
        ///     hc2_std     = X41
        /// </summary>
        /// <param name="refrigerant">Die Kältemittelbezeichnung (z.B. "R744")</param>
        /// <param name="tg2">Temperatur am Verflüssigerausgang angegebnen in °C</param>
        /// <param name="pHD">Kondensationsdruck in bar</param>
        /// <returns>Enthalpie am Verflüssigerausgang in kJ/kg</returns>
        public static double hc2(string refrigerant, double tg2, double pHD)
        {
            // Evaluated with ILK_h_V, the vapour-phase call, at tg2 and pHD.
            var ret = ReflibAny.ILK_h_V(refrigerant, tg2 + CalculationManager.TemperatureOffset, pHD * Math.Pow(10, 5));
            return ret / 1000.0;
        }

        /// <summary>
        /// Formel 6 (02/2012)
        ///   
        ///     ho2         = X34
        /// </summary>
        /// <param name="refrigerant">Die Kältemittelbezeichnung (z.B. "R744")</param>
        /// <param name="to2">Die Temperatur am Verdampferausgang in °C</param>
        /// <param name="po">Der Sättigungsdruck im Verdampfer in bar</param>
        /// <returns>Die Enthalpie am Verdampferausgang in kJ/kg</returns>
        public static double ho2(string refrigerant, double to2, double po)
        {
            var ret = ReflibAny.ILK_h_V(refrigerant, to2 + CalculationManager.TemperatureOffset, po * Math.Pow(10, 5));
            return ret / 1000.0;
        }

        /// <summary>
        /// Formel 7 (02/2012)
        ///   
        ///     hV1         = X30/X31
        /// </summary>
        /// <param name="refrigerant">Die Kältemittelbezeichnung (z.B. "R744")</param>
        /// <param name="po">Der Sättigungsdruck im Verdampfer in bar</param>
        /// <param name="tV1">Die Temperatur am Verdichtereingang in °C</param>
        /// <returns>Die Enthalpie am Verdichtereintritt in kJ/kg</returns>
        public static double hV1(string refrigerant, double po, double tV1)
        {
            var ret = ReflibAny.ILK_h_V(refrigerant, tV1 + CalculationManager.TemperatureOffset, po * Math.Pow(10, 5));
            return ret / 1000.0;
        }

        /// <summary>
        /// Formel 17 (02/2012)
        ///   
        ///     hV2         = X41+(23*0,8)
        /// </summary>
        /// <param name="Pel"></param>
        /// <param name="mR"></param>
        /// <param name="hV1"></param>
        /// <returns></returns>
        public static double hV2(double Pel, double mR, double hV1)
        {
            // Unlike HG.hV2, only the power/mass-flow term is scaled by 1000, so the result stays
            // in hV1's units.
            return ((1000 * (Pel / mR)) + hV1);
        }

        /// <summary>
        /// Formel 11 (02/2012)
        /// 
        ///     vV1         = X30/X31
        /// </summary>
        /// <param name="refrigerant">Die Kältemittelbezeichnung (z.B. "R744")</param>
        /// <param name="po">Der Sättigungsdruck im Verdampfer in bar</param>
        /// <param name="tV1">Die Temperatur am Verdichtereinlass in °C</param>
        /// <returns>Enthalpie am Verdichtereintritt in m³/kg</returns>
        public static double vV1(string refrigerant, double po, double tV1)
        {
            // The specific volume is passed through without any unit conversion.
            var vV1 = ReflibAny.ILK_V_V(refrigerant, (tV1 + CalculationManager.TemperatureOffset), po * Math.Pow(10, 5));
            return vV1;
        }

        /// <summary>
        /// Formel 15 (02/2012)
        /// 
        ///     mR          = X40*X61*(X60/X31)
        /// </summary>
        /// <param name="mR_std">Der Massenstrom in den Standardbedingungen in kg/h</param>
        /// <param name="vV1_std">Das spezifische Volumen in den Standardbedingungen in m³/kg</param>
        /// <param name="vV1">Das spezifische Volumen in kJ/kg</param>
        /// <returns>Der rechnerische Massenstrom in WS2012 benutzt wird, kg/h</returns>
        public static double mR(double mR_std, double vV1_std, double vV1, double Fq) 
        {
            // Mass flow scales with the frequency factor and with the density ratio, e.g. mR_std =
            // 100, Fq = 1.2, vV1_std/vV1 = 0.9 gives 108.
            return mR_std * Fq * (vV1_std / vV1);
        }

        /// <summary>
        /// Formel 16 (02/2012)
        ///   
        ///     COP         = X35/X45
        /// </summary>
        /// <param name="Qo_Verdichter">Die Kälteleistung am Verdichter in W</param>
        /// <param name="Pa">Die elektrische Leistungsaufnahme in kW</param>
        /// <returns>Der Verstärkungsgrad</returns>
        public static double COP(double Qo_Verdichter, double Pa)
        {
            // The units follow the caller; passing W and kW, as the parameter names suggest, gives
            // a value 1000 times the dimensionless ratio.
            return Qo_Verdichter / Pa;
        }

        /// <summary>
        /// Formel, nicht von CPM
        /// </summary>
        /// <param name="to">Die Temperatur am Verdampfer in °C</param>
        /// <param name="dtv1h">Die Überhitzung in Kelvin</param>
        /// <returns>Die Temperatur im verschlauchten Sauggasstrang unter Berücksichtigung der Zusatzerwärmung bei geregelten Systemen</returns>
        public static double tv1(double to, double dtv1h)
        {
            return to + dtv1h;
        }

        /// <summary>
        /// Errechnet die Web-Sollmodus und Zielausgabe
        /// </summary>
        /// <param name="pc">Verflüssigterdruck in bar</param>
        /// <param name="hv2">Verdichter-Austrittsenthalpie in (kJ/kg)</param>
        /// <returns>Real-Sollmodus in (°C)</returns>
        public static double tv2(string refrigerant, double pc, double hv2)
        {
            // The library works in pascal and J/kg, so pc is converted from bar and hv2 from kJ/kg.
            return ReflibAny.ILK_F_Entha(refrigerant, pc * Math.Pow(10, 5), hv2 * 1000.0) - CalculationManager.TemperatureOffset;
        }
        #endregion
        #endregion T

        #region X

        public static double Pa(double Pa_std, double Fp)
        {
            return Pa_std * Fp;
        }

        #endregion X

        #region MT

        /// <summary>
        /// Berechnet Motordrehzahl / Motor speed (s^-1)
        /// </summary>
        /// <param name="Pa">Pa (W)</param>
        /// <param name="n">Motorşspannung (Volt)</param>
        /// <returns></returns>
        public static double M(double Pa, double n)
        {
            // Converts power to torque: 1000·Pa/(2π·n/60), e.g. Pa = 1 and n = 1500 gives about
            // 6.37.
            return 1000 * Pa * (60 / (2 * Math.PI * n));
        }

        #endregion MT

        #endregion SHGe

        #region SHGI

        #region T

        public static double Qo_Verdichter(double mR, double hV1, double hc2)
        {
            return mR * (hV1 - hc2);
        }

        public static double Qo_Verdampfer(double mR, double ho2, double hc2)
        {
            return mR * (ho2 - hc2);
        }

        public static double Qo_Verdichter_0K(double Qo, double hV1, double hc2_std, double hc2u)
        {
            // Scales capacity to zero subcooling by the ratio of enthalpy differences. It is
            // undefined when hV1 equals hc2u.
            return Qo * ((hV1 - hc2_std) / (hV1 - hc2u));
        }

        #endregion T

        #region X

        public static double hc2u(string refrigerant, double tc2_std, double dtc2u)
        {
            // Saturated-liquid enthalpy at tc2_std minus the subcooling, in kJ/kg.
            return ReflibAny.ILK_h_L(refrigerant, (tc2_std - dtc2u) + CalculationManager.TemperatureOffset) / 1000;
        }

        public static double hc2_std(string refrigerant, double tc2_std)
        {
            return ReflibAny.ILK_h_L(refrigerant, tc2_std + CalculationManager.TemperatureOffset) / 1000;
        }

        #endregion X

        #endregion SHGI
    }
}
