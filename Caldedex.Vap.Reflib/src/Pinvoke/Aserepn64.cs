/*
 * Wraps the native ASEREPn64.dll library through P/Invoke and exposes some of its calculations as
 * static methods that either return a double or throw. Initialize picks a data directory from its
 * argument, the AserepRefPath app setting or a folder under the application base. It passes that
 * directory to ILK_Set_Fluids and records success in a static flag. Each public wrapper calls a
 * native export with an out parameter. It treats a true return, or the -999 sentinel in the
 * output, as failure and then throws ReflibCalculationException with the inputs in its message.
 */
using System;
using System.Configuration;
using System.IO;
using System.Runtime.InteropServices;
using Caldedex.Vap.Reflib.Exceptions;

namespace Caldedex.Vap.Reflib.Pinvoke
{
    /// <summary>
    /// Static and internal, so the loaded native data is process-wide state shared by every caller
    /// in the assembly. The public wrappers and the private externs often share a name. C# tells
    /// them apart by the extra out parameter, so a wrapper's call with out double resolves to the
    /// extern, not back to itself.
    /// </summary>
    internal static class Aserepn64
    {
        /// <summary>
        /// Set only after ILK_Set_Fluids succeeds. A failed Initialize leaves it false, so the next
        /// call tries again. None of the wrappers read it, so the order of calls is left to
        /// callers.
        /// </summary>
        private static bool _isInitialized;

        /// <summary>
        /// The Int16 is widened to the double -999.0 when compared with an output. The comparison
        /// is exact: an output of -999.0 is rejected, but -999.0001 is returned as a result.
        /// </summary>
        private const Int16 RESULT_ERROR = -999;


        /// <summary>
        /// Idempotent after the first success: later calls return before looking at refPath, so the
        /// first directory that loaded stays in effect for the process. A native failure surfaces
        /// as Win32Exception. If the DLL cannot be found, the runtime throws when ILK_Set_Fluids is
        /// first bound, so that error also appears here.
        /// </summary>
        public static void Initialize(string refPath)
        {
            // The early return keeps the native library from being set up twice and makes later
            // refPath arguments have no effect.
            if (_isInitialized)
                return;

            // Null and "" both fall back to configuration, so a caller cannot pass an empty path
            // through to the native call.
            if (string.IsNullOrEmpty(refPath))
            {
                // Only a missing key (null) leads to the default. A key that is present with an
                // empty value is passed on unchanged. The default is built with nested
                // Path.Combine calls: a base directory of <base>\ gives <base>\App_Data\Ref.
                if (ConfigurationManager.AppSettings["AserepRefPath"] == null)
                    refPath = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data"), "Ref");
                else
                    refPath = ConfigurationManager.AppSettings["AserepRefPath"];
            }

            // The native call returns a 16-bit VARIANT_BOOL, and, like every wrapper below, the
            // code treats true as failure. The path is marshalled as an ANSI string, so characters
            // outside the current code page may not survive the call.
            if (ILK_Set_Fluids(refPath))
            {
                // Marshal.GetLastWin32Error is read twice, once for the exception's code and once
                // for the message text. Both reads return the last error recorded for this thread.
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error(),
                    $"ASEREPn64 could not be initialized. Error code: {Marshal.GetLastWin32Error()}.");
            }
            // Reached only when ILK_Set_Fluids returned false. Any exception above leaves the flag
            // unset.
            _isInitialized = true;
        }

        #region Reflib wrapper

