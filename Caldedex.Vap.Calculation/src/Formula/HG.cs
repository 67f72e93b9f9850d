using System;

using Caldedex.Vap.Reflib;
using Caldedex.Vap.Calculation;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;
using Caldedex.Vap.Runtime.DAL.Objects.Article;

namespace Caldedex.Vap.Calculation.Formula
{
    /// <summary>
    /// Base formulas shared by the SHG provider families. Temperatures are in °C and pressures in
    /// bar at the interface, converted to kelvin and pascal for the refrigerant library.
    /// </summary>
    public class HG
    {
        #region Formula 100 2017/2/16

        /// <summary>
        /// Formel 100 (02/2017)
        /// Parameterauszug aus der Formel-Tabelle
        ///     Pel         = C280          TDS/Pel_PSAC(C7-50;C7-51;C7-52;C7-53;  Pel_k1;Pel_k2;Pel_k3;Pel_k4  hp)  [kW]
        /// </summary>
        /// <param name="Pel_std">rechnerische elektrische Leistungsaufnahme in kW</param>
        /// <param name="f">Frequenz in Hz umgeformt</param>
        /// <returns>rechnerische elektrische Leistungsaufnahme in kW</returns>
        public static double Pel(double Pel_std, double f)
        {
            // The frequency argument is the factor from Fp or Fq, not a value in Hz.
            return Pel_std *  f;
        }

        /// <summary>
        /// Formel 101 (02/2017)
        /// Parameterauszug aus der Formel-Tabelle
        ///     I1          = C280           Stromaufnahme/CO2_PP/Abschätzungsformel_Im,3 k1,*** ((_hp_)^(3 k1,2))  [A]
        /// </summary>
        /// <param name="Pel">rechnerische elektrische Leistungsaufnahme in kW</param>
        /// <param name="coefficients">Motoratenstromparameter TDS_Im1, TDS_Im2, TDS_Im3, TDS_Im4</param>
        /// <param name="frequency">Frequenz in Hz</param>
        /// <param name="a">produkttyp</param>
        /// <returns>Stromaufnahme in Ampere</returns>
        public static double I(double Pel, double[] coefficients, double frequency, Article a)
        {
            // Pel is first normalised back to standard frequency by dividing by Fp, then a cubic
            // in that normalised power is evaluated. The coefficients always come from the
            // Foreign changer, whatever the actual one is.
            return coefficients[0] + (coefficients[1] * (Pel / Fp(frequency, a.GetFpCoefficient(FrequencyChanger.Foreign)))) + (coefficients[2] * Math.Pow((Pel / Fp(frequency, a.GetFpCoefficient(FrequencyChanger.Foreign))), 2)) + (coefficients[3] * Math.Pow((Pel / Fp(frequency, a.GetFpCoefficient(FrequencyChanger.Foreign))), 3));
        }

        /// <summary>
        /// Formel 20	2017/2/16
        /// 
        ///     tg2         = X43
        /// </summary>
        public static double tg2(double tc2_std, double dtc2u)
        {
            return tc2_std - dtc2u;
        }

        /// <summary>
        /// Formel 18	2017/2/16
        ///   
        ///     po          = X42 / X32
        /// </summary>
        public static double po(string refrigerant, double to)
        {
            double ret = ReflibAny.ILK_p_D(refrigerant, (to + CalculationManager.TemperatureOffset));
            // The library returns pascal; dividing by 1e5 gives bar.
            return ret / Math.Pow(10, 5);
        }

        /// <summary>
        /// Formel 17	2017/2/16
        /// 
        ///     to2         = X44
        /// </summary>
        /// <param name="to">Die Verdampfungstemperatur in °C</param>
        /// <param name="dto2h">Die Überhitzung am Verdampferausgang in Kelvin</param>
        /// <returns>Die Temperatur am Verdampferausgang in °C</returns>
        public static double to2(double to, double dto2h)
        {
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
            // Superheat is tV1 - to, so a suction temperature below the evaporating temperature
            // gives a negative value.
            return tV1 - to;
        }

        /// <summary>
        /// Formel 34	2017/2/16
        ///   
        ///     hc2_std     = X41
        /// </summary>
        /// <param name="refrigerant">Die Kältemittelbezeichnung (z.B. "R744")</param>
        /// <param name="tg2">Temperatur am Verflüssigerausgang angegebnen in °C</param>
        /// <param name="pHD">Kondensationsdruck in bar</param>
        /// <returns>Enthalpie am Verflüssigerausgang in kJ/kg</returns>
        public static double hc2(string refrigerant, double tg2, double pHD)
        {
            double ret = ReflibAny.ILK_h_V(refrigerant, tg2 + CalculationManager.TemperatureOffset, pHD * Math.Pow(10, 5));
            return ret / 1000.0;
        }

