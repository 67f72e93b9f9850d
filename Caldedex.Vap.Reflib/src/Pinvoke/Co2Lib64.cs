/*
 * Wraps the native CO2LIB64 property routines for R744 behind static methods that take plain
 * values and return one double or throw. Each wrapper passes its values by reference to one or two
 * native routines. Apart from ILK_pc, each call also passes the ISTOFF_EXACT selector. The wrapper
 * then compares the output with the -999 sentinel, and a match raises ReflibCalculationException
 * with the method name and inputs. Some wrappers chain calls, feeding a volume from VPTCO2 or
 * ILK_V_PT into HTVCO2. The only state shared between calls is the two ISTOFF fields.
 */
using Caldedex.Vap.Reflib.Exceptions;
using System.Runtime.InteropServices;

namespace Caldedex.Vap.Reflib.Pinvoke
{
    internal static class Co2Lib64
    {
        /// <summary>
        /// Every argument of the native entry points is passed by reference, inputs included, so
        /// the routines receive pointers and write results through the trailing output argument or
        /// arguments. ISTOFF is marshalled as a 16-bit integer.
        /// </summary>
        [DllImport("CO2LIB64.dll", EntryPoint = "PTVCO2", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void PTVCO2(ref double T, ref double V, [MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double PTV_CO2);
        
        /// <summary>
        /// As declared here, TPVCO2, VPTCO2 and VLPTCO2 take pressure first, while the T,V property
        /// routines take temperature first. Wrappers whose own parameters are ordered (t, p) must
        /// swap them when calling.
        /// </summary>
        [DllImport("CO2LIB64.dll", EntryPoint = "TPVCO2", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void TPVCO2(ref double P, ref double V, [MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double TPV_CO2);
        
        [DllImport("CO2LIB64.dll", EntryPoint = "VPTCO2", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void VPTCO2(ref double P, ref double T, [MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double VPT_CO2);
        
        [DllImport("CO2LIB64.dll", EntryPoint = "VLPTCO2", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void VLPTCO2(ref double P, ref double T, [MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double VPT_CO2);
        
        [DllImport("CO2LIB64.dll", EntryPoint = "HTVCO2", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void HTVCO2(ref double T, ref double V, [MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double HTV_CO2);
        
        [DllImport("CO2LIB64.dll", EntryPoint = "STVCO2", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void STVCO2(ref double T, ref double V, [MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double STV_CO2);
        
        [DllImport("CO2LIB64.dll", EntryPoint = "CPCO2", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void CPCO2(ref double T, ref double V, [MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double CP_CO2);
        
        [DllImport("CO2LIB64.dll", EntryPoint = "CVCO2", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void CVCO2(ref double T, ref double V, [MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double CV_CO2);
        
        /// <summary>
        /// TVPSCO2 and TVPHCO2 each produce two outputs, written to TA and then VA.
        /// </summary>
        [DllImport("CO2LIB64.dll", EntryPoint = "TVPSCO2", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void TVPSCO2(ref double P, ref double S, [MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double TA, ref double VA);
        
        [DllImport("CO2LIB64.dll", EntryPoint = "TVPHCO2", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void TVPHCO2(ref double P, ref double H, [MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double TA, ref double VA);
        
        [DllImport("CO2LIB64.dll", EntryPoint = "WTVCO2", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void WTVCO2(ref double T, ref double V, [MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double WTV_CO2);
        
        [DllImport("CO2LIB64.dll", EntryPoint = "KAPCO2", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void KAPCO2(ref double T, ref double V, [MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double XKAP_CO2);
        
        [DllImport("CO2LIB64.dll", EntryPoint = "ETACO2", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void ETACO2(ref double T, ref double V, [MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double ETA_CO2);
        
        [DllImport("CO2LIB64.dll", EntryPoint = "LAMCO2", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void LAMCO2(ref double T, ref double V, [MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double XLAM_CO2);
        
        [DllImport("CO2LIB64.dll", EntryPoint = "SIGCO2", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void SIGCO2(ref double T, [MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double SIG_CO2);
        
        /// <summary>
        /// KRITCO2 takes no ISTOFF selector and fills all four arguments.
        /// </summary>
        [DllImport("CO2LIB64.dll", EntryPoint = "KRITCO2", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern void KRITCO2(ref double PK, ref double VK, ref double TK, ref double XM);       
        

        /// <summary>
        /// Any output equal to this value is treated as a failed calculation. The comparison uses
        /// exact equality, which is reliable because -999 is exactly representable as a double.
        /// </summary>
        private const short RESULT_ERROR = -999;
        /// <summary>
        /// These are static fields rather than constants because they are passed by ref, and C#
        /// only allows that for variables. Any value the native code writes back stays in the field
        /// and is seen by later calls.
        /// </summary>
        private static short ISTOFF_FAST = 99;
        private static short ISTOFF_EXACT = 98;

        /// <summary>
        /// CO2-Liquid enthalpy function
        /// </summary>
        /// <param name="to">temperature °C</param>
        /// <param name="po">pressure bar</param>
        /// <returns></returns>
        public static double ILK_h_V(double to, double po)
        {
            // Both outputs start at 0; if VPTCO2 fails, vo holds -999 and the error is thrown
            // before HTVCO2 is called.
            double vo = 0;
            double ho = 0;
            // The native order is pressure then temperature, the reverse of this method's
            // parameters.
            VPTCO2(ref po, ref to, ref ISTOFF_EXACT, ref vo);
            if (vo == RESULT_ERROR)
                throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel=R744, To={1}, Po={2}", "ILK_h_V", to, po));
            // The volume just computed at (to, po) is used as the state for the enthalpy. Both
            // stages raise the same message, so the exception does not say which call failed.
            HTVCO2(ref to, ref vo, ref ISTOFF_EXACT, ref ho);
            if (ho != RESULT_ERROR)
                return ho;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel=R744, To={1}, Po={2}", "ILK_h_V", to, po));
        }

        /// <summary>
        /// CO2-Liquid spec volume function
        /// </summary>
        /// <param name="to">temperature °C</param>
        /// <param name="po">pressure bar</param>
        /// <returns></returns>
        public static double ILK_V_V(double to, double po)
        {
            double vo = 0;

            // The volume is returned directly, so this is the first stage of ILK_h_V on its own.
            VPTCO2(ref po, ref to, ref ISTOFF_EXACT, ref vo);
            if (vo != RESULT_ERROR)
                return vo;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel=R744, To={1}, Po={2}", "ILK_V_V", to, po));
        }

        /// <summary>
        /// CO2-boiling temperature function
        /// </summary>
        /// <param name="p">pressure bar</param>
        /// <returns></returns>
        public static double ILK_t_B(double p)
        {
            double tb = 0;
            // A volume of -1 is passed, the value that ILK_t_D's documentation describes as 'not
            // given'.
            double v = -1;
            TPVCO2(ref p, ref v, ref ISTOFF_EXACT, ref tb);
            if (tb != RESULT_ERROR)
                return tb;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel=R744, P={1}", "ILK_t_B", p));
        }

        /// <summary>
        /// CO2-dew pressure function
        /// </summary>
        /// <param name="tc"> Condensing Temperature °C</param>
        /// <returns></returns>
        public static double ILK_p_D(double tc)
        {
            double pd = 0;
            double v = -1;
            // The same -1 volume convention as ILK_t_B is used, here for PTVCO2 with temperature
            // in the first slot.
            PTVCO2(ref tc, ref v, ref ISTOFF_EXACT, ref pd);
            if (pd != RESULT_ERROR)
                return pd;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel=R744, Tc={1}", "ILK_p_D", tc));
        }

        /// <summary>
        /// CO2-dew temperature function
        /// </summary>
        /// <param name="p">pressure bar</param>
        /// <param name="v">R744 specific volume m³/kg | set v=-1 if value not given</param>
        /// <returns></returns>
        public static double ILK_t_D(double p, double v = -1)
        {
            double td = 0;
            // The default v = -1 gives the same call as ILK_t_B. When a volume is supplied, it
            // also appears in the error message.
            TPVCO2(ref p, ref v, ref ISTOFF_EXACT, ref td);
            if (td != RESULT_ERROR)
                return td;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel=R744, P={1}, V={2}", "ILK_t_D", p, v));
        }

        /// <summary>
        /// CO2-critical pressure function
        /// </summary>
        /// <returns></returns>
        public static double ILK_pc()
        {
            double pc = 0;
            double vc = 0;
            double tc = 0;
            double m = 0;

            // Only pc is checked against the sentinel and returned, and the other three outputs
            // are discarded.
            KRITCO2(ref pc, ref vc, ref tc, ref m);
            if (pc != RESULT_ERROR)
                return pc;

            // The message carries no input values because the method takes none.
            throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_pc. Parameter: Kältemittel=R744");
        }

        /// <summary>
        /// CO2-Liquid enthalpy (at tc2 and at vc2u) function
        /// </summary>
        /// <param name="tc2">temperature °C</param>
        /// <param name="vc2u">specific volume m³/kg</param>
        /// <returns></returns>
        public static double ILK_h_V_v(double tc2, double vc2u)
        {
            double ho2 = 0;
            // This makes the same HTVCO2 call as ILK_h_Tv, and the two differ only in the method
            // name written into the error message.
            HTVCO2(ref tc2, ref vc2u, ref ISTOFF_EXACT, ref ho2);
            if (ho2 != RESULT_ERROR)
                return ho2;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel=R744, Tc2={1}, Vc2u={2}", "ILK_h_V_v", tc2, vc2u));
        }

        /// <summary>
        /// CO2-specific volume function
        /// </summary>
        /// <param name="t">temperature °C</param>
        /// <param name="p">pressure bar</param>
        /// <returns></returns>
        public static double ILK_V_PT(double t, double p)
        {
            double v = 0;
            VPTCO2(ref p, ref t, ref ISTOFF_EXACT, ref v);
            if (v != RESULT_ERROR)
                return v;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel=R744, T={1}, P={2}", "ILK_V_PT", t, p));
        }

        /// <summary>
        /// CO2-specific volume of superheated vapour (at temp't) Function
        /// </summary>
        /// <param name="tc2">temperature °C</param>
        /// <param name="pHD">pressure bar</param>
        /// <returns></returns>
        public static double ILK_V_LPT(double tc2, double pHD)
        {
            double vo2 = 0;
            // This uses VLPTCO2 instead of VPTCO2 with the same layout, so pressure goes first and
            // temperature second.
            VLPTCO2(ref pHD, ref tc2, ref ISTOFF_EXACT, ref vo2);
            if (vo2 != RESULT_ERROR)
                return vo2;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel=R744, Tc2={1}, Phd={2}", "ILK_V_LPT", tc2, pHD));
        }

        /// <summary>
        /// CO2-liquied enthalpy function
        /// </summary>
        /// <param name="tc2">condensing temperature °C</param>
        /// <returns></returns>
        public static double ILK_h_L(double tc2)
        {
            double ho2 = 0;
            // The local named p fills the volume slot of HTVCO2, and -1 is passed there, as
            // ILK_t_B does for TPVCO2.
            double p = -1;
            HTVCO2(ref tc2, ref p, ref ISTOFF_EXACT, ref ho2);
            if (ho2 != RESULT_ERROR)
                return ho2;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel=R744, Tc2={1}", "ILK_h_L", tc2));
        }

        /// <summary>
        /// CO2-Liquid enthalpy (at tc2 and at v) function
        /// </summary>
        /// <param name="tc2">temperature °C</param>
        /// <param name="v">specific volume m³/kg</param>
        /// <returns></returns>
        public static double ILK_h_Tv(double tc2, double v)
        {
            double ho2 = 0;
            HTVCO2(ref tc2, ref v, ref ISTOFF_EXACT, ref  ho2);
            if (ho2 != RESULT_ERROR)
                return ho2;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel=R744, Tc2={1}, V={2}", "ILK_h_Tv", tc2, v));
        }

        /// <summary>
        /// R744-Liquid enthalpy function
        /// </summary>
        /// <param name="refrigerant">refrigerant (not used; fixed value 744)</param>
        /// <param name="t">temperature °C</param>
        /// <param name="p">pressure bar</param>
        /// <returns></returns>
        public static double ILK_h_Tp(string refrigerant, double t, double p)
        {
            double ho2 = 0;
            // The refrigerant argument is never read. ILK_V_PT throws its own exception on
            // failure, so a bad volume is reported under ILK_V_PT rather than ILK_h_Tp. Together
            // with the HTVCO2 call below, this performs the same two native calls as ILK_h_V for
            // the same inputs.
            double v = ILK_V_PT(t, p);

            HTVCO2(ref t, ref v, ref ISTOFF_EXACT, ref ho2);
            if (ho2 != RESULT_ERROR)
                return ho2;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel=R744, T={1}, P={2}", "ILK_h_Tp", t, p));
        }

        /// <summary>
        /// R744 temperature from enthalpy Function
        /// </summary>
        /// <param name="refrigerant">compare refrigerant</param>
        /// <param name="p">pressure bar</param>
        /// <param name="h">enthalpy J/kg</param>
        /// <returns></returns>
        public static double ILK_T_ph(string refrigerant, double p, double h)
        {
            double ho = 0;
            double to = -1;
            // TVPHCO2 writes TA into ho, which is the value returned, and VA into to, which is
            // dropped. The -1 in to is overwritten or ignored as an output slot, and refrigerant
            // is not read.
            TVPHCO2(ref p, ref h, ref ISTOFF_EXACT, ref ho, ref to);

            // Only the TA output is compared with the sentinel, so the VA result is never checked.
            if (ho != RESULT_ERROR)
                return ho;

            // The message lists H before P, the reverse of the parameter order.
            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel=R744, H={1}, P={2}", "ILK_T_ph", h, p));
        }
    }
}
