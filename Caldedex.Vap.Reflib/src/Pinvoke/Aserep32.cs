/*
 * Exposes a native property library to managed code: a set of private P/Invoke declarations plus
 * public wrappers that turn native results into plain doubles or exceptions. Initialize must run
 * first; it resolves a reference data path (argument, then the AserepRefPath app setting, then
 * App_Data\Ref under the application base directory), passes it to the native ILK_Set_Fluids once
 * and records that in a static flag. Each wrapper calls the matching native function, throws
 * ReflibCalculationException when the native boolean is true, and otherwise returns the out value
 * unless it equals the -999 sentinel, which also throws.
 */
using Caldedex.Vap.Reflib.Exceptions;
using System;
using System.ComponentModel;
using System.Configuration;
using System.Runtime.InteropServices;

namespace Caldedex.Vap.Reflib.Pinvoke
{
    /// <summary>
    /// Diese Hilfsklasse enthält die native Methoden des ASEREP32.dll.
    /// Zusätzlich wurden "Wrapper-Methoden" als Ersatz für die nativen Methoden ergänzt, 
    /// um das Errorhandling zu verbessern und um den nativen DLL-Methoden den Vorzug zu geben. 
    /// </summary>
    static internal class Aserep32
    {
        /// <summary>
        /// Process-wide flag shared by all callers of Initialize. It becomes true only after the
        /// native path call has gone through the non-throwing branch, so a throwing call leaves it
        /// false and a later call retries.
        /// </summary>
        static private bool _isInitialized = false;

        /// <summary>
        /// Sentinel the wrappers compare their out values against. The short -999 is widened to the
        /// double -999.0 for the comparison, so only an exact -999.0 counts; a result such as
        /// -998.9999 is returned as a normal value.
        /// </summary>
        const short RESULT_ERROR = -999;

        #region PInvoke-Methoden des ASEREP32.dll

