/*
 * Wraps the native ASEREP32.DLL property library for managed callers. Initialize works out a
 * reference directory and passes it to ILK_Set_Fluids. Each public ILK_* wrapper then calls the
 * extern of the same name, reads the result through an out parameter, and raises
 * ReflibCalculationException if the Boolean result or a -999 sentinel signals an error. Every
 * native call made here, setup included, runs under one shared lock, so only one thread at a time
 * is inside the DLL. A public wrapper and its extern share a name and differ only by the trailing
 * out parameter, which is how C# overload resolution tells them apart.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Caldedex.Vap.Reflib.Exceptions;
using Zeta.EnterpriseLibrary.Logging;

namespace Caldedex.Vap.Reflib
{
    /// <summary>
    /// Holds no instance state. Its only field is REFLOCK, so callers coordinate with each other
    /// only through that lock.
    /// </summary>
    internal static class Aserep32
    {
        /// <summary>
        /// Every import below uses StdCall and marshals string arguments as ANSI char pointers. It
        /// reads the return value as a 16-bit VARIANT_BOOL, where 0 becomes false and VARIANT_TRUE
        /// becomes true. ILK_Set_Fluids takes the reference directory as its only argument.
        /// </summary>
        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_Set_Fluids(string RefPath);

        /// <summary>
        /// Revision is passed by ref, so it is marshalled both into and out of the DLL, and the
        /// caller's variable may come back holding a different string instance.
        /// </summary>
        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_Revision(string Refr, ref string Revision);

        /// <summary>
        /// Handles its string in and out in the same way as ILK_Revision, with RevisionS as the
        /// in/out argument.
        /// </summary>
        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_RevisionS(string Refr, ref string RevisionS);

        /// <summary>
        /// The imports from here to ILK_vc take only the refrigerant name and return their result
        /// through an out double written by the DLL.
        /// </summary>
        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_Molmas(string Refr, out double MolMas);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_tfreez(string Refr, out double tfreez);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_tc(string Refr, out double Tc);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_pc(string Refr, out double pc);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_vc(string Refr, out double vc);

        /// <summary>
        /// The imports from here on take one or more double inputs after the refrigerant name and
        /// return a double through the final out parameter. The public wrappers rely on that
        /// trailing out parameter to select these externs rather than themselves.
        /// </summary>
        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_p_B(string Refr, double T, out double p_B);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_p_D(string Refr, double T, out double p_D);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_t_B(string Refr, double P, out double t_B);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_t_D(string Refr, double P, out double t_D);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_V_L(string Refr, double T, out double V_L);

        /// <summary>
        /// ILK_V_V takes both T and p, while ILK_V_L takes only T. The public ILK_V_V wrapper
        /// passes its to and po in that order.
        /// </summary>
        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_V_V(string Refr, double T, double p, out double V_V);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_h_L(string Refr, double T, out double h_L);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_s_L(string Refr, double T, out double s_L);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_h_V(string Refr, double T, double p, out double h_V);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_s_V(string Refr, double T, double p, out double s_V);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_cv(string Refr, double T, double p, out double cv_V);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_cp(string Refr, double T, double p, out double cp_V);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_Kappa(string Refr, double T, double p, out double Kap_V);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_VS(string Refr, double T, double p, out double VS_V);

        /// <summary>
        /// The argument order here is p first, then h (or ss in ILK_F_Entro), unlike the T-first
        /// order of most imports. The ILK_F_Entha wrapper passes pc and then hv2 to match it.
        /// </summary>
        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_F_Entha(string Refr, double p, double h, out double T_V);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_F_Entro(string Refr, double p, double ss, out double T_V);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_Visc_V(string Refr, double T, double p, out double Eta_V);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_Visc_L(string Refr, double T, out double Eta_L);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_h_V_v(string Refr, double T, double v, out double h_V);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_s_V_v(string Refr, double T, double v, out double s_V);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_cv_v(string Refr, double T, double v, out double cv_V);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_cp_v(string Refr, double T, double v, out double cp_V);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_Kappa_v(string Refr, double T, double v, out double Kap_V);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_Get_Composition(string Refr, int Index, out double Xi);

        /// <summary>
        /// ILK_Set_Mixture has no out parameter. It takes two names and five doubles by value, so
        /// its Boolean return is its only result.
        /// </summary>
        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_Set_Mixture(string Refr, string NewRefr, double X1, double X2, double X3, double X4, double X5);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_p_V_v(string Refr, double T, double v, out double P_V);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_T_V_v(string Refr, double P, double v, out double T_V);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_cp_L(string Refr, double T, out double cp_L);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_lambda_L(string Refr, double T, out double Lam_L);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_lambda_V(string Refr, double T, double p, out double Lam_V);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_sigma_L(string Refr, double T, out double Sig_L);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_Visc_V_v(string Refr, double T, double v, out double Eta_V);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_VS_V_v(string Refr, double T, double v, out double VS_V);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_lambda_V_v(string Refr, double T, double v, out double Lam);

        /// <summary>
        /// ILK_RefVersion and ILK_RefVersionS take a double T as well as the name, and return text
        /// through a ref string in the same way as ILK_Revision.
        /// </summary>
        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_RefVersion(string Refr, double T, ref string RefVersion);

        [DllImport("ASEREP32.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        static extern bool ILK_RefVersionS(string Refr, double T, ref string RefVersionS);

        /// <summary>
        /// Lock object shared by Initialize and every wrapper. It is static readonly, so every
        /// thread locks the same instance. Any native call added to this class must also take this
        /// lock, or it could run at the same time as another DLL call.
        /// </summary>
        private static readonly object REFLOCK = new object();

        /// <summary>
        /// Works out the reference directory, passes it to ILK_Set_Fluids and logs before and after
        /// the call. On the error branch, a Win32Exception leaves the method and the success
        /// message is never logged.
        /// </summary>
        public static void Initialize(string refPath)
        {
            ((Logger)LogCentral.Current).LogInfo("About to initialize ASEREP32...");
            // The lock is held across ILK_Set_Fluids, so no wrapper call can run while the DLL is
            // being set up. The default-path lookup also sits inside this block.
            lock (REFLOCK)
            {
                // A non-empty path from the caller is used as is. Only a null or empty path falls
                // back to the default, and then the Aserep32RefPath app setting, if present,
                // replaces that default. Example: if the executing assembly sits in folder app,
                // the default is app/resources/Ref (built with the platform separator), and a
                // configured Aserep32RefPath overrides it, but a path passed in by the caller
                // still wins over both.
                if (string.IsNullOrEmpty(refPath))
                {
                    // Set to default
                    refPath = Path.Combine(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "resources"), "Ref");

                    // Override using configuration
                    if (System.Configuration.ConfigurationManager.AppSettings["Aserep32RefPath"] != null)
                        refPath = System.Configuration.ConfigurationManager.AppSettings["Aserep32RefPath"];
                }

                // A true return from ILK_Set_Fluids takes the exception branch here. A false
                // return goes on to the success log.
                if (ILK_Set_Fluids(refPath))
                {
                    // The Win32Exception carries the value of Marshal.GetLastWin32Error both as
                    // its NativeErrorCode and in its message text.
                    throw new Win32Exception(Marshal.GetLastWin32Error(), string.Format("ASEREP32 could not be initialized. Error code: {0}.", Marshal.GetLastWin32Error()));
                }

                ((Logger)LogCentral.Current).LogInfo(string.Format("Successfully initialized ASEREP32"));
            }
        }

        /// <summary>
        /// Passes to as the native T and po as the native p. The same shape repeats in every
        /// wrapper below: declare the output, take the lock, make the native call, check the
        /// Boolean result, check the sentinel, and return.
        /// </summary>
        public static double ILK_h_V(string refrigerant, double to, double po)
        {
            double h_V;
            lock (REFLOCK)
            {
                // A true return from the native call raises ReflibCalculationException before the
                // output value is looked at.
                if (ILK_h_V(refrigerant, to, po, out h_V))
                {
                    throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_h_V.");
                }
                // The sentinel test is exact equality on a double, so only a result of exactly
                // -999.0 is rejected. A result of -999.5 or -998.9 would be returned as a normal
                // value.
                if (h_V == -999)
                {
                    throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_h_V. Fehlercode '-999'.");
                }
            } // lock
            // Returned after the lock is released. The local already holds the double copied out
            // of the DLL, so no DLL state is read outside the lock.
            return h_V;
        }

        /// <summary>
        /// Passes to as T and po as p of the native ILK_V_V, with the same true-result and -999
        /// checks as ILK_h_V.
        /// </summary>
        public static double ILK_V_V(string refrigerant, double to, double po)
        {
            double V_V;
            lock (REFLOCK)
            {
                if (ILK_V_V(refrigerant, to, po, out V_V))
                {
                    throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_V_V.");
                }
                if (V_V == -999)
                {
                    throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_V_V. Fehlercode '-999'.");
                }
            } // lock
            return V_V;
        }

        /// <summary>
        /// The wrapper's p is passed as the native P argument. A true result or an exact -999
        /// output raises ReflibCalculationException.
        /// </summary>
        public static double ILK_t_B(string refrigerant, double p)
        {
            double value;
            lock (REFLOCK)
            {
                if (ILK_t_B(refrigerant, p, out value))
                {
                    throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_t_B.");
                }
                if (value == -999)
                {
                    throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_t_B. Fehlercode '-999'.");
                }
            } // lock
            return value;
        }

        /// <summary>
        /// The argument named tc is passed as the native T argument of ILK_p_D.
        /// </summary>
        public static double ILK_p_D(string refrigerant, double tc)
        {
            double value;
            lock (REFLOCK)
            {
                if (ILK_p_D(refrigerant, tc, out value))
                {
                    throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_p_D.");
                }
                if (value == -999)
                {
                    throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_p_D. Fehlercode '-999'.");
                }
            } // lock
            return value;
        }

        /// <summary>
        /// Same shape as ILK_t_B: p goes to the native P, and both error checks run while the lock
        /// is held.
        /// </summary>
        public static double ILK_t_D(string refrigerant, double p)
        {
            double value;
            lock (REFLOCK)
            {
                if (ILK_t_D(refrigerant, p, out value))
                {
                    throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_t_D.");
                }
                if (value == -999)
                {
                    throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_t_D. Fehlercode '-999'.");
                }
            } // lock
            return value;
        }

        /// <summary>
        /// Only the refrigerant name is sent, because the native ILK_pc takes no other input. The
        /// lock is still taken, so this call also cannot overlap setup or any other wrapper.
        /// </summary>
        public static double ILK_pc(string refrigerant)
        {
            double value;
            lock (REFLOCK)
            {
                if (ILK_pc(refrigerant, out value))
                {
                    throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_pc.");
                }
                if (value == -999)
                {
                    throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_pc. Fehlercode '-999'.");
                }
            } // lock
            return value;
        }

        /// <summary>
        /// Passes tc2 as the native T and vc2u as the native v of ILK_h_V_v.
        /// </summary>
        public static double ILK_h_V_v(string refrigerant, double tc2, double vc2u)
        {
            double value;
            lock (REFLOCK)
            {
                if (ILK_h_V_v(refrigerant, tc2, vc2u, out value))
                {
                    throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_h_V_v.");
                }
                if (value == -999)
                {
                    throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_h_V_v. Fehlercode '-999'.");
                }
            } // lock
            return value;
        }

        /// <summary>
        /// Passes tc2 as the single T input of the native ILK_h_L.
        /// </summary>
        public static double ILK_h_L(string refrigerant, double tc2)
        {
            double value;
            lock (REFLOCK)
            {
                if (ILK_h_L(refrigerant, tc2, out value))
                {
                    throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_h_L.");
                }
                if (value == -999)
                {
                    throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_h_L. Fehlercode '-999'.");
                }
            } // lock
            return value;
        }

        /// <summary>
        /// Passes t as the single T input of the native ILK_V_L. The Boolean and -999 checks match
        /// the other wrappers.
        /// </summary>
        public static double ILK_V_L(string refrigerant, double t)
        {
            double value;
            lock (REFLOCK)
            {
                if (ILK_V_L(refrigerant, t, out value))
                {
                    throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_V_L.");
                }
                if (value == -999)
                {
                    throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_V_L. Fehlercode '-999'.");
                }
            } // lock
            return value;
        }

        /// <summary>
        /// Passes pc as the native p and hv2 as the native h, following the p-first order of
        /// ILK_F_Entha.
        /// </summary>
        public static double ILK_F_Entha(string refrigerant, double pc, double hv2)
        {
            double value;
            lock (REFLOCK)
            {
                if (ILK_F_Entha(refrigerant, pc, hv2, out value))
                {
                    throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_F_Entha.");
                }
                if (value == -999)
                {
                    throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_F_Entha. Fehlercode '-999'.");
                }
            } // lock
            // As in every wrapper, the out value reaches the caller only if neither error check
            // has thrown.
            return value;
        }
    }
}
