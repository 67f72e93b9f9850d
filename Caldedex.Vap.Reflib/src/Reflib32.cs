/*
 * Routes each refrigerant property call to one of three native backends, chosen by the refrigerant
 * name: Co2Lib32 for R744, Aserepn32 for R515B, and Aserep32 for every other name. Each method
 * upper-cases the name before matching, so "r744" and "R744" pick the same backend. The ASEREP
 * backends still receive the caller's original, unconverted string. Initialize hands the data path
 * to both ASEREP backends but not to Co2Lib32. Some functions exist only for R744 and throw
 * ReflibCalculationException for any other name. Others have no R744 branch, so R744 falls through
 * to Aserep32 there.
 */
using System;
using Caldedex.Vap.Reflib.Exceptions;
using Caldedex.Vap.Reflib.Pinvoke;

namespace Caldedex.Vap.Reflib
{
    /// <summary>
    /// RefLib for 32-bit applications
    /// </summary>
    static class Reflib32
    {
        /// <summary>
        /// Matched against the upper-cased input, so this constant must stay upper-case or the R744
        /// branches can never be taken.
        /// </summary>
        const string AshraeToUseWithCo2lib32 = "R744";
        /// <summary>
        /// The same upper-case rule applies. A caller passing "r515b" matches here, and Aserepn32
        /// receives "r515b" exactly as given.
        /// </summary>
        const string AshraeToUseWithASEREPn = "R515B";

        /// <summary>
        /// Passes the same path to both ASEREP wrappers, Aserep32 first and then Aserepn32;
        /// Co2Lib32 is given nothing here.
        /// </summary>
        public static void Initialize(string refPath)
        {
            Aserep32.Initialize(refPath);
            Aserepn32.Initialize(refPath);
        }

        public static double ILK_h_V(string refrigerant, double to, double po)
        {
            // Calling ToUpper on a null name throws NullReferenceException before any backend is
            // reached; the same holds for every method below.
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithCo2lib32:
                    return Co2Lib32.ILK_h_V(to, po);
                case AshraeToUseWithASEREPn:
                    return Aserepn32.ILK_h_V(refrigerant, to, po);
                default:
                    return Aserep32.ILK_h_V(refrigerant, to, po);
            }
        }

