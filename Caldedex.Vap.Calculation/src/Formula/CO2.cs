namespace Caldedex.Vap.Calculation.Formula
{
    using NCalc;
    using Reflib;
    using Runtime.BLL.Base.AppHost;
    using Runtime.DAL.Base;
    using Runtime.DAL.Objects.Misc;
    using System;

    using Caldedex.Vap.Calculation.Exceptions;
    using Caldedex.Vap.Runtime.DAL.Objects.Article;
    using Caldedex.Vap.Runtime.DAL.Objects.Vap;
    using System.Linq;

    /// <summary>
    /// Contains enthropical formulas for the calculation of the equipment for a refrigeration plant using CO2.
    /// </summary>
    public class CO2
    {
        /// <summary>
        /// Calculate the optimum high-side pressure (Point 2 in h,log p diagram) using Tg' and t0
        /// </summary>
        /// <param name="tg2">The heat outlet temperature of the gas coolder (Point 2 in h,log p diagram)</param>
        /// <param name="t0">Evaporation temperature (Point 1 in h,log p diagram)</param>
        /// <returns>Optimum outlet pressure of the gas coolant.</returns>
        public static double pHD_opt(double tg2, double t0)
        {
            // Linear in tg2 with a slope and intercept that both depend on t0. Example: t0 = -10,
            // tg2 = 35 gives (2.778 + 0.157) * 35 + (-3.81 - 9.34) = 102.725 - 13.15 = 89.575.
            // tg2_opt solves this same relation for tg2, so the two constant sets must be changed
            // together.
            return (2.778 - (0.0157 * t0)) * tg2 + ((0.381 * t0) - 9.34);
        }

        /// <summary>
        /// Calculate the optimum high-side pressure (Point 2 in h,log p diagram) using Tg' and t0
        /// </summary>
        /// <param name="formula">The formula to use for calculation (if not given the default one is used).</param>
        /// <param name="tg2">The heat outlet temperature of the gas coolder (Point 2 in h,log p diagram)</param>
        /// <param name="t0">Evaporation temperature (Point 1 in h,log p diagram)</param>
        /// <returns>Optimum outlet pressure of the gas coolant.</returns>
        public static double pHD_opt(Runtime.DAL.Objects.Misc.Formula formula, double tg2, double t0)
        {
            // A null formula gives 0.0 rather than an exception, so callers must treat 0.0 as "no
            // value".
            if(formula != null)
            {
                string f = formula.Value;

                // Both names must appear in the stored formula text; otherwise evaluation would
                // run with an unbound parameter.
                if(!formula.HasParameters("t0", "tga"))
                {
                    throw new CalculationException("Missing formula parameter for pHDopt. Please check assigned formula.");
                }

                // The names are wrapped in brackets so that NCalc reads them as parameters. "t0"
                // is replaced before "tga", and neither name contains the other, so neither
                // replacement touches the result of the other.
                f = f.Replace("t0", "[t0]");
                f = f.Replace("tga", "[tga]");
                // Decimal commas are turned into points so that NCalc parses them as numbers. As a
                // side effect, any comma used to separate function arguments is also replaced.
                f = f.Replace(",", ".");
                
                // A new expression is parsed on every call, and nothing is cached.
                Expression e = new Expression(f);
                e.Parameters["t0"] = t0;
                e.Parameters["tga"] = tg2;

                // The direct cast assumes that NCalc returns a boxed double. An integer-only
                // formula may yield another numeric type and make this cast throw.
                return (double)e.Evaluate();
            }

            // Reached only when formula is null.
            return 0.0;
        }

        /// <summary>
        /// Calculate the optimum heat outlet temperature of the gas cooler using the optimum high-side pressure and t0
        /// </summary>
        /// <param name="pHD">The optimum high-side pressure</param>
        /// <param name="t0">Evaporation temperature (Point 1 in h,log p diagram)</param>
        /// <returns>Optimum heat outlet temperature of the gas cooler</returns>
        public static double tg2_opt(double pHD, double t0)
        {
            // Inverse of pHD_opt(tg2, t0) for the same t0. Example: pHD = 89.575, t0 = -10 gives
            // (89.575 + 3.81 + 9.34) / 2.935 = 35.
            return ((pHD - (0.381 * t0)) + 9.34) / (2.778 - (0.0157 * t0));
        }

        /// <summary>
        /// Calculate the heat outlet temperature of the gas cooler (Point 2 in h,log p diagram) from <i>tc2std</i> and <i>dtc2u</i>
        /// </summary>
        /// <param name="tc2_std">Std. Kondensationstemperatur ohne Unterkühlung (Point 2 in h,log p diagram)</param>
        /// <param name="dtc2u">Unterkühlung</param>
        /// <returns>Heat outlet temperature of gas cooler.</returns>
		public static double tg2(double tc2_std, double dtc2u)
        {
            // Subcooling is subtracted from the std. condensing temperature. Example: 40 - 5 = 35.
            return tc2_std - dtc2u;
        }

        /// <summary>
        /// Calculate the low-side pressure (Point 1 in h,log p diagram) from <i>To</i>.
        /// </summary>
        /// <param name="refrigerant">Das Kältemittel.</param>
        /// <param name="to">Final evaporation temperature (Point 1 in h,log p diagram)</param>
        /// <returns>Low-side pressure in bar</returns>
        public static double po(String refrigerant, double to)
        {
            // The refrigerant library works in Kelvin and Pascal. Its Celsius input is shifted by
            // TemperatureOffset, and its Pa result is divided by 1e5 to give bar.
            double p = ReflibAny.ILK_p_D(refrigerant, to + CalculationManager.TemperatureOffset);

            return p / Math.Pow(10.0, 5);
        }

        /// <summary>
        /// Calculate the high-side pressure (Point 2 in h,log p diagram) from <i>Tc</i>.
        /// </summary>
        /// <param name="refrigerant">The refrigerant</param>
        /// <param name="tc">Condensing temperature in °C</param>
        /// <returns>High-side pressure in bar</returns>
        public static double pHD(String refrigerant, double tc)
        {
            // The same dew-point lookup as po; pHD and po differ only in their meaning.
            return po(refrigerant, tc);
        }

        /// <summary>
        /// Calculate the evaporation temperature (Point 1 in h,log p diagram) from <i>po</i>.
        /// </summary>
        /// <param name="refrigerant">The refrigerant</param>
        /// <param name="p">Evaporation pressure (Point 1 in h,log p diagram) in bar</param>
        /// <returns>Evaporation temperature (Point 1 in h,log p diagram) in °C</returns>
		public static double t(String refrigerant, double p)
        {
            // At or below 5.2 bar, no lookup is done and double.MinValue is returned as a
            // sentinel. Callers comparing against this value get "colder than anything".
            if (p <= 5.2)
            {
                return double.MinValue;
            }

            // Bar to Pa for the library. The Kelvin result is shifted back to °C below.
            double t = ReflibAny.ILK_t_D(refrigerant, p * Math.Pow(10.0, 5));

            return t - CalculationManager.TemperatureOffset;
        }

        /// <summary>
        /// Calculate the final evaporation temperature (Point 1 in h,log p diagram) from <i>To</i> and <i>dT_o2</i>
        /// </summary>
        /// <param name="to">Evaporation temperature (Point 1 in h,log p diagram)</param>
        /// <param name="dto2h">Additional overheating</param>
        public static double to2(double to, double dto2h)
        {
            return to + dto2h;
        }

        /// <summary>
        /// Calculate the overheating in relation to the preset air inlet temperature using the evaporation temperature and the temperature.
        /// </summary>
        /// <param name="to">Evaporation temperature (Point 1 in h,log p diagram)</param>
        /// <param name="tV1">Suction gas temperature</param>
        public static double dto2h100P(double to, double tV1)
        {
            // Example: tV1 = 0, to = -10 gives 10 K of superheat.
            return tV1 - to; //(10) Berechnung DTo2h bei 100% PL mit tV1 = t0 + DTo2h;
        }

        /// <summary>
        /// Determine the enthalpy value of refrigerant at Point 2
        /// </summary>
        /// <param name="refrigerant">Das Kältemittel.</param>
        /// <param name="pHD">Optimum outlet pressure of the gas coolant</param>
        /// <param name="tg2">Heat outlet temperature of the gas cooler</param>
        public static double hc2(String refrigerant, double tg2, double pHD)
        {
            // The library returns J/kg, and dividing by 1000 gives kJ/kg. Every enthalpy helper
            // here follows this convention.
            double h = ReflibAny.ILK_h_V(refrigerant, tg2 + CalculationManager.TemperatureOffset, pHD * Math.Pow(10.0, 5));

			return h / 1000.0;
        }

        /// <summary>
        /// Determine the enthalpy value of refrigerant at Point 1
        /// </summary>
        /// <param name="refrigerant">Das Kältemittel.</param>
        /// <param name="to2">The final evaporation temperature.</param>
        /// <param name="po">The evaporation pressure.</param>
        public static double ho2(String refrigerant, double to2, double po)
        {
            double h = ReflibAny.ILK_h_V(refrigerant, to2 + CalculationManager.TemperatureOffset, po * Math.Pow(10.0, 5));

			return h / 1000.0;
        }

        /// <summary>
        /// Determine the enthalpy value of refrigerant at Point 3
        /// </summary>
        /// <param name="refrigerant">Das Kältemittel.</param>
        /// <param name="po">Evaporation pressure in bar</param>
        /// <param name="tV1">Suction gas temperature in °C</param>
		public static double hV1(String refrigerant, double po, double tV1)
        {
            double h = ReflibAny.ILK_h_V(refrigerant, tV1 + CalculationManager.TemperatureOffset, po * Math.Pow(10.0, 5));

			return h / 1000.0;
        }

        /// <summary>
        /// Determine the specific volume value of refrigerant at Point 3
        /// </summary>
        /// <param name="refrigerant">Das Kältemittel.</param>
        /// <param name="po">Evaporation pressure in bar</param>
        /// <param name="tV1">Suction gas temperature in °C</param>
        public static double vV1(String refrigerant, double po, double tV1)
        {
            // Returned as the library gives it, with no unit scaling, unlike the enthalpies.
            double v = ReflibAny.ILK_V_V(refrigerant, tV1 + CalculationManager.TemperatureOffset, po * Math.Pow(10.0, 5));

			return v;
        }

        /// <summary>
        /// Calculate the COP from <i>Qo_V</i> and <i>Pel</i>.
        /// </summary>
        /// <param name="Qo_Verdichter">Vapor capacity in kW</param>
        /// <param name="Pel">Power Consumption in kW</param>
        /// <returns>COP</returns>
        public static double COP(double Qo_Verdichter, double Pel)
        {
            // No guard on Pel, so Pel = 0 gives Infinity or NaN. Example: 10 kW / 4 kW = 2.5.
            return Qo_Verdichter / Pel;
        }

        /// <summary>
        /// Determine the critical pressure of the refrigerant
        /// </summary>
        /// <param name="refrigerant">Das Kältemittel.</param>
        /// <returns>Critical pressure in bar</returns>
        public static double pKrit(String refrigerant)
        {
            // Critical pressure comes in Pa and is returned in bar.
            double p = ReflibAny.ILK_pc(refrigerant);

            return p / Math.Pow(10.0, 5);
        }

        /// <summary>
        /// Calculate the suction gas temperature from the evaporation temperature and the overheating
        /// </summary>
        /// <param name="to">Evaporation temperature (Point 1 in h,log p diagram)</param>
        /// <param name="dtv1h">Overheating</param>
        /// <returns>Suction gas temperature</returns>
        public static double tv1(double to, double dtv1h)
        {
            return to + dtv1h;
        }

        /// <summary>
        /// Calculate the enthalpy value of liquid refrigerant at Point 3 without subcooling
        /// </summary>
        /// <param name="refrigerant">Das Kältemittel.</param>
        /// <param name="p">Evaporation pressure in bar</param>
        /// <param name="t">Suction gas temperature in °C</param>
        public static double hTp(String refrigerant, double p, double t)
        {
            double h = ReflibAny.ILK_h_Tp(refrigerant, t + CalculationManager.TemperatureOffset, p * Math.Pow(10.0, 5));

			return h / 1000.0;
        }

        /// <summary>
        /// Calculate the enthalpy value of refrigerant from temperature and specific volume
        /// </summary>
        /// <param name="refrigerant">Das Kältemittel.</param>
        /// <param name="t">Temperature in °C</param>
        /// <param name="v">Specific volume</param>
        /// <returns>Enthalpy in kJ/kg</returns>
        public static double hTv(String refrigerant, double t, double v)
        {
            double h = ReflibAny.ILK_h_Tv(refrigerant, t + CalculationManager.TemperatureOffset, v);

            return h / 1000.0;
        }

        /// <summary>
        /// Calculate the enthalpy value of liquid refrigerant
        /// </summary>
        /// <param name="refrigerant">Das Kältemittel.</param>
        /// <param name="t">Temperature in °C</param>
        /// <returns>Enthalpy in kJ/kg</returns>
        public static double hL(String refrigerant, double t)
        {
            double h = ReflibAny.ILK_h_L(refrigerant, t + CalculationManager.TemperatureOffset);

            return h / 1000.0;
        }

        /// <summary>
        /// Calculate the specific volume value of refrigerant
        /// </summary>
        /// <param name="refrigerant">Das Kältemittel.</param>
        /// <param name="p">Evaporation pressure in bar</param>
        /// <param name="t">Suction gas temperature in °C</param>
        public static double v(String refrigerant, double p, double t)
        {
            double v = ReflibAny.ILK_V_PT(refrigerant, t + CalculationManager.TemperatureOffset, p * Math.Pow(10.0, 5));

			return v;
        }

        /// <param name="refrigerant">Das Kältemittel.</param>
        /// <param name="p">Evaporation pressure in bar</param>
        /// <param name="t">Suction gas temperature in °C</param>
        public static double vL(String refrigerant, double p, double t)
        {
            return ReflibAny.ILK_V_LPT(refrigerant, t + CalculationManager.TemperatureOffset, p * Math.Pow(10.0, 5));
        }

        /// <summary>
        /// Calculate the vapor capacity in kW
        /// </summary>
        /// <param name="mR">Refrigerant mass flow in kg/s</param>
        /// <param name="hV1">Enthalpy value of refrigerant at Point 3</param>
        /// <param name="hc2">Enthalpy value of refrigerant at Point 2</param>
        public static double Qo_Verdichter(double mR, double hV1, double hc2)
        {
            // Example: mR = 0.1 kg/s, hV1 = 430 kJ/kg, hc2 = 250 kJ/kg gives 18 kW.
            return mR * (hV1 - hc2);
        }

        /// <summary>
        /// Calculate the evaporator capacity in kW
        /// </summary>
        /// <param name="mR">Refrigerant mass flow in kg/s</param>
        /// <param name="ho2">Enthalpy value of refrigerant at Point 1</param>
        /// <param name="hc2">Enthalpy value of refrigerant at Point 2</param>
        public static double Qo_Verdampfer(double mR, double ho2, double hc2)
        {
            return mR * (ho2 - hc2);
        }

        /// <summary>
        /// Korrigierte Kälteleistung bei 0 K Überhitzung mit hV1 und hV1std
        /// </summary>
        public static double Qo_Verdichter_0K(double Qo, double hV1, double hc2_std, double hc2u)
        {
            // Scales Qo by the ratio of two enthalpy differences. If hV1 equals hc2u, the result
            // is Infinity or NaN.
            return Qo * ((hV1 - hc2_std) / (hV1 - hc2u));
        }


        /// <summary>
        /// The temperature passed to the library is tc2_std minus dtc2u, the same as tg2(tc2_std,
        /// dtc2u), shifted to Kelvin.
        /// </summary>
        public static double hc2u(String refrigerant, double tc2_std, double dtc2u, double vc2u)
        {
            // The result is an enthalpy despite the variable name, and it is converted from J/kg
            // to kJ/kg.
            double v = ReflibAny.ILK_h_V_v(refrigerant, (tc2_std - dtc2u) + CalculationManager.TemperatureOffset, vc2u);

			return v / 1000.0;
        }

        /// <summary>
        /// The temperature here is tc2_std minus dto2h, not minus dtc2u as in hc2u.
        /// </summary>
        public static double vc2u(String refrigerant, double pHD, double tc2_std, double dto2h)
        {
            double v = ReflibAny.ILK_V_LPT(refrigerant, (tc2_std - dto2h) + CalculationManager.TemperatureOffset, pHD * Math.Pow(10.0, 5));

			return v;
        }

        /// <summary>
        /// Saturated liquid enthalpy at tc2_std, in kJ/kg.
        /// </summary>
        public static double hc2_std(String refrigerant, double tc2_std)
        {
            double h = ReflibAny.ILK_h_L(refrigerant, (tc2_std + CalculationManager.TemperatureOffset));

			return h / 1000.0;
        }

        /// <param name="refrigerant"></param>
        /// <param name="p">bar</param>
        /// <param name="h">kJ/kgK</param>
        /// <returns>°C</returns>
        public static double t(string refrigerant, double p, double h)
        {
            // Inputs are converted to library units, bar to Pa and kJ to J, and the Kelvin result
            // is shifted back to °C.
            double t = ReflibAny.ILK_T_ph(refrigerant, p * Math.Pow(10.0, 5), h * 1000);

            return t - CalculationManager.TemperatureOffset;
        }
    }
}
