/*
 * Wraps the native library ASEREP64.dll through P/Invoke. Private extern declarations mirror its
 * exported functions, and public static methods with matching or related names call them and turn
 * failures into exceptions. Initialize works out a reference-data directory: first the argument,
 * then the AserepRefPath app setting, then App_Data\Ref under the application base. It passes that
 * directory to ILK_Set_Fluids and records success in a static flag so the load happens once. Each
 * wrapper passes the fluid name and state values to its native function, then throws
 * ReflibCalculationException when the call's boolean result is true or when the output equals the
 * RESULT_ERROR sentinel.
 */
using System;
using System.Configuration;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.IO;
using Caldedex.Vap.Reflib.Exceptions;

namespace Caldedex.Vap.Reflib.Pinvoke
{
    /// <summary>
    /// Static class, so the native bindings and the initialization flag are shared by every caller
    /// in the AppDomain. No instance exists to hold per-caller state.
    /// </summary>
    static class Aserep64
    {
        /// <summary>
        /// Becomes true only after ILK_Set_Fluids has been called and did not lead to a throw. From
        /// then on Initialize returns at once and ignores any new path it is given.
        /// </summary>
        private static bool _isInitialized;
        /// <summary>
        /// Declared as short but compared with double outputs. C# widens it to -999.0, so only an
        /// output of exactly -999.0 counts as the sentinel, while -998.9999 or -999.5 is returned
        /// as a normal value.
        /// </summary>
        private const short RESULT_ERROR = -999;

        /// <summary>
        /// Every extern in this class uses the same attributes: the StdCall convention, strings
        /// marshaled as ANSI (single-byte, system code page), and a return value marshaled from a
        /// native VARIANT_BOOL into a managed bool.
        /// </summary>
        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Set_Fluids(string RefPath);

        /// <summary>
        /// Revision is passed by ref so the native side can hand a string back through it. Callers
        /// must supply an initial string value, because ref requires a definitely assigned
        /// argument.
        /// </summary>
        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Revision(string Refr, ref string Revision);

        /// <summary>
        /// Same shape as ILK_Revision: the fluid name goes in and a string comes back through the
        /// ref parameter.
        /// </summary>
        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_RevisionS(string Refr, ref string RevisionS);

        /// <summary>
        /// Externs from here through ILK_vc take only the fluid name. They write one double to the
        /// out parameter and report through the bool return.
        /// </summary>
        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Molmas(string Refr, out double MolMas);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_tfreez(string Refr, out double tfreez);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_tc(string Refr, out double Tc);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_pc(string Refr, out double pc);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_vc(string Refr, out double vc);

        /// <summary>
        /// Externs from here through ILK_t_D take the fluid name plus one double, named T or P, and
        /// write one double result.
        /// </summary>
        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_p_B(string Refr, double T, out double p_B);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_p_D(string Refr, double T, out double p_D);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_t_B(string Refr, double P, out double t_B);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_t_D(string Refr, double P, out double t_D);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_V_L(string Refr, double T, out double V_L);

        /// <summary>
        /// Takes two doubles after the name, T and then p. Argument order matters because both are
        /// plain doubles, and a swap would compile without error.
        /// </summary>
        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_V_V(string Refr, double T, double p, out double V_V);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_h_L(string Refr, double T, out double h_L);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_s_L(string Refr, double T, out double s_L);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_h_V(string Refr, double T, double p, out double h_V);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_s_V(string Refr, double T, double p, out double s_V);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_cv(string Refr, double T, double p, out double cv_V);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_cp(string Refr, double T, double p, out double cp_V);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Kappa(string Refr, double T, double p, out double Kap_V);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_VS(string Refr, double T, double p, out double VS_V);

        /// <summary>
        /// ILK_F_Entha and ILK_F_Entro take p first, then h or ss, and write the result to T_V.
        /// This input order differs from the T-then-p order of most other externs.
        /// </summary>
        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_F_Entha(string Refr, double p, double h, out double T_V);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_F_Entro(string Refr, double p, double ss, out double T_V);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Visc_V(string Refr, double T, double p, out double Eta_V);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Visc_L(string Refr, double T, out double Eta_L);

        /// <summary>
        /// Externs with a _v suffix take T and v instead of T and p. They return the same kinds of
        /// outputs as their unsuffixed counterparts.
        /// </summary>
        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_h_V_v(string Refr, double T, double v, out double h_V);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_s_V_v(string Refr, double T, double v, out double s_V);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_cv_v(string Refr, double T, double v, out double cv_V);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_cp_v(string Refr, double T, double v, out double cp_V);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Kappa_v(string Refr, double T, double v, out double Kap_V);

