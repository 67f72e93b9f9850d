/*
 * Wraps the native CO2 property routines of CO2LIB32.dll for refrigerant R744 behind static
 * methods that each return one double. Each wrapper copies its inputs into locals or ref
 * parameters, calls one native routine with the shared ISTOFF_EXACT selector, and reads the result
 * that the routine writes into its last ref argument. ILK_h_V and ILK_h_Tp chain two lookups,
 * feeding a specific volume into HTVCO2. The native routines signal failure by writing -999 into
 * the output, and every wrapper turns that value into a ReflibCalculationException that carries
 * the inputs.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Caldedex.Vap.Reflib.Exceptions;

namespace Caldedex.Vap.Reflib
{
    /// <summary>
    /// Contains access to CO2LIB32.DLL. Marshalling and Calling Convention have been checked and confirmed.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("ReSharper", "IdentifierTypo")]
    internal static class Co2Lib32
    {
        /// <summary>
        /// Sentinel that the native routines write into their output on failure. Each wrapper tests
        /// Math.Abs(x - RESULT_ERROR) &lt; double.Epsilon. Because double.Epsilon is the smallest
        /// positive double, the test only holds when the output is exactly -999.0, so a result of
        /// -998.9999 is returned as a normal value.
        /// </summary>
        private const short RESULT_ERROR = -999;

        /// <summary>
        /// Selector values for the ISTOFF argument. They are mutable static fields rather than
        /// constants because C# can pass a variable by ref but not a const, nor a readonly field
        /// outside a constructor. Any value the native code writes back into them is therefore seen
        /// by later calls. Every wrapper below passes ISTOFF_EXACT.
        /// </summary>
        private static short ISTOFF_FAST = 99;
        private static short ISTOFF_EXACT = 98;



        /// <summary>
        /// Every entry point uses stdcall and takes all arguments by reference, so the DLL receives
        /// pointers to doubles and to a 16-bit short and writes its result through the last
        /// pointer. PTVCO2 takes T and V and fills PTV_CO2.
        /// </summary>
        [DllImport("CO2LIB32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void PTVCO2(
            ref double T,
            ref double V,
            [MarshalAs(UnmanagedType.I2)] ref short ISTOFF,
            ref double PTV_CO2);
        
        /// <summary>
        /// TPVCO2 takes P and V. ILK_t_B, and ILK_t_D with its default, pass -1 as V.
        /// </summary>
        [DllImport("CO2LIB32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void TPVCO2(
            ref double P,
            ref double V,
            [MarshalAs(UnmanagedType.I2)] ref short ISTOFF,
            ref double TPV_CO2);
        
        /// <summary>
        /// VPTCO2 takes P before T, so wrappers that receive temperature first swap the order at
        /// the call.
        /// </summary>
        [DllImport("CO2LIB32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void VPTCO2(
            ref double P,
            ref double T,
            [MarshalAs(UnmanagedType.I2)] ref short ISTOFF,
            ref double VPT_CO2);

        /// <summary>
        /// Same parameter order as VPTCO2. It is reached only through ILK_V_LPT.
        /// </summary>
        [DllImport("CO2LIB32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void VLPTCO2(
            ref double P,
            ref double T,
            [MarshalAs(UnmanagedType.I2)] ref short ISTOFF,
            ref double VPT_CO2);
        
        [DllImport("CO2LIB32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void HTVCO2(
            ref double T,
            ref double V,
            [MarshalAs(UnmanagedType.I2)] ref short ISTOFF,
            ref double HTV_CO2);
        
        [DllImport("CO2LIB32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void STVCO2(
            ref double T,
            ref double V,
            [MarshalAs(UnmanagedType.I2)] ref short ISTOFF,
            ref double STV_CO2);
        
        [DllImport("CO2LIB32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void CPCO2(
            ref double T,
            ref double V,
            [MarshalAs(UnmanagedType.I2)] ref short ISTOFF,
            ref double CP_CO2);
        
        [DllImport("CO2LIB32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void CVCO2(
            ref double T,
            ref double V,
            [MarshalAs(UnmanagedType.I2)] ref short ISTOFF,
            ref double CV_CO2);
        
        /// <summary>
        /// TVPSCO2 and TVPHCO2 fill two outputs, TA and VA, in that order after the selector.
        /// </summary>
        [DllImport("CO2LIB32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void TVPSCO2(
            ref double P,
            ref double S,
            [MarshalAs(UnmanagedType.I2)] ref short ISTOFF,
            ref double TA,
            ref double VA);

        [DllImport("CO2LIB32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void TVPHCO2(
            ref double P,
            ref double H,
            [MarshalAs(UnmanagedType.I2)] ref short ISTOFF,
            ref double TA,
            ref double VA);

        [DllImport("CO2LIB32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void WTVCO2(
            ref double T,
            ref double V,
            [MarshalAs(UnmanagedType.I2)] ref short ISTOFF,
            ref double WTV_CO2);
        
        [DllImport("CO2LIB32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void KAPCO2(
            ref double T,
            ref double V,
            [MarshalAs(UnmanagedType.I2)] ref short ISTOFF,
            ref double XKAP_CO2);
        
        [DllImport("CO2LIB32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void ETACO2(
            ref double T,
            ref double V,
            [MarshalAs(UnmanagedType.I2)] ref short ISTOFF,
            ref double ETA_CO2);
        
        [DllImport("CO2LIB32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void LAMCO2(
            ref double T,
            ref double V,
            [MarshalAs(UnmanagedType.I2)] ref short ISTOFF,
            ref double XLAM_CO2);
        
        /// <summary>
        /// SIGCO2 takes only a temperature and the selector, with no volume.
        /// </summary>
        [DllImport("CO2LIB32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void SIGCO2(
            ref double T,
            [MarshalAs(UnmanagedType.I2)] ref short ISTOFF,
            ref double SIG_CO2);

        /// <summary>
        /// KRITCO2 takes no selector and fills four outputs. ILK_pc reads only the first.
        /// </summary>
        [DllImport("CO2LIB32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void KRITCO2(
            ref double PK,
            ref double VK,
            ref double TK,
            ref double XM);



        /// <summary>
        /// Gets the specific volume at po and to from VPTCO2 into ilk, then passes that volume with
        /// to into HTVCO2 and returns hgas. Both steps produce the same message on failure, so the
        /// text does not show which of the two calls failed.
        /// </summary>
        public static double ILK_h_V(double to, double po)
        {
            double ilk = 0;
            double hgas = 0;
            // A failed volume lookup (-999) is reported before the enthalpy call, which would read
            // a negative volume as a saturation request.
            VPTCO2(ref po, ref to, ref ISTOFF_EXACT, ref ilk);
            if (Math.Abs(ilk - RESULT_ERROR) < double.Epsilon)
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_h_V)}. " +
                        $"Parameter: Kältemittel=R744, To={to}, Po={po}");
            HTVCO2(ref to, ref ilk, ref ISTOFF_EXACT, ref hgas);   // Unter der Bedingung der stets unterkuehlten Fluessigkeit

            if (Math.Abs(hgas - RESULT_ERROR) < double.Epsilon)
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_h_V)}. " +
                        $"Parameter: Kältemittel=R744, To={to}, Po={po}");

            return hgas;
        }

        /// <summary>
        /// Makes one VPTCO2 call with po placed before to, because the native routine expects
        /// pressure first even though this method lists temperature first.
        /// </summary>
        public static double ILK_V_V(double to, double po)
        {
            double vGas = 0;
            VPTCO2(ref po, ref to, ref ISTOFF_EXACT, ref vGas);

            if (Math.Abs(vGas - RESULT_ERROR) < double.Epsilon)
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_V_V)}. " +
                        $"Parameter: Kältemittel=R744, To={to}, Po={po}");

            return vGas;
        }

        /// <summary>
        /// Passes p with a volume of -1 to TPVCO2 and returns its single output.
        /// </summary>
        public static double ILK_t_B(double p)
        {
            double blp = 0;
            double so = -1;
            TPVCO2(ref p, ref so, ref ISTOFF_EXACT, ref blp);

            if (Math.Abs(blp - RESULT_ERROR) < double.Epsilon)
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_t_B)}. " +
                        $"Parameter: Kältemittel=R744, P={p}");

            return blp;
        }

        /// <summary>
        /// Passes tc with a volume of -1 to PTVCO2 and returns its single output.
        /// </summary>
        public static double ILK_p_D(double tc)
        {
            double ilk = 0;
            double p = -1;
            PTVCO2(ref tc, ref p, ref ISTOFF_EXACT, ref ilk);

            if (Math.Abs(ilk - RESULT_ERROR) < double.Epsilon)
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_p_D)}. " +
                        $"Parameter: Kältemittel=R744, Tc={tc}");

            return ilk;
        }

        // Lib-Methode mißverständlich benannt. Liefert den Sättigungsdruck als Funktion von t 
        public static double ILK_t_D(double p, double v = -1)
        {
            // Unlike ILK_t_B, this method lets the caller supply the volume. With the default v =
            // -1 it makes exactly the same TPVCO2 call as ILK_t_B.
            double value = 0;
            TPVCO2(ref p, ref v, ref ISTOFF_EXACT, ref value);

            if (Math.Abs(value - RESULT_ERROR) < double.Epsilon)
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_t_D)}. " +
                        $"Parameter: Kältemittel=R744, P={p}, V={v}");

            return value;
        }

        /// <summary>
        /// KRITCO2 fills its four outputs in the order PK, VK, TK, XM. The local pc is bound to PK,
        /// and pk, vk and tk receive VK, TK and XM, which are discarded. Only pc is checked against
        /// the sentinel and returned.
        /// </summary>
        public static double ILK_pc()
        {
            double pc = 0;
            double pk = 0;
            double vk = 0;
            double tk = 0;
            KRITCO2(ref pc, ref pk, ref vk, ref tk);
            if (Math.Abs(pc - RESULT_ERROR) < Double.Epsilon)
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_pc)}. " +
                        $"Parameter: Kältemittel=R744");
            return pc;
        }

        /// <summary>
        /// A direct HTVCO2 call with the caller's volume. It makes the same call as ILK_h_Tv and
        /// differs only in its error message.
        /// </summary>
        public static double ILK_h_V_v(double tc2, double vc2u)
        {

            double h = 0;
            HTVCO2(ref tc2, ref vc2u, ref ISTOFF_EXACT, ref h);

            if (Math.Abs(h - RESULT_ERROR) < double.Epsilon)
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_h_V_v)}. " +
                        $"Parameter: Kältemittel=R744, Tc2={tc2}, Vc2u={vc2u}");

            return h;
        }

        /// <summary>
        /// The same VPTCO2 call as ILK_V_V, with its own method name and parameter labels in the
        /// error text.
        /// </summary>
        public static double ILK_V_PT(double t, double p)
        {
            double v = 0;
            VPTCO2(ref p, ref t, ref ISTOFF_EXACT, ref v);

            if (Math.Abs(v - RESULT_ERROR) < double.Epsilon)
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_V_PT)}. " +
                        $"Parameter: Kältemittel=R744, T={t}, P={p}");

            return v;
        }

        /// <summary>
        /// Calls VLPTCO2 with pHD as P before tc2 as T.
        /// </summary>
        public static double ILK_V_LPT(double tc2, double pHD)
        {
            double v = 0;
            VLPTCO2(ref pHD, ref tc2, ref ISTOFF_EXACT, ref v);

            if (Math.Abs(v - RESULT_ERROR) < double.Epsilon)
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_V_LPT)}. " +
                        $"Parameter: Kältemittel=R744, Tc2={tc2}, Phd={pHD}");

            return v;
        }

        public static double ILK_h_L(double tc2)
        {
            double h = 0;
            // Volume -1 is passed, the same negative-volume input that ILK_h_V avoids sending
            // after a failed lookup.
            double v = -1;
            HTVCO2(ref tc2, ref v, ref ISTOFF_EXACT, ref h);

            if (Math.Abs(h - RESULT_ERROR) < double.Epsilon)
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_h_L)}. " +
                        $"Parameter: Kältemittel=R744, Tc2={tc2}");

            return h;
        }

        public static double ILK_h_Tv(double tc2, double v)
        {

            double h = 0;
            HTVCO2(ref tc2, ref v, ref ISTOFF_EXACT, ref h);

            if (Math.Abs(h - RESULT_ERROR) < double.Epsilon)
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_h_Tv)}. " +
                        $"Parameter: Kältemittel=R744, Tc2={tc2}, V={v}");

            return h;
        }

        /// <summary>
        /// The refrigerant argument is never read. ILK_V_PT throws first, naming itself, if the
        /// volume lookup returns -999, so HTVCO2 only ever receives a volume that passed that
        /// check.
        /// </summary>
        public static double ILK_h_Tp(string refrigerant, double t, double p)
        {
            double h = 0;

            double v = ILK_V_PT(t, p);
            HTVCO2(ref t, ref v, ref ISTOFF_EXACT, ref h);

            if (Math.Abs(h - RESULT_ERROR) < double.Epsilon)
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_h_Tp)}. " +
                        $"Parameter: Kältemittel=R744, T={t}, P={p}");

            return h;
        }

        /// <summary>
        /// TVPHCO2 writes its TA output into s and its VA output into t. The method returns s. The
        /// value written into t is discarded, and its initial -1 is only the buffer's starting
        /// content.
        /// </summary>
        public static double ILK_T_ph(string refrigerant, double p, double h)
        {
            double s = 0;
            double t = -1;
            TVPHCO2(ref p, ref h, ref ISTOFF_EXACT, ref s, ref t);

            // Only s is checked against the sentinel; t is not inspected.
            if (Math.Abs(s- RESULT_ERROR) < double.Epsilon)
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_T_ph)}. " +
                        $"Parameter: Kältemittel=R744, H={h}, P={p}");

            return s;
        }
    }
}
