/*
 * Routes each property request to one of three 64-bit back ends, chosen by the refrigerant's
 * ASHRAE designation: R744 goes to Co2Lib64, R515B goes to Aserepn64, and every other name goes to
 * Aserep64. The name is upper-cased before matching, so "r744" takes the same path, and a null
 * name throws NullReferenceException before any back end is reached. ILK_V_LPT, ILK_V_PT, ILK_h_Tv
 * and ILK_T_ph throw ReflibCalculationException for any name other than R744, and ILK_p_B throws
 * for R744. ILK_F_Entha, ILK_F_Entro, ILK_T_ps and ILK_s_Tp have no R744 case, so R744 falls
 * through to Aserep64.
 */
using System;
using Caldedex.Vap.Reflib.Exceptions;
using Caldedex.Vap.Reflib.Pinvoke;

namespace Caldedex.Vap.Reflib
{
    internal static class Reflib64
    {
        /// <summary>
        /// Well-known Ashrae designation to use co2lib64.
        /// </summary>
        private const string AshraeToUseWithCo2lib32 = "R744";

        /// <summary>
        /// Matching this name routes to Aserepn64; every name that matches neither constant goes to
        /// Aserep64.
        /// </summary>
        private const string AshraeToUseWithASEREPn = "R515B";

        /// <summary>
        /// Passes the same path to both ASEREP back ends, Aserep64 first. If Aserep64 throws,
        /// Aserepn64.Initialize is not reached.
        /// </summary>
        public static void Initialize(string refPath)
        {
            Aserep64.Initialize(refPath);
            Aserepn64.Initialize(refPath);
        }

        public static double ILK_h_V(string refrigerant, double to, double po)
        {
            // ToUpper uses the current culture. Every switch in this class uses the same pattern,
            // so all methods agree on which names match.
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithCo2lib32: return Co2Lib64.ILK_h_V(to, po);
                case AshraeToUseWithASEREPn: return Aserepn64.ILK_h_V(refrigerant, to, po);

                default: return Aserep64.ILK_h_V(refrigerant, to, po);
            }
        }

        public static double ILK_V_V(string refrigerant, double to, double po)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithCo2lib32: return Co2Lib64.ILK_V_V(to, po);
                case AshraeToUseWithASEREPn: return Aserepn64.ILK_V_V(refrigerant, to, po);