        /// <summary>
        /// Index picks which entry to read for the given fluid name, and the value comes back in
        /// Xi.
        /// </summary>
        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Get_Composition(string Refr, int Index, out double Xi);

        /// <summary>
        /// Takes an existing fluid name, a new name and exactly five doubles X1 to X5. All five
        /// must be passed even when fewer entries are meaningful.
        /// </summary>
        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Set_Mixture(string Refr, string NewRefr, double X1, double X2, double X3, double X4, double X5);

        /// <summary>
        /// Argument order is T then v for ILK_p_V_v, but P then v for ILK_T_V_v, so the first
        /// double means different things in the two signatures.
        /// </summary>
        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_p_V_v(string Refr, double T, double v, out double P_V);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_T_V_v(string Refr, double P, double v, out double T_V);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_cp_L(string Refr, double T, out double cp_L);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_lambda_L(string Refr, double T, out double Lam_L);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_lambda_V(string Refr, double T, double p, out double Lam_V);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_sigma_L(string Refr, double T, out double Sig_L);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Visc_V_v(string Refr, double T, double v, out double Eta_V);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_VS_V_v(string Refr, double T, double v, out double VS_V);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_lambda_V_v(string Refr, double T, double v, out double Lam);

        /// <summary>
        /// ILK_Tvph and ILK_Tvps write two outputs, T_V and v_V, in that order. ILK_T_ps below uses
        /// the second one of these.
        /// </summary>
        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Tvph(string Refr, double p, double h, out double T_V, out double v_V);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_Tvps(string Refr, double p, double s, out double T_V, out double v_V);

        /// <summary>
        /// Unlike ILK_Revision, these take a double T in addition to the name before the ref string
        /// output.
        /// </summary>
        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_RefVersion(string Refr, double T, ref string RefVersion);

        [DllImport("ASEREP64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern bool ILK_RefVersionS(string Refr, double T, ref string RefVersionS);
  
        /// <summary>
        /// Must be called before the wrappers so the native library has its reference files.
        /// Repeated calls after a success do nothing, and a call that throws leaves the flag false
        /// so it can be retried.
        /// </summary>
        public static void Initialize(string refPath)
        {
            // This check runs before the path is resolved, so after a success neither the argument
            // nor the config setting is consulted again.
            if (_isInitialized)
                return;

            // A null or empty refPath falls back to configuration; any other value is passed to
            // the native library as given.
            if (string.IsNullOrEmpty(refPath))
            {
                // AppSettings returns null when the key is absent, and then the default is built
                // under the base directory: a base of <app>\ gives <app>\App_Data\Ref. The key is
                // read twice, once to test and once to use.
                if (ConfigurationManager.AppSettings["AserepRefPath"] == null)
                    refPath = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data"), "Ref");
                else
                    refPath = ConfigurationManager.AppSettings["AserepRefPath"];
            }

            // 1. Referenzdateien laden
            if (ILK_Set_Fluids(refPath))
            {
                // Lässt sich die Referenz nicht laden, 
                // wird die letzte Fehlermeldung abgerufen.
                // Diese wird als Exception weitergereicht. 
                throw new Win32Exception(Marshal.GetLastWin32Error(), 
                    string.Format("ASEREP64 could not be initialized. Error code: {0}.", Marshal.GetLastWin32Error()));
            }

            // 2. InitSuccessful-Flag setzen
            _isInitialized = true;
        }

        /// <summary>
        /// Public overload of the extern with the same name. The call inside passes four arguments
        /// including an out double, so overload resolution binds it to the private extern rather
        /// than to this method, and there is no recursion. The three-argument public signature lets
        /// callers get a plain double without handling an out parameter.
        /// </summary>
        public static double ILK_h_V(string refrigerant, double to, double po)
        {
            // Needs no initial value: the out argument in the next call guarantees assignment
            // before result is read.
            double result;
            // A true return from the extern throws immediately, before result is examined; only a
            // false return reaches the sentinel check below.
            if (ILK_h_V(refrigerant, to, po, out result))
                throw new ReflibCalculationException(
                    string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, To={2}, Po={3}", 
                        "ILK_h_V", refrigerant, to, po));

            // Die Aserep-Funktion gibt im Falle eines Fehlers -999 zurück!
            if (result != RESULT_ERROR)
                return result;

            // Raised with the same message text as the first throw, so the message alone does not
            // tell a failed call from a sentinel output. The numbers are formatted with the
            // current culture, which sets the decimal separator shown.
            throw new ReflibCalculationException(
                string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, To={2}, Po={3}",
                    "ILK_h_V", refrigerant, to, po));
        }