        /// <summary>
        /// Every wrapper in this region follows the same two-stage check. First, a true return from
        /// the native call throws. Second, if the call returns false but wrote the -999 sentinel,
        /// that also throws. For example, a native result of false with 12.5 returns 12.5, while
        /// false with -999.0 throws. Both exceptions carry the same German message built from the
        /// inputs, so callers cannot tell the two failure paths apart.
        /// </summary>
        public static double ILK_h_V(string refrigerant, double to, double po)
        {
            // Resolves to the three-input extern because of the out argument. numberOut is
            // definitely assigned afterwards whatever the native code wrote.
            if (ILK_h_V(refrigerant, to, po, out double numberOut))
            {
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_h_V)}. Parameter: Kältemittel={refrigerant}, To={to}, Po={po}");
            }

            // A false return alone is not trusted: the output is also compared with RESULT_ERROR
            // before it is handed back.
            if (numberOut != RESULT_ERROR)
            {
                return numberOut;
            }

            throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_h_V)}. Parameter: Kältemittel={refrigerant}, To={to}, Po={po}");
        }

        /// <summary>
        /// Same pattern as ILK_h_V, with the same (refrigerant, to, po) inputs forwarded to the
        /// ILK_V_V extern.
        /// </summary>
        public static double ILK_V_V(string refrigerant, double to, double po)
        {
            if (ILK_V_V(refrigerant, to, po, out double numberOut))
            {
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_V_V)}. Parameter: Kältemittel={refrigerant}, To={to}, Po={po}");
            }

            if (numberOut != RESULT_ERROR)
            {
                return numberOut;
            }

            throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_V_V)}. Parameter: Kältemittel={refrigerant}, To={to}, Po={po}");
        }

        /// <summary>
        /// One-input variant: refrigerant and p go to the ILK_t_B extern. The sentinel check is
        /// unchanged.
        /// </summary>
        public static double ILK_t_B(string refrigerant, double p)
        {
            if (ILK_t_B(refrigerant, p, out double numberOut))
            {
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_t_B)}. Parameter: Kältemittel={refrigerant}, P={p}");
            }

            if (numberOut != RESULT_ERROR)
            {
                return numberOut;
            }

            throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_t_B)}. Parameter: Kältemittel={refrigerant}, P={p}");
        }

        /// <summary>
        /// Passes tc as the extern's T argument. Failure handling is as in ILK_h_V.
        /// </summary>
        public static double ILK_p_D(string refrigerant, double tc)
        {
            if (ILK_p_D(refrigerant, tc, out double numberOut))
            {
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_p_D)}. Parameter: Kältemittel={refrigerant}, Tc={tc}");
            }

            if (numberOut != RESULT_ERROR)
            {
                return numberOut;
            }

            throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_p_D)}. Parameter: Kältemittel={refrigerant}, Tc={tc}");
        }

        /// <summary>
        /// Same shape as ILK_p_D, but calls the ILK_p_B extern.
        /// </summary>
        public static double ILK_p_B(string refrigerant, double tc)
        {
            if (ILK_p_B(refrigerant, tc, out double numberOut))
            {
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_p_B)}. Parameter: Kältemittel={refrigerant}, Tc={tc}");
            }

            if (numberOut != RESULT_ERROR)
            {
                return numberOut;
            }

            throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_p_B)}. Parameter: Kältemittel={refrigerant}, Tc={tc}");
        }

        /// <summary>
        /// Same shape as ILK_t_B, but calls the ILK_t_D extern.
        /// </summary>
        public static double ILK_t_D(string refrigerant, double p)
        {
            if (ILK_t_D(refrigerant, p, out double numberOut))
            {
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_t_D)}. Parameter: Kältemittel={refrigerant}, P={p}");
            }

            if (numberOut != RESULT_ERROR)
            {
                return numberOut;
            }

            throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_t_D)}. Parameter: Kältemittel={refrigerant}, P={p}");
        }

        /// <summary>
        /// Takes only the refrigerant name. The native call still reports failure through both its
        /// return value and the sentinel.
        /// </summary>
        public static double ILK_pc(string refrigerant)
        {
            if (ILK_pc(refrigerant, out double numberOut))
            {
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_pc)}. Parameter: Kältemittel={refrigerant}");
            }

            if (numberOut != RESULT_ERROR)
            {
                return numberOut;
            }

            throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_pc)}. Parameter: Kältemittel={refrigerant}");
        }

        /// <summary>
        /// Forwards tc2 and vc2u as the extern's T and v arguments, in that order.
        /// </summary>
        public static double ILK_h_V_v(string refrigerant, double tc2, double vc2u)
        {
            if (ILK_h_V_v(refrigerant, tc2, vc2u, out double numberOut))
            {
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_h_V_v)}. Parameter: Kältemittel={refrigerant}, Tc2={tc2}, Vc2u={vc2u}");
            }

            if (numberOut != RESULT_ERROR)
            {
                return numberOut;
            }

            throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_h_V_v)}. Parameter: Kältemittel={refrigerant}, Tc2={tc2}, Vc2u={vc2u}");
        }

        /// <summary>
        /// Forwards tc2 as the extern's T argument.
        /// </summary>
        public static double ILK_h_L(string refrigerant, double tc2)
        {
            if (ILK_h_L(refrigerant, tc2, out double numberOut))
            {
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_h_L)}. Parameter: Kältemittel={refrigerant}, Tc2={tc2}");
            }

            if (numberOut != RESULT_ERROR)
            {
                return numberOut;
            }

            throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_h_L)}. Parameter: Kältemittel={refrigerant}, Tc2={tc2}");
        }

        /// <summary>
        /// Forwards t to the ILK_V_L extern. Failure handling is as in ILK_h_V.
        /// </summary>
        public static double ILK_V_L(string refrigerant, double t)
        {
            if (ILK_V_L(refrigerant, t, out double numberOut))
            {
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_V_L)}. Parameter: Kältemittel={refrigerant}, T={t}");
            }

            if (numberOut != RESULT_ERROR)
            {
                return numberOut;
            }

            throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_V_L)}. Parameter: Kältemittel={refrigerant}, T={t}");
        }

        /// <summary>
        /// Forwards pc and hv2 as the extern's p and h arguments. The single out value is returned.
        /// </summary>
        public static double ILK_F_Entha(string refrigerant, double pc, double hv2)
        {
            if (ILK_F_Entha(refrigerant, pc, hv2, out double numberOut))
            {
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_F_Entha)}. Parameter: Kältemittel={refrigerant}, Pc={pc}, Hv2={hv2}");
            }

            if (numberOut != RESULT_ERROR)
            {
                return numberOut;
            }

            throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_F_Entha)}. Parameter: Kältemittel={refrigerant}, Pc={pc}, Hv2={hv2}");
        }

        /// <summary>
        /// Forwards p and s as the extern's p and ss arguments.
        /// </summary>
        public static double ILK_F_Entro(string refrigerant, double p, double s)
        {
            if (ILK_F_Entro(refrigerant, p, s, out double numberOut))
            {
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_F_Entro)}. Parameter: Kältemittel={refrigerant}, Pc={p}, Hv2={s}");
            }

            if (numberOut != RESULT_ERROR)
            {
                return numberOut;
            }

            throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_F_Entro)}. Parameter: Kältemittel={refrigerant}, Pc={p}, Hv2={s}");
        }


        /// <summary>
        /// No extern has this name. The work goes to ILK_Tvps, which fills two outputs, and only
        /// the first is returned. The exception messages name ILK_Tvps rather than this method.
        /// </summary>
        public static double ILK_T_ps(string refrigerant, double p, double s)
        {
            // The discard `out double _` drops the second native output, so only the first output
            // is tested against the sentinel.
            if (ILK_Tvps(refrigerant, p, s, out double numberOut, out double _))
            {
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_Tvps)}. Parameter: Kältemittel={refrigerant}, p={p}, s={s}");
            }

            if (numberOut != RESULT_ERROR)
            {
                return numberOut;
            }

            throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_Tvps)}. Parameter: Kältemittel={refrigerant}, p={p}, s={s}");
        }

        /// <summary>
        /// Also renamed on the managed side: it calls the ILK_s_V extern with t and p in the
        /// extern's T, p order, and the messages name ILK_s_V.
        /// </summary>
        public static double ILK_s_Tp(string refrigerant, double t, double p)
        {
            if (ILK_s_V(refrigerant, t, p, out double numberOut))
            {
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_s_V)}. Parameter: Kältemittel={refrigerant}, t={t}, p={p}");
            }

            if (numberOut != RESULT_ERROR)
            {
                return numberOut;
            }

            throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_s_V)}. Parameter: Kältemittel={refrigerant}, t={t}, p={p}");
        }

        #endregion

        #region Pinvoke

        /// <summary>
        /// Called by Initialize. All externs here use stdcall and ANSI strings, and marshal their
        /// return as a 16-bit VARIANT_BOOL instead of the default 4-byte BOOL. A mismatch in either
        /// setting would corrupt the stack or misread the result.
        /// </summary>
        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Set_Fluids(string RefPath);

        /// <summary>
        /// Takes the string by ref, so the ANSI buffer is marshalled in and back out. The native
        /// side may replace the managed string the caller passed.
        /// </summary>
        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Revision(string Refr, ref string Revision);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_RevisionS(string Refr, ref string RevisionS);


        /// <summary>
        /// This and the externs below take only the refrigerant name and return one double through
        /// an out parameter.
        /// </summary>
        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Molmas(string Refr, out Double MolMas);


        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_tfreez(string Refr, out Double tfreez);


        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_tc(string Refr, out Double Tc);



        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_pc(string Refr, out Double pc);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_vc(string Refr, out Double vc);


        /// <summary>
        /// This and the following externs take the refrigerant plus a single T or P input. ILK_p_B,
        /// ILK_p_D, ILK_t_B, ILK_t_D, ILK_V_L and ILK_h_L among them are reached through the
        /// wrappers above.
        /// </summary>
        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_p_B(string Refr, double T, out Double p_B);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_p_D(string Refr, double T, out Double p_D);


        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_t_B(string Refr, double P, out Double t_B);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_t_D(string Refr, double P, out Double t_D);


        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_V_L(string Refr, double T, out Double V_L);


        /// <summary>
        /// Two-input externs taking T and p. ILK_V_V, ILK_h_V and ILK_s_V are called by the
        /// wrappers above.
        /// </summary>
        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_V_V(string Refr, double T, double p, out Double V_V);


        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_h_L(string Refr, double T, out Double h_L);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_s_L(string Refr, double T, out Double s_L);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_h_V(string Refr, double T, double p, out Double h_V);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_s_V(string Refr, double T, double p, out Double s_V);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_cv(string Refr, double T, double p, out Double cv_V);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_cp(string Refr, double T, double p, out Double cp_V);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Kappa(string Refr, double T, double p, out Double Kap_V);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_VS(string Refr, double T, double p, out Double VS_V);

        /// <summary>
        /// Takes p and h and returns its value in an out named T_V. ILK_F_Entro below has the same
        /// shape with ss in place of h.
        /// </summary>
        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_F_Entha(string Refr, double p, double h, out Double T_V);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_F_Entro(string Refr, double p, double ss, out Double T_V);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Visc_V(string Refr, double T, double p, out Double Eta_V);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Visc_L(string Refr, double T, out Double Eta_L);

        /// <summary>
        /// This group takes T and v rather than T and p. ILK_h_V_v is reached through the wrapper
        /// of the same name.
        /// </summary>
        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_h_V_v(string Refr, double T, double v, out Double h_V);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_s_V_v(string Refr, double T, double v, out Double s_V);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_cv_v(string Refr, double T, double v, out Double cv_V);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_cp_v(string Refr, double T, double v, out Double cp_V);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Kappa_v(string Refr, double T, double v, out Double Kap_V);

        /// <summary>
        /// Index chooses which value ILK_Get_Composition writes to Xi. ILK_Set_Mixture takes two
        /// names and five doubles X1 to X5, all passed by value.
        /// </summary>
        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Get_Composition(string Refr, int Index, out Double Xi);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Set_Mixture(string Refr, string NewRefr, double X1, double X2, double X3, double X4, double X5);

        /// <summary>
        /// ILK_T_V_v takes (P, v), while ILK_p_V_v takes (T, v). The first double is not the same
        /// quantity across these two externs.
        /// </summary>
        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_p_V_v(string Refr, double T, double v, out Double P_V);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_T_V_v(string Refr, double P, double v, out Double T_V);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_cp_L(string Refr, double T, out Double cp_L);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_lambda_L(string Refr, double T, out Double Lam_L);
        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_lambda_V(string Refr, double T, double p, out Double Lam_V);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_sigma_L(string Refr, double T, out Double Sig_L);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Visc_V_v(string Refr, double T, double v, out Double Eta_V);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_VS_V_v(string Refr, double T, double v, out Double VS_V);

        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_lambda_V_v(string Refr, double T, double v, out Double Lam);


        /// <summary>
        /// Written with an upper-case .DLL extension. Windows file names ignore case, so this binds
        /// to the same module as the other imports. This extern and the next fill two out
        /// parameters.
        /// </summary>
        [DllImport("ASEREPn64.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Tvph(string Refr, double p, double h, out Double T_V, out Double v_V);

        /// <summary>
        /// The extern behind ILK_T_ps, which keeps T_V and discards v_V.
        /// </summary>
        [DllImport("ASEREPn64.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Tvps(string Refr, double p, double s, out Double T_V, out Double v_V);

        /// <summary>
        /// Like ILK_Revision, it returns its text through a ref string, but it also takes a double
        /// T input.
        /// </summary>
        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_RefVersion(string Refr, double T, ref string RefVersion);

        /// <summary>
        /// Same signature as ILK_RefVersion, with the text returned through RefVersionS.
        /// </summary>
        [DllImport("ASEREPn64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_RefVersionS(string Refr, double T, ref string RefVersionS);

        #endregion
    }
}