        /// <summary>
        /// Formel 5	2017/2/16
        ///   
        ///     ho2         = X34
        /// </summary>
        /// <param name="refrigerant">Die Kältemittelbezeichnung (z.B. "R744")</param>
        /// <param name="to2">Die Temperatur am Verdampferausgang in °C</param>
        /// <param name="po">Der Sättigungsdruck im Verdampfer in bar</param>
        /// <returns>Die Enthalpie am Verdampferausgang in kJ/kg</returns>
        public static double ho2(string refrigerant, double to2, double po)
        {
            double ret = ReflibAny.ILK_h_V(refrigerant, to2 + CalculationManager.TemperatureOffset, po * Math.Pow(10, 5));
            return ret / 1000.0;
        }

        /// <summary>
        /// Formel 6	2017/2/16
        ///   
        ///     hV1         = X30/X31
        /// </summary>
        /// <param name="refrigerant">Die Kältemittelbezeichnung (z.B. "R744")</param>
        /// <param name="po">Der Sättigungsdruck im Verdampfer in bar</param>
        /// <param name="tV1">Die Temperatur am Verdichtereingang in °C</param>
        /// <returns>Die Enthalpie am Verdichtereintritt in kJ/kg</returns>
        public static double hV1(string refrigerant, double po, double tV1)
        {
            double ret = ReflibAny.ILK_h_V(refrigerant, tV1 + CalculationManager.TemperatureOffset, po * Math.Pow(10, 5));
            return ret / 1000.0;
        }

        /// <summary>
        /// Formel 16	2017/2/16
        /// 
        ///     hV2         = (C290)        R404/IF95_H_Pt(,C3-200) (name wird als Bsp. angegeben)
        /// </summary>
        /// <param name="Pel"></param>
        /// <param name="mR"></param>
        /// <param name="hV1"></param>
        /// <returns></returns>
        public static double hV2(double Pel, double mR, double hV1)
        {
            // The whole sum is multiplied by 1000, unlike F.hV2, so the result is in J/kg when hV1
            // is in kJ/kg, matching what ILK_F_Entha expects in tv2.
            return ((Pel / mR) + hV1)*1000;
        }

        /// <summary>
        /// Formel 10	2017/2/16
        /// </summary>
        /// <param name="refrigerant">Die Kältemittelbezeichnung (z.B. "R744")</param>
        /// <param name="po">Der Sättigungsdruck im Verdampfer in bar</param>
        /// <param name="tV1">Die Temperatur am Verdichtereinlass in °C</param>
        /// <returns>Enthalpie am Verdichtereintritt in m³/kg</returns>
        public static double vV1(string refrigerant, double po, double tV1)
        {
            // No unit conversion is applied, so the result stays in the library's units.
            double vV1 = ReflibAny.ILK_V_V(refrigerant, (tV1 + CalculationManager.TemperatureOffset), po*Math.Pow(10,5));
            return vV1;
        }

        /// <summary>
        /// Formel 9	2017/2/16
        /// 
        ///     mR          = X40*X61*(X60/X31)
        /// </summary>
        /// <param name="mR_std">Der Massenstrom in den Standardbedingungen in kg/h</param>
        /// <param name="vV1_std">Das spezifische Volumen in den Standardbedingungen in m³/kg</param>
        /// <param name="vV1">Das spezifische Volumen in kJ/kg</param>
        /// <returns>Der rechnerische Massenstrom in WS2012 benutzt wird, kg/h</returns>
        public static double mR(double mR_std, double vV1_std, double vV1, double Fq)
        {
            // mR scales linearly with both Fq and vV1_std/vV1; a vV1 of zero gives infinity.
            return mR_std * Fq * (vV1_std / vV1);
        }

        /// <summary>
        /// Formel 8	2017/2/16
        ///   
        ///     COP         = X35/X45
        /// </summary>
        /// <param name="Qo_Verdichter">Die Kälteleistung am Verdichter in W</param>
        /// <param name="Pel">Die elektrische Leistungsaufnahme in kW</param>
        /// <returns></returns>
        public static double COP(double Qo_Verdichter, double Pel)
        {
            return Qo_Verdichter / Pel;
        }

        /// <summary>
        /// Temperatur am Verdichtereintritt
        /// </summary>
        /// <param name="to">Die Temperatur am Verdampfer in °C</param>
        /// <param name="dtv1h">Die Überhitzung in Kelvin</param>
        /// <returns>Die Temperatur im Sauggasstrang in °C</returns>
        public static double tv1(double to, double dtv1h)
        {
            return to + dtv1h;
        }

        /// <summary>
        /// Temperatur am Verdichteraustritt
        /// </summary>
        /// <param name="refrigerant">Die Kältemittelbezeichnung (z.B. "R744")</param>
        /// <param name="pc">Verflüssigerdruck in bar</param>
        /// <param name="hv2">Verdichter-Austrittsenthalpie</param>
        /// <returns>Temperatur am Verdichteraustritt in °C</returns>
        public static double tv2(string refrigerant, double pc, double hv2)
        {
            // Pressure is converted from bar to pascal and the result from kelvin to °C, so hv2
            // must be in the units produced by hV2.
            return ReflibAny.ILK_F_Entha(refrigerant, pc * Math.Pow(10, 5), hv2) - CalculationManager.TemperatureOffset;
        }