        /// <summary>
        /// Same pattern as ILK_h_V: to and po are forwarded in that order as T and p, and the
        /// output passes only if it is not exactly -999.0.
        /// </summary>
        public static double ILK_V_V(string refrigerant, double to, double po)
        {
            double result;
            if (ILK_V_V(refrigerant, to, po, out result))
                throw new ReflibCalculationException(
                    string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, To={2}, Po={3}", 
                        "ILK_V_V", refrigerant, to, po));

            // Die Aserep-Funktion gibt im Falle eines Fehlers -999 zurück!
            if (result != RESULT_ERROR)
                return result;

            throw new ReflibCalculationException(
                string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, To={2}, Po={3}",
                    "ILK_V_V", refrigerant, to, po));
        }

        /// <summary>
        /// One-input wrapper: p is forwarded as the extern's P, and the result comes back if the
        /// call returns false and the value is not the sentinel.
        /// </summary>
        public static double ILK_t_B(string refrigerant, double p)
        {
            double result;
            if (ILK_t_B(refrigerant, p, out result))
                throw new ReflibCalculationException(
                    string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, P={2}",
                        "ILK_t_B", refrigerant, p));

            // Die Aserep-Funktion gibt im Falle eines Fehlers -999 zurück!
            if (result != RESULT_ERROR)
                return result;

            throw new ReflibCalculationException(
                string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, P={2}",
                    "ILK_t_B", refrigerant, p));
        }

        /// <summary>
        /// The parameter named tc is what the extern receives as T; the wrapper passes it through
        /// unchanged.
        /// </summary>
        public static double ILK_p_D(string refrigerant, double tc)
        {
            double result;
            if (ILK_p_D(refrigerant, tc, out result))
                throw new ReflibCalculationException(
                    string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc={2}",
                        "ILK_p_D", refrigerant, tc));

            // Die Aserep-Funktion gibt im Falle eines Fehlers -999 zurück!
            if (result != RESULT_ERROR)
                return result;

            throw new ReflibCalculationException(
                string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc={2}",
                    "ILK_p_D", refrigerant, tc));
        }
        
        /// <summary>
        /// Same shape as ILK_p_D, with tc forwarded as T to ILK_p_B. For example, an output of 12.5
        /// is returned, while an output of -999.0 leads to the second throw.
        /// </summary>
        public static double ILK_p_B(string refrigerant, double tc)
        {
            double result;
            if (ILK_p_B(refrigerant, tc, out result))
                throw new ReflibCalculationException(
                    string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc={2}",
                        "ILK_p_B", refrigerant, tc));

            // Die Aserep-Funktion gibt im Falle eines Fehlers -999 zurück!
            if (result != RESULT_ERROR)
                return result;

            throw new ReflibCalculationException(
                string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc={2}",
                    "ILK_p_B", refrigerant, tc));
        }

        /// <summary>
        /// Mirrors ILK_t_B with the other native function: p goes in as P and one double comes out.
        /// </summary>
        public static double ILK_t_D(string refrigerant, double p)
        {
            double result;
            if (ILK_t_D(refrigerant, p, out result))
                throw new ReflibCalculationException(
                    string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, P={2}",
                        "ILK_t_D", refrigerant, p));

            // Die Aserep-Funktion gibt im Falle eines Fehlers -999 zurück!
            if (result != RESULT_ERROR)
                return result;

            throw new ReflibCalculationException(
                string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, P={2}",
                    "ILK_t_D", refrigerant, p));
        }

        /// <summary>
        /// Takes only the fluid name. The message is built by concatenation instead of
        /// string.Format, and a null refrigerant concatenates as an empty string, so the message
        /// then ends with the equals sign.
        /// </summary>
        public static double ILK_pc(string refrigerant)
        {
            double result;
            if (ILK_pc(refrigerant, out result))
                throw new ReflibCalculationException(
                    "Fehler bei der Berechnung von ILK_pc. Parameter: Kältemittel=" + refrigerant);

            // Die Aserep-Funktion gibt im Falle eines Fehlers -999 zurück!
            if (result != RESULT_ERROR)
                return result;

            throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_pc. Parameter: Kältemittel=" + refrigerant);
        }

        /// <summary>
        /// tc2 and vc2u are forwarded as the extern's T and v, so this is the _v form of ILK_h_V
        /// taking v instead of p.
        /// </summary>
        public static double ILK_h_V_v(string refrigerant, double tc2, double vc2u)
        {
            double result;
            if (ILK_h_V_v(refrigerant, tc2, vc2u, out result))
                throw new ReflibCalculationException(
                    string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc2={2}, Vc2u={3}",
                        "ILK_h_V_v", refrigerant, tc2, vc2u));

            // Die Aserep-Funktion gibt im Falle eines Fehlers -999 zurück!
            if (result != RESULT_ERROR)
                return result;

            throw new ReflibCalculationException(
                string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc2={2}, Vc2u={3}",
                    "ILK_h_V_v", refrigerant, tc2, vc2u));
        }

        /// <summary>
        /// tc2 is the single double passed as T to ILK_h_L.
        /// </summary>
        public static double ILK_h_L(string refrigerant, double tc2)
        {
            double result;
            if (ILK_h_L(refrigerant, tc2, out result))
                throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc2={2}",
                    "ILK_h_L", refrigerant, tc2));

            // Die Aserep-Funktion gibt im Falle eines Fehlers -999 zurück!
            if (result != RESULT_ERROR)
                return result;

            throw new ReflibCalculationException(
                string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc2={2}",
                    "ILK_h_L", refrigerant, tc2));
        }

        /// <summary>
        /// t is forwarded as T, and the message labels it T.
        /// </summary>
        public static double ILK_V_L(string refrigerant, double t)
        {
            double result;
            if (ILK_V_L(refrigerant, t, out result))
                throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, T={2}",
                    "ILK_V_L", refrigerant, t));

            // Die Aserep-Funktion gibt im Falle eines Fehlers -999 zurück!
            if (result != RESULT_ERROR)
                return result;

            throw new ReflibCalculationException(
                string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, T={2}",
                    "ILK_V_L", refrigerant, t));
        }

        /// <summary>
        /// pc and hv2 are forwarded in the p-then-h order that ILK_F_Entha declares.
        /// </summary>
        public static double ILK_F_Entha(string refrigerant, double pc, double hv2)
        {
            double result;
            if (ILK_F_Entha(refrigerant, pc, hv2, out result))
                throw new ReflibCalculationException(
                    string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Pc={2}, Hv2={3}",
                        "ILK_F_Entha", refrigerant, pc, hv2));

            // Die Aserep-Funktion gibt im Falle eines Fehlers -999 zurück!
            if (result != RESULT_ERROR)
                return result;

            throw new ReflibCalculationException(
                string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Pc={2}, Hv2={3}",
                    "ILK_F_Entha", refrigerant, pc, hv2));
        }

        /// <summary>
        /// p and s are forwarded as the extern's p and ss.
        /// </summary>
        public static double ILK_F_Entro(string refrigerant, double p, double s)
        {
            double result;
            if (ILK_F_Entro(refrigerant, p, s, out result))
                throw new ReflibCalculationException(
                    string.Format(
                        "Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Pc={2}, Hv2={3}",
                        "ILK_F_Entro", refrigerant, p, s));

            // Die Aserep-Funktion gibt im Falle eines Fehlers -999 zurück!
            if (result != RESULT_ERROR)
                return result;

            throw new ReflibCalculationException(
                string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Pc={2}, Hv2={3}",
                    "ILK_F_Entro", refrigerant, p, s));
        }

        /// <summary>
        /// Gets its value from ILK_Tvps, which writes two outputs, and returns only the first of
        /// them, T_V. The name describes what the wrapper returns, not the native function it
        /// calls.
        /// </summary>
        public static double ILK_T_ps(string refrigerant, double p, double s)
        {
            double result;
            // Receives the extern's second output, v_V. It is never read but is required to
            // satisfy the native signature.
            double v;
            // The error messages name ILK_Tvps, the native function actually called, not this
            // wrapper's name.
            if (ILK_Tvps(refrigerant, p, s, out result, out v))
                throw new ReflibCalculationException(
                    string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, p={2}, s={3}",
                        "ILK_Tvps", refrigerant, p, s));

            // Die Aserep-Funktion gibt im Falle eines Fehlers -999 zurück!
            if (result != RESULT_ERROR)
                return result;

            throw new ReflibCalculationException(
                string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, p={2}, s={3}",
                    "ILK_Tvps", refrigerant, p, s));
        }

        /// <summary>
        /// Forwards t and p to ILK_s_V and adds only the sentinel and exception handling, so it
        /// returns whatever ILK_s_V writes for those inputs.
        /// </summary>
        public static double ILK_s_Tp(string refrigerant, double t, double p)
        {
            double result;
            // The messages name ILK_s_V, so a stack trace shows ILK_s_Tp while the text shows the
            // native name.
            if (ILK_s_V(refrigerant, t, p, out result))
                throw new ReflibCalculationException(
                    string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, t={2}, p={3}",
                        "ILK_s_V", refrigerant, t, p));

            // Die Aserep-Funktion gibt im Falle eines Fehlers -999 zurück!
            if (result != RESULT_ERROR)
                return result;

            throw new ReflibCalculationException(
                string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, t={2}, p={3}",
                    "ILK_s_V", refrigerant, t, p));
        }
    }
}