        public static double ILK_V_V(string refrigerant, double to, double po)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithCo2lib32:
                    return Co2Lib32.ILK_V_V(to, po);
                case AshraeToUseWithASEREPn:
                    return Aserepn32.ILK_V_V(refrigerant, to, po);
                default:
                    return Aserep32.ILK_V_V(refrigerant, to, po);
            }
        }

        public static double ILK_t_B(string refrigerant, double p)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithCo2lib32:
                    return Co2Lib32.ILK_t_B(p);
                case AshraeToUseWithASEREPn:
                    return Aserepn32.ILK_t_B(refrigerant, p);
                default:
                    return Aserep32.ILK_t_B(refrigerant, p);
            }
        }

        public static double ILK_p_D(string refrigerant, double tc)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithCo2lib32:
                    return Co2Lib32.ILK_p_D(tc);
                case AshraeToUseWithASEREPn:
                    return Aserepn32.ILK_p_D(refrigerant, tc);
                default:
                    return Aserep32.ILK_p_D(refrigerant, tc);
            }
        }

        /// <summary>
        /// There is no R744 case here, so R744 is sent to Aserep32 like any unlisted refrigerant
        /// instead of to Co2Lib32.
        /// </summary>
        public static double ILK_p_B(string refrigerant, double tc)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithASEREPn:
                    return Aserepn32.ILK_p_B(refrigerant, tc);
                default:
                    return Aserep32.ILK_p_B(refrigerant, tc);
            }
        }

        public static double ILK_t_D(string refrigerant, double p)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithCo2lib32:
                    // Co2Lib32 takes an extra second argument in this call, fixed at -1, while
                    // both ASEREP branches take only the name and pressure.
                    return Co2Lib32.ILK_t_D(p, -1);
                case AshraeToUseWithASEREPn:
                    return Aserepn32.ILK_t_D(refrigerant, p);
                default:
                    return Aserep32.ILK_t_D(refrigerant, p);
            }
        }

        public static double ILK_pc(string refrigerant)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithCo2lib32:
                    return Co2Lib32.ILK_pc();
                case AshraeToUseWithASEREPn:
                    return Aserepn32.ILK_pc(refrigerant);
                default:
                    return Aserep32.ILK_pc(refrigerant);
            }
        }

        public static double ILK_h_V_v(string refrigerant, double tc2, double vc2u)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithCo2lib32:
                    return Co2Lib32.ILK_h_V_v(tc2, vc2u);
                case AshraeToUseWithASEREPn:
                    return Aserepn32.ILK_h_V_v(refrigerant, tc2, vc2u);
                default:
                    return Aserep32.ILK_h_V_v(refrigerant, tc2, vc2u);
            }
        }

        /// <summary>
        /// R744-only: every other name, including R515B, ends in ReflibCalculationException rather
        /// than falling back to Aserep32.
        /// </summary>
        public static double ILK_V_LPT(string refrigerant, double tc2, double pHD)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithCo2lib32:
                    return Co2Lib32.ILK_V_LPT(tc2, pHD);
                default:
                    throw new ReflibCalculationException("Function ILK_V_LPT is for use with refrigerant R744 only");
            }
        }

        /// <summary>
        /// R744-only as well, with the same exception for every other refrigerant name.
        /// </summary>
        public static double ILK_V_PT(string refrigerant, double t, double p)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithCo2lib32:
                    return Co2Lib32.ILK_V_PT(t, p);
                default:
                    throw new ReflibCalculationException("Function ILK_V_PT is for use with refrigerant R744 only");
            }
        }

        public static double ILK_h_L(string refrigerant, double tc2)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithCo2lib32:
                    return Co2Lib32.ILK_h_L(tc2);
                case AshraeToUseWithASEREPn:
                    return Aserepn32.ILK_h_L(refrigerant, tc2);
                default:
                    return Aserep32.ILK_h_L(refrigerant, tc2);
            }
        }

        /// <summary>
        /// Like ILK_p_B, this method and the three after it have no R744 branch. R744 is therefore
        /// handled by Aserep32 and only R515B is diverted to Aserepn32.
        /// </summary>
        public static double ILK_F_Entha(string refrigerant, double pc, double hv2)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithASEREPn:
                    return Aserepn32.ILK_F_Entha(refrigerant, pc, hv2);
                default:
                    return Aserep32.ILK_F_Entha(refrigerant, pc, hv2);
            }
        }

        public static double ILK_F_Entro(string refrigerant, double p, double s)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithASEREPn:
                    return Aserepn32.ILK_F_Entro(refrigerant, p, s);
                default:
                    return Aserep32.ILK_F_Entro(refrigerant, p, s);
            }
        }

        public static double ILK_T_ps(string refrigerant, double p, double s)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithASEREPn:
                    return Aserepn32.ILK_T_ps(refrigerant, p, s);
                default:
                    return Aserep32.ILK_T_ps(refrigerant, p, s);
            }
        }

        public static double ILK_s_Tp(string refrigerant, double t, double p)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithASEREPn:
                    return Aserepn32.ILK_s_Tp(refrigerant, t, p);
                default:
                    return Aserep32.ILK_s_Tp(refrigerant, t, p);
            }
        }

        /// <summary>
        /// R744-only: Aserep32 and Aserepn32 have no branch here, so any other name throws.
        /// </summary>
        public static double ILK_h_Tv(string refrigerant, double tc2, double v)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithCo2lib32:
                    return Co2Lib32.ILK_h_Tv(tc2, v);
                default:
                    throw new ReflibCalculationException("Function ILK_h_Tv is for use with refrigerant R744 only");
            }
        }

        /// <summary>
        /// For R744, Co2Lib32 has its own temperature/pressure enthalpy call. The two ASEREP
        /// backends are served by their ILK_h_V instead, with t and p placed where ILK_h_V takes to
        /// and po.
        /// </summary>
        public static double ILK_h_Tp(string refrigerant, double t, double p)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithCo2lib32:
                    // Unlike most R744 calls in this class, Co2Lib32 also receives the refrigerant
                    // name here.
                    return Co2Lib32.ILK_h_Tp(refrigerant, t, p);
                case AshraeToUseWithASEREPn:
                    return Aserepn32.ILK_h_V(refrigerant, t, p);
                default:
                    return Aserep32.ILK_h_V(refrigerant, t, p);
            }
        }

        /// <summary>
        /// Unlike ILK_T_ps, which falls back to the ASEREP backends, this method only yields a
        /// result for R744 and throws for every other name.
        /// </summary>
        public static double ILK_T_ph(string refrigerant, double p, double h)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithCo2lib32:
                    return Co2Lib32.ILK_T_ph(refrigerant, p, h);
                default:
                    throw new ReflibCalculationException("Function ILK_T_ph is for use with refrigerant R744 only");
            }
        }
    }
}