        /// <summary>
        /// Native functions are stdcall with ANSI strings, so each .NET string is marshalled as a
        /// single-byte char pointer in the system code page. The VariantBool return attribute reads
        /// a 16-bit VARIANT_BOOL, where 0 becomes false and any nonzero value becomes true. This
        /// one takes the reference data directory and is called only from Initialize.
        /// </summary>
        [DllImport("ASEREP32.DLL", 
                   CharSet = CharSet.Ansi, 
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_Set_Fluids(
                 string RefPath);

        /// <summary>
        /// The ref string is marshalled in both directions, so the native side receives the
        /// caller's current text and the returned text replaces it. The caller's string sets the
        /// starting content.
        /// </summary>
        [DllImport("ASEREP32.DLL", 
                   CharSet = CharSet.Ansi, 
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_Revision(
                     string Refr,
             ref string Revision);

        /// <summary>
        /// Same in/out string pattern as ILK_Revision, with its own native entry point.
        /// </summary>
        [DllImport("ASEREP32.DLL", 
                   CharSet = CharSet.Ansi, 
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_RevisionS(
                     string Refr,
             ref string RevisionS);

        /// <summary>
        /// Single-value queries that take only the refrigerant name and write one double through an
        /// out parameter, starting here and running through ILK_vc.
        /// </summary>
        [DllImport("ASEREP32.DLL", 
                   CharSet = CharSet.Ansi, 
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_Molmas(
                     string Refr,
                out double MolMas);

        [DllImport("ASEREP32.DLL", 
                   CharSet = CharSet.Ansi, 
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_tfreez(
                     string Refr,
                out double tfreez);

        [DllImport("ASEREP32.DLL", 
                   CharSet = CharSet.Ansi, 
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_tc(
                     string Refr,
                out double Tc);

        [DllImport("ASEREP32.DLL", 
                   CharSet = CharSet.Ansi, 
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_pc(
                     string Refr,
                out double pc);

        [DllImport("ASEREP32.DLL", 
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_vc(
                     string Refr,
                out double vc);

        /// <summary>
        /// Queries taking one state value (here a temperature T) plus the refrigerant name; the
        /// result comes back through the trailing out double and the bool return reports the native
        /// status.
        /// </summary>
        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_p_B(
                     string Refr,
                     double T,
                out double p_B);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_p_D(
                     string Refr,
                     double T,
                out double p_D);

        /// <summary>
        /// Inverse direction of the previous pair: pressure in, temperature-named value out.
        /// </summary>
        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_t_B(
                     string Refr,
                     double P,
                out double t_B);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_t_D(
                     string Refr,
                     double P,
                out double t_D);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_V_L(
                     string Refr,
                     double T,
                out double V_L);

        /// <summary>
        /// Two-input vapour queries take T and p in that order; the public wrapper with the same
        /// name passes its arguments in this order unchanged.
        /// </summary>
        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_V_V(
                     string Refr,
                     double T,
                     double p,
                out double V_V);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_h_L(
                     string Refr,
                     double T,
                out double h_L);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_s_L(
                     string Refr,
                     double T,
                out double s_L);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_h_V(
                     string Refr,
                     double T,
                     double p,
                out double h_V);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_s_V(
                     string Refr,
                     double T,
                     double p,
                out double s_V);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_cv(
                     string Refr,
                     double T,
                     double p,
                out double cv_V);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_cp(
                     string Refr,
                     double T,
                     double p,
                out double cp_V);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_Kappa(
                     string Refr,
                     double T,
                     double p,
                out double Kap_V);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_VS(
                     string Refr,
                     double T,
                     double p,
                out double VS_V);

        /// <summary>
        /// Inputs are pressure and a second property (h here, ss in ILK_F_Entro) and the out value
        /// is named as a temperature. The public ILK_F_Entha wrapper forwards its pc and hv2
        /// arguments into these two slots.
        /// </summary>
        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_F_Entha(
                     string Refr,
                     double p,
                     double h,
                out double T_V);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_F_Entro(
                     string Refr,
                     double p,
                     double ss,
                out double T_V);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_Visc_V(
                     string Refr,
                     double T,
                     double p,
                out double Eta_V);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_Visc_L(
                     string Refr,
                     double T,
                out double Eta_L);

        /// <summary>
        /// The _v variants take a specific volume v in place of pressure as the second state input;
        /// otherwise they are shaped like their pressure-based counterparts.
        /// </summary>
        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_h_V_v(
                     string Refr,
                     double T,
                     double v,
                out double h_V);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_s_V_v(
                     string Refr,
                     double T,
                     double v,
                out double s_V);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_cv_v(
                     string Refr,
                     double T,
                     double v,
                out double cv_V);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_cp_v(
                     string Refr,
                     double T,
                     double v,
                out double cp_V);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_Kappa_v(
                     string Refr,
                     double T,
                     double v,
                out double Kap_V);

        /// <summary>
        /// Reads one composition value selected by an integer Index for the named refrigerant.
        /// </summary>
        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_Get_Composition(
                     string Refr,
                     int Index,
                out double Xi);

        /// <summary>
        /// Takes an existing refrigerant name, a new name and exactly five fractions X1 to X5;
        /// there is no out value, only the bool status.
        /// </summary>
        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_Set_Mixture(
                     string Refr,
                     string NewRefr,
                     double X1,
                     double X2,
                     double X3,
                     double X4,
                     double X5);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_p_V_v(
                     string Refr,
                     double T,
                     double v,
                out double P_V);

        /// <summary>
        /// Pressure and volume in, temperature-named value out.
        /// </summary>
        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_T_V_v(
                     string Refr,
                     double P,
                     double v,
                out double T_V);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_cp_L(
                     string Refr,
                     double T,
                out double cp_L);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_lambda_L(
                     string Refr,
                     double T,
                out double Lam_L);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_lambda_V(
                     string Refr,
                     double T,
                     double p,
                out double Lam_V);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_sigma_L(
                     string Refr,
                     double T,
                out double Sig_L);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_Visc_V_v(
                     string Refr,
                     double T,
                     double v,
                out double Eta_V);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_VS_V_v(string Refr,
                                      double T,
                                      double v,
                                      out double VS_V);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_lambda_V_v(string Refr,
                                          double T,
                                          double v,
                                          out double Lam);

        /// <summary>
        /// Two out parameters, T_V and v_V, written in that order. The public ILK_T_ps wrapper
        /// relies on this order when it picks which one to return.
        /// </summary>
        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_Tvph(string Refr,
                                    double p,
                                    double h,
                                    out double T_V,
                                    out double v_V);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_Tvps(string Refr,
                                    double p,
                                    double s,
                                    out double T_V,
                                    out double v_V);

        /// <summary>
        /// Besides the name this takes a double T, and the version text comes back through the
        /// in/out ref string.
        /// </summary>
        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_RefVersion(string Refr,
                                          double T,
                                          ref string RefVersion);

        [DllImport("ASEREP32.DLL",
                   CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_RefVersionS(string Refr,
                                           double T,
                                           ref string RefVersionS);

        #endregion //PInvoke-Methoden des ASEREP32.dll


        /// <summary>
        /// Must be called before any wrapper is used. A null or empty refPath means "use the
        /// configured or default location"; any other value is passed through unchanged.
        /// </summary>
        static public void Initialize(string refPath)
        {
            // Once the flag is set, later calls return here without touching the native library,
            // so a different refPath on a second call has no effect.
            if (_isInitialized)
            {
                return;
            }
            else
            {
                // Fallback order: explicit argument, then the AserepRefPath entry in the
                // application configuration, then App_Data\Ref below the base directory.
                if (string.IsNullOrEmpty(refPath))
                {
                    // Only a missing key counts as absent; an entry present with an empty value is
                    // not null, so the empty string is taken and passed on to the native call.
                    if (ConfigurationManager.AppSettings["AserepRefPath"] == null)
                    {
                        // Two nested Combine calls build <base directory>\App_Data\Ref, for
                        // example a base of C:\app\ gives C:\app\App_Data\Ref.
                        refPath = System.IO.Path.Combine(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data"), "Ref");
                    }
                    else
                    {
                        refPath = ConfigurationManager.AppSettings["AserepRefPath"];
                    }
                }

                // A true VARIANT_BOOL from the native call takes the throwing branch with a
                // Win32Exception carrying Marshal.GetLastWin32Error; the flag then stays false.
                // The false branch marks the class as initialized.
                if (ILK_Set_Fluids(refPath))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error(), $"ASEREP32 could not be initialized. Error code: {Marshal.GetLastWin32Error()}.");
                }
                else
                {
                    // Set last, after the native call has returned, so the early-return guard only
                    // applies when this branch was reached.
                    _isInitialized = true;
                }
            }
        }

        #region Wrapper-Methoden für die native ASEREP32-Bibliothek

        /// <summary>
        /// Public wrappers reuse the native names. Overloads are chosen by parameter list: the call
        /// below passes an extra out argument, so it binds to the four-parameter extern, not
        /// recursively to this three-parameter method.
        /// </summary>
        public static double ILK_h_V(string refrigerant, double to, double po)
        {
            double h;
            // Same two-stage check in every wrapper: a true native result throws at once, before
            // the out value is read. Otherwise the out value is compared with the sentinel.
            if (Aserep32.ILK_h_V(refrigerant, to, po, out h))
            {
                // The message embeds the method name via nameof plus the refrigerant and inputs,
                // so the exception shows exactly which call and which values were involved.
                throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, To={2}, Po={3}", nameof(ILK_h_V), refrigerant, to, po));
            }

            // Example: an out value of 245.3 is returned; an out value of exactly -999.0 falls
            // through to the throw below with the same message as the native-result case.
            if (h != RESULT_ERROR) return h;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, To={2}, Po={3}", nameof(ILK_h_V), refrigerant, to, po));
        }

        /// <summary>
        /// Forwards to the T and p native query; the local is named h but holds whatever the native
        /// function writes into its V_V out parameter.
        /// </summary>
        public static double ILK_V_V(string refrigerant, double to, double po)
        {
            double h;
            if (Aserep32.ILK_V_V(refrigerant, to, po, out h))
            {
                throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, To={2}, Po={3}", nameof(ILK_V_V), refrigerant, to, po));
            }

            if (h != RESULT_ERROR) return h;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, To={2}, Po={3}", nameof(ILK_V_V), refrigerant, to, po));
        }

        /// <summary>
        /// One-input wrapper: pressure p goes to the native function and the out value is returned
        /// under the same sentinel rule.
        /// </summary>
        public static double ILK_t_B(string refrigerant, double p)
        {
            double h;
            if (Aserep32.ILK_t_B(refrigerant, p, out h))
            {
                throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, P={2}", nameof(ILK_t_B), refrigerant, p));
            }

            if (h != RESULT_ERROR) return h;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, P={2}", nameof(ILK_t_B), refrigerant, p));
        }

        /// <summary>
        /// The parameter named tc is passed as the native T input, and the message labels it Tc.
        /// </summary>
        public static double ILK_p_D(string refrigerant, double tc)
        {
            double h;
            if (Aserep32.ILK_p_D(refrigerant, tc, out h))
            {
                throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc={2}", nameof(ILK_p_D), refrigerant, tc));
            }

            if (h != RESULT_ERROR) return h;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc={2}", nameof(ILK_p_D), refrigerant, tc));
        }

        /// <summary>
        /// Same shape as ILK_p_D, forwarding tc as T to the other pressure-from-temperature entry
        /// point.
        /// </summary>
        public static double ILK_p_B(string refrigerant, double tc)
        {
            double h;
            if (Aserep32.ILK_p_B(refrigerant, tc, out h))
            {
                throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc={2}", nameof(ILK_p_B), refrigerant, tc));
            }

            if (h != RESULT_ERROR) return h;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc={2}", nameof(ILK_p_B), refrigerant, tc));
        }

        /// <summary>
        /// Mirror of ILK_t_B against the other temperature-from-pressure entry point.
        /// </summary>
        public static double ILK_t_D(string refrigerant, double p)
        {
            double h;

            if (Aserep32.ILK_t_D(refrigerant, p, out h))
            {
                throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, P={2}", nameof(ILK_t_D), refrigerant, p));
            }

            if (h != RESULT_ERROR) return h;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, P={2}", nameof(ILK_t_D), refrigerant, p));
        }

        /// <summary>
        /// Gibt den Druck am kritischen Punkt zurück.
        /// </summary>
        public static double ILK_pc(string refrigerant)
        {
            // Needs only the refrigerant name; here the message is built by string concatenation,
            // so a null refrigerant yields an empty value after "Kältemittel=".
            double h;
            if (Aserep32.ILK_pc(refrigerant, out h))
            {
                throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_pc)}. Parameter: Kältemittel=" + refrigerant);
            }

            if (h != RESULT_ERROR) return h;

            throw new ReflibCalculationException($"Fehler bei der Berechnung von {nameof(ILK_pc)}. Parameter: Kältemittel=" + refrigerant);
        }


        /// <summary>
        /// tc2 goes to the native T and vc2u to the native volume input v, in that order.
        /// </summary>
        public static double ILK_h_V_v(string refrigerant, double tc2, double vc2u)
        {
            double h;

            if (Aserep32.ILK_h_V_v(refrigerant, tc2, vc2u, out h))
            {
                throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc2={2}, Vc2u={3}", nameof(ILK_h_V_v), refrigerant, tc2, vc2u));
            }

            if (h != RESULT_ERROR) return h;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc2={2}, Vc2u={3}", nameof(ILK_h_V_v), refrigerant, tc2, vc2u));
        }

        /// <summary>
        /// One-input liquid query: tc2 is forwarded as the native T.
        /// </summary>
        public static double ILK_h_L(string refrigerant, double tc2)
        {
            double h;

            if (Aserep32.ILK_h_L(refrigerant, tc2, out h))
            {
                throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc2={2}", nameof(ILK_h_L), refrigerant, tc2));
            }

            if (h != RESULT_ERROR) return h;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc2={2}", nameof(ILK_h_L), refrigerant, tc2));
        }

        /// <summary>
        /// t is forwarded as the native T; the out value is returned unless it is the sentinel.
        /// </summary>
        public static double ILK_V_L(string refrigerant, double t)
        {
            double h;

            if (Aserep32.ILK_V_L(refrigerant, t, out h))
            {
                throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, T={2}", nameof(ILK_V_L), refrigerant, t));
            }

            if (h != RESULT_ERROR) return h;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, T={2}", nameof(ILK_V_L), refrigerant, t));
        }

        /// <summary>
        /// pc fills the native pressure slot and hv2 the h slot; the returned double is the native
        /// function's temperature-named out value.
        /// </summary>
        public static double ILK_F_Entha(string refrigerant, double pc, double hv2)
        {
            double h;

            if (Aserep32.ILK_F_Entha(refrigerant, pc, hv2, out h))
            {
                throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Pc={2}, Hv2={3}", nameof(ILK_F_Entha), refrigerant, pc, hv2));
            }

            if (h != RESULT_ERROR) return h;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Pc={2}, Hv2={3}", nameof(ILK_F_Entha), refrigerant, pc, hv2));
        }

        /// <summary>
        /// p and s are forwarded to the native pressure and ss inputs; the message text reuses the
        /// Pc and Hv2 labels from ILK_F_Entha for these values.
        /// </summary>
        public static double ILK_F_Entro(string refrigerant, double p, double s)
        {
            double h;

            if (Aserep32.ILK_F_Entro(refrigerant, p, s, out h))
            {
                throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Pc={2}, Hv2={3}", nameof(ILK_F_Entro), refrigerant, p, s));
            }

            if (h != RESULT_ERROR) return h;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Pc={2}, Hv2={3}", nameof(ILK_F_Entro), refrigerant, p, s));
        }

        /// <summary>
        /// Public name differs from the native one: this calls ILK_Tvps, which has two out values,
        /// and the messages name ILK_Tvps.
        /// </summary>
        public static double ILK_T_ps(string refrigerant, double p, double s)
        {
            double status;
            double t;

            // status receives the first out argument (the native T_V) and t the second (v_V),
            // following the declaration order.
            if (Aserep32.ILK_Tvps(refrigerant, p, s, out status, out t))
            {
                throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, p={2}, s={3}", nameof(ILK_Tvps), refrigerant, p, s));
            }

            // Only the first out value is checked against the sentinel and returned; the second,
            // held in t, is not used after the call.
            if (status != RESULT_ERROR) return status;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, p={2}, s={3}", nameof(ILK_Tvps), refrigerant, p, s));
        }

        /// <summary>
        /// Public name differs again: t and p are forwarded to the native ILK_s_V, and the messages
        /// name ILK_s_V.
        /// </summary>
        public static double ILK_s_Tp(string refrigerant, double t, double p)
        {
            double h;

            if (Aserep32.ILK_s_V(refrigerant, t, p, out h))
            {
                throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, t={2}, p={3}", nameof(ILK_s_V), refrigerant, t, p));
            }

            if (h != RESULT_ERROR) return h;

            throw new ReflibCalculationException(string.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, t={2}, p={3}", nameof(ILK_s_V), refrigerant, t, p));
        }

        #endregion //Wrapper-Methoden für die native ASEREP32-Bibliothek

    }
}