                default: return Aserep64.ILK_V_V(refrigerant, to, po);
            }
        }

        public static double ILK_t_B(string refrigerant, double p)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithCo2lib32: return Co2Lib64.ILK_t_B(p);
                case AshraeToUseWithASEREPn: return Aserepn64.ILK_t_B(refrigerant, p);

                default: return Aserep64.ILK_t_B(refrigerant, p);
            }
        }

        public static double ILK_p_D(string refrigerant, double tc)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithCo2lib32: return Co2Lib64.ILK_p_D(tc);
                case AshraeToUseWithASEREPn: return Aserepn64.ILK_p_D(refrigerant, tc);

                default: return Aserep64.ILK_p_D(refrigerant, tc);
            }
        }

        public static double ILK_p_B(string refrigerant, double tc)
        {
            switch (refrigerant.ToUpper())
            {
                // Throws before any native call, and the exception says nothing about the
                // temperature given.
                case AshraeToUseWithCo2lib32: throw new ReflibCalculationException("Function ILK_p_B is not for use with refrigerant R744.");
                case AshraeToUseWithASEREPn: return Aserepn64.ILK_p_B(refrigerant, tc);

                default: return Aserep64.ILK_p_B(refrigerant, tc);
            }
        }

        public static double ILK_t_D(string refrigerant, double p)
        {
            switch (refrigerant.ToUpper())
            {
                // Passes -1 explicitly as the volume, which gives the same CO2 call as the default
                // of Co2Lib64.ILK_t_D.
                case AshraeToUseWithCo2lib32: return Co2Lib64.ILK_t_D(p, -1);
                case AshraeToUseWithASEREPn: return Aserepn64.ILK_t_D(refrigerant, p);

                default: return Aserep64.ILK_t_D(refrigerant, p);
            }
        }

        public static double ILK_pc(string refrigerant)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithCo2lib32: return Co2Lib64.ILK_pc();
                case AshraeToUseWithASEREPn: return Aserepn64.ILK_pc(refrigerant);

                default: return Aserep64.ILK_pc(refrigerant);
            }
        }

        public static double ILK_h_V_v(string refrigerant, double tc2, double vc2u)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithCo2lib32: return Co2Lib64.ILK_h_V_v(tc2, vc2u);
                case AshraeToUseWithASEREPn: return Aserepn64.ILK_h_V_v(refrigerant, tc2, vc2u);

                default: return Aserep64.ILK_h_V_v(refrigerant, tc2, vc2u);
            }
        }

        public static double ILK_V_LPT(string refrigerant, double tc2, double pHD)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithCo2lib32: return Co2Lib64.ILK_V_LPT(tc2, pHD);

                // Any name other than R744, including R515B, throws here.
                default: throw new ReflibCalculationException($"Function ILK_V_LPT is for use with refrigerant R744 only");
            }
        }

        public static double ILK_V_PT(string refrigerant, double t, double p)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithCo2lib32: return Co2Lib64.ILK_V_PT(t, p);

                // As in ILK_V_LPT, only R744 is served, and other names throw without touching a
                // back end.
                default: throw new ReflibCalculationException("Function ILK_V_PT is for use with refrigerant R744 only");
            }
        }

        public static double ILK_h_L(string refrigerant, double tc2)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithCo2lib32: return Co2Lib64.ILK_h_L(tc2);
                case AshraeToUseWithASEREPn: return Aserepn64.ILK_h_L(refrigerant, tc2);

                default: return Aserep64.ILK_h_L(refrigerant, tc2);
            }
        }

        public static double ILK_F_Entha(string refrigerant, double pc, double hv2)
        {
            switch (refrigerant.ToUpper())
            {
                // There is no R744 case, so CO2 requests fall through to Aserep64 like any other
                // name.
                case AshraeToUseWithASEREPn: return Aserepn64.ILK_F_Entha(refrigerant, pc, hv2);
                default: return Aserep64.ILK_F_Entha(refrigerant, pc, hv2);
            }
        }

        public static double ILK_F_Entro(string refrigerant, double p, double s)
        {
            switch (refrigerant.ToUpper())
            {
                case AshraeToUseWithASEREPn: return Aserepn64.ILK_F_Entro(refrigerant, p, s);
                default: return Aserep64.ILK_F_Entro(refrigerant, p, s);
            }
        }


        public static double ILK_h_Tv(string refrigerant, double tc2, double v)
        {
            switch (refrigerant.ToUpper())
            {
                // Only R744 reaches a back end, and the volume is passed through unchanged.
                case AshraeToUseWithCo2lib32: return Co2Lib64.ILK_h_Tv(tc2, v);

                default: throw new ReflibCalculationException($"Function ILK_h_Tv is for use with refrigerant R744 only");
            }
        }

        public static double ILK_h_Tp(string refrigerant, double t, double p)
        {
            switch (refrigerant.ToUpper())
            {
                // For the ASEREP back ends this calls ILK_h_V with t and p in the to and po
                // positions, so they receive the same request as ILK_h_V.
                case AshraeToUseWithCo2lib32: return Co2Lib64.ILK_h_Tp(refrigerant, t, p);
                case AshraeToUseWithASEREPn: return Aserepn64.ILK_h_V(refrigerant, t, p);

                default: return Aserep64.ILK_h_V(refrigerant, t, p);
            }
        }

        public static double ILK_T_ph(string refrigerant, double p, double h)
        {
            switch (refrigerant.ToUpper())
            {
                // Only R744 is served; other names throw.
                case AshraeToUseWithCo2lib32: return Co2Lib64.ILK_T_ph(refrigerant, p, h);

                default: throw new ReflibCalculationException($"Function ILK_T_ph is for use with refrigerant R744 only");
            }
        }

        public static double ILK_T_ps(string refrigerant, double p, double s)
        {
            switch (refrigerant.ToUpper())
            {
                // R744 has no dedicated case and is sent to Aserep64.
                case AshraeToUseWithASEREPn: return Aserepn64.ILK_T_ps(refrigerant, p, s);
                default: return Aserep64.ILK_T_ps(refrigerant, p, s);
            }
        }

        public static double ILK_s_Tp(string refrigerant, double t, double p)
        {
            switch (refrigerant.ToUpper())
            {
                // As in ILK_T_ps, only R515B is split off, and everything else goes to Aserep64.
                case AshraeToUseWithASEREPn: return Aserepn64.ILK_s_Tp(refrigerant, t, p);
                default: return Aserep64.ILK_s_Tp(refrigerant, t, p);
            }
        }
    }
}