        /// <summary>
        /// Formel 96	2017/2/16
        /// 
        ///     Qo_Verdichter= mR*(X30 - X33)
        /// </summary>
        /// <param name="mR">Der fiktive Massenstrom in kg/h</param>
        /// <param name="hV1">Die Enthalpie im Verdampfer in kJ/kg</param>
        /// <param name="hc2">Die spezifische Enthalpie am Verflüssigerausgang in kJ/kg</param>
        /// <returns>Die Kälteleistung am Verdichter in W</returns>
        public static double Qo_Verdichter(double mR, double hV1, double hc2)
        {
            // Capacity is mass flow times the enthalpy difference between suction and condenser
            // outlet; a liquid enthalpy above hV1 gives a negative value.
            return mR * (hV1 - hc2);
        }

        /// <summary>
        /// Formel 55	2017/2/16
        /// 
        ///     Qo_Verdampfer= mR*(X34 - X33)
        /// </summary>
        /// <param name="mR">Der fiktive Massenstrom in kg/h</param>
        /// <param name="ho2">Die Enthalpie am Verflüssigereintritt in kJ/kg</param>
        /// <param name="hc2">Die spezifische Enthalpie am Verflüssigereintritt In kJ/kg</param>
        /// <returns>Die Kälteleistung am Verdichter in W</returns>
        public static double Qo_Verdampfer(double mR, double ho2, double hc2)
        {
            return mR * (ho2 - hc2);
        }

        /// <summary>
        /// Berechnet Kälteleistung bei 0K / Calculate cooling capacity at 0K (kJ/kg)
        /// </summary>
        /// <param name="Qo">Kälteleistung / Cooling capacity (W)</param>
        /// <param name="hV1">Druck im Verdampfer / Evaporator pressure (bar)</param>
        /// <param name="hc2_std">Verflüssigerdruck / Condenser pressure (bar)</param>
        /// <param name="hc2u">Sättigungsflüssigkeit Enthalpie am Verflüssigereintritt, wird im Constructor Formula.SHGLZ berechnet / Saturated fluid enthalpy at condenser inlet, calculated in Formula.SHGLZ constructor (kJ/kg)</param>
        /// <returns>Kälteleistung bei 0K / Cooling capacity at 0K</returns>
        public static double Qo_Verdichter_0K(double Qo, double hV1, double hc2_std, double hc2u)
        {
            return Qo * ((hV1 - hc2_std) / (hV1 - hc2u));
        }

        /// <summary>
        /// Sättigungsflüssigkeit Enthalpie am Verflüssigereintritt / saturated fluid enthalpy at condenser inlet (J/(kg*°C))
        /// </summary>
        /// <param name="refrigerant">Kältemittelbezeichnung (z.B. "R744")</param>
        /// <param name="tc2_std">Kondensatortemperatur in Kondensator Standardbedingungen / Condenser temperature in condenser at standard conditions</param>
        /// <param name="dtc2u">Unterkühlung des Kondensators in Kelvin / Condenser supercooling in kelvin</param>
        public static double hc2u(string refrigerant, double tc2_std, double dtc2u)
        {
            // Saturated-liquid enthalpy at the subcooled temperature, e.g. tc2_std = 40 and dtc2u
            // = 5 gives the liquid enthalpy at 35 °C, in kJ/kg.
            return ReflibAny.ILK_h_L(refrigerant, (tc2_std - dtc2u) + CalculationManager.TemperatureOffset)/1000.0;
        }

        /// <summary>
        /// Die Enthalpie am Verdampfereintritt
        /// </summary>
        /// <param name="refrigerant">refrigerant</param>
        /// <param name="tc2_std">Condenser temperature at std conditions</param>
        /// <returns></returns>
        public static double hc2_std(string refrigerant, double tc2_std)
        {
            return ReflibAny.ILK_h_L(refrigerant, tc2_std + CalculationManager.TemperatureOffset)/1000.0;
        }

        /// <summary>
        /// Frequenzfaktor Kälteleistung / Frequency factor cooling capacity
        /// </summary>
        /// <param name="f">Frequenz in Hz</param>
        /// <param name="cq">Polynomkoeffizienten</param>
        public static double Fq(double f, double[] cq)
        {
            // Degree-6 polynomial in the frequency. cq needs at least seven entries, otherwise
            // this throws IndexOutOfRangeException.
            return cq[0] + (cq[1] * f) + (cq[2] * Math.Pow(f, 2)) + (cq[3] * Math.Pow(f, 3)) + (cq[4] * Math.Pow(f, 4)) + (cq[5] * Math.Pow(f, 5)) + (cq[6] * Math.Pow(f, 6));
        }

        /// <summary>
        /// Frequenzfaktor Leistungsaufnahme / Frequency factor power input / Formula 103
        /// </summary>
        public static double Fp(double f, double[] cp)
        {
            // Same degree-6 form as Fq, applied to the power coefficients, and it also needs seven
            // entries.
            return cp[0] + (cp[1] * f) + (cp[2] * Math.Pow(f, 2)) + (cp[3] * Math.Pow(f, 3)) + (cp[4] * Math.Pow(f, 4)) + (cp[5] * Math.Pow(f, 5)) + (cp[6] * Math.Pow(f, 6));
        }
        #endregion Formula 100 2017/2/16
    }
}
