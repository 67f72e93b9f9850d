using System;
using System.Runtime.InteropServices;
using Caldedex.Vap.Reflib.Exceptions;

namespace Caldedex.Vap.Reflib
{
	/// <summary>
	/// co2 bezogene native Funktionen aus CO2LIB32.dll
	/// </summary>
	internal static class Co2lib32
	{
		/// <summary>
		/// Shared by every method in this class. Any new wrapper around a CO2LIB32 entry point has
		/// to take this same lock.
		/// </summary>
		private static readonly object REFLOCK = new object();

		/// <summary>
		/// Not readonly because it is passed by ref to the native calls, and C# allows that only
		/// for a writable variable. The same applies to ISTOFF_EXACT.
		/// </summary>
		static short ISTOFF_FAST = 99; // speed-Option :: sehr schnelle Berechnung mit MF_LK_V
		static short ISTOFF_EXACT = 98; // speed-Option :: langsamere Berechnung mit MF_LK_P

		#region DLL-Imports
		[DllImport ("CO2LIB32.dll", EntryPoint="PTVCO2", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
		static extern private void PTVCO2 (ref double T, ref double V,  
			[MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double PTV_CO2);

		[DllImport ("CO2LIB32.dll", EntryPoint="TPVCO2", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
		static extern private void TPVCO2 (ref double P, ref double V, 
			[MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double TPV_CO2);

		[DllImport ("CO2LIB32.dll", EntryPoint="VPTCO2", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
		static extern private void VPTCO2 (ref double P, ref double T, 
			[MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double VPT_CO2);

		[DllImport ("CO2LIB32.dll", EntryPoint="VLPTCO2", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
		static extern private void VLPTCO2 (ref double P, ref double T, 
			[MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double VPT_CO2);
		
		[DllImport ("CO2LIB32.dll", EntryPoint="HTVCO2", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
		static extern private void HTVCO2 (ref double T, ref double V, 
			[MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double HTV_CO2);

		[DllImport ("CO2LIB32.dll", EntryPoint="STVCO2", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
		static extern private void STVCO2 (ref double T, ref double V, 
			[MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double STV_CO2);

		[DllImport ("CO2LIB32.dll", EntryPoint="CPCO2", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
		static extern private void CPCO2 (ref double T, ref double V, 
			[MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double CP_CO2);

		[DllImport ("CO2LIB32.dll", EntryPoint="CVCO2", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
		static extern private void CVCO2 (ref double T, ref double V, 
			[MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double CV_CO2);

		[DllImport ("CO2LIB32.dll", EntryPoint="TVPSCO2", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
		static extern private void TVPSCO2 (ref double P, ref double S, 
			[MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double TA, ref double VA);

		[DllImport ("CO2LIB32.dll", EntryPoint="TVPHCO2", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
		static extern private void TVPHCO2 (ref double P, ref double H, 
			[MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double TA, ref double VA);

		[DllImport ("CO2LIB32.dll", EntryPoint="WTVCO2", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
		static extern private void WTVCO2 (ref double T, ref double V, 
			[MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double WTV_CO2);

		[DllImport ("CO2LIB32.dll", EntryPoint="KAPCO2", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
		static extern private void KAPCO2 (ref double T, ref double V, 
			[MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double XKAP_CO2);

		[DllImport ("CO2LIB32.dll", EntryPoint="ETACO2", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
		static extern private void ETACO2 (ref double T, ref double V, 
			[MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double ETA_CO2);

		[DllImport ("CO2LIB32.dll", EntryPoint="LAMCO2", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
		static extern private void LAMCO2 (ref double T, ref double V, 
			[MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double XLAM_CO2);

		[DllImport ("CO2LIB32.dll", EntryPoint="SIGCO2", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
		static extern private void SIGCO2 (ref double T, 
			[MarshalAs(UnmanagedType.I2)] ref short ISTOFF, ref double SIG_CO2);

		[DllImport ("CO2LIB32.dll", EntryPoint="KRITCO2", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
		static extern private void KRITCO2 (ref double PK, ref double VK, ref double TK, ref double XM);
	#endregion

	#region functions

		/// <summary>
		/// Specific enthalpy of the CO2 from temperature and pressure
		/// </summary>
		/// <param name="to">temperature in °C</param>
		/// <param name="po">pressure in bar</param>
		/// <returns>enthalpy h in kJ/kg</returns>
		public static double ILK_h_V(double to, double po)
		{
			// Every native call runs under this one lock, which suggests CO2LIB32.dll is not
			// called concurrently. Each method holds the lock across all of its calls, so a
			// two-step calculation such as v(p,T) followed by h(T,v) is never interleaved with
			// another thread.
			lock(REFLOCK)
			{
				double vo=0;
				double hOld=0;
				// enthalpy h (kJ)
				
				VPTCO2(ref po, ref to, ref ISTOFF_EXACT, ref vo);  // v(p,T)
				// A -999 from the first call is checked on its own, since HTVCO2 would read a
				// negative v as a saturation request.
				if (vo==-999)
					throw new ReflibCalculationException("Error during calculation. Result was -999");
				HTVCO2(ref to, ref vo, ref ISTOFF_EXACT, ref hOld); // h(T,v)

				// The library reports failure as the result value -999 rather than by an exception
				// or a return code. The exact comparison depends on the library writing that
				// literal value.
				if (hOld==-999)
					throw new ReflibCalculationException("Error during calculation. Result was -999");

				return hOld;
			}
		}
		
		/// <summary>
		/// Specific volume v(p,T) in m^3/kg, with to in °C and po in bar. A -999 result raises a
		/// ReflibCalculationException.
		/// </summary>
		public static double ILK_V_V(double to, double po)
		{
			lock(REFLOCK)
			{
				double vo=0;

				VPTCO2(ref po, ref to, ref ISTOFF_EXACT, ref vo);  // v(p,T)

				if (vo==-999)
					throw new ReflibCalculationException("Error during calculation. Result was -999");

				return vo;
			}
		}

		/// <summary>
		/// Boiling point temperature of saturated CO2 from pressure
		/// </summary>
		/// <param name="p">Pressure in bar</param>
		/// <returns>temperature in °C</returns>
		public static double ILK_t_B(double p)
		{
			lock(REFLOCK)
			{
				double to = 0;
				// A negative specific volume cannot be a physical state, so it is passed as the
				// "no volume given" input. Here T is taken from p alone, on the saturation line.
				double v1 = -1;

				// boiling point temperature (degrees celcius)
				TPVCO2(ref p, ref v1, ref ISTOFF_EXACT, ref to); // T(v,p)

				if (to==-999)
					throw new ReflibCalculationException("Error during calculation. Result was -999");

				return to;
			}
		}

		/// <summary>
		/// Dew point pressure of saturated CO2 from temperature
		/// </summary>
		/// <param name="tc">temperature in °C</param>
		/// <returns>pressure in bar</returns>
		public static double ILK_p_D(double tc)
		{
			lock(REFLOCK)
			{
				double p=0;
				// The same -1 convention as in ILK_t_B: with no real volume, p(v,T) gives the
				// saturation pressure for tc.
				double v1=-1; // invalid v

				PTVCO2(ref tc, ref v1, ref ISTOFF_EXACT, ref p); // p(v,T)
				if (p==-999)
					throw new ReflibCalculationException("Error during calculation. Result was -999");

				return p;
			}
		}

		/// <summary>
		/// Dew point temperature of saturated CO2 from pressure
		/// </summary>
		/// <param name="p">pressure in bar</param>
		/// <returns>temperature in °C</returns>
		public static double ILK_t_D(double p)
		{
			lock(REFLOCK)
			{
				double tc=0;
				// This is the same call with the same -1 volume as ILK_t_B, so both methods return
				// the same value for the same p. The boiling/dew distinction does not appear in
				// the arguments.
				double v1=-1;

				// dew point temperature (degrees celcius)
				TPVCO2(ref p, ref v1, ref ISTOFF_EXACT, ref tc); // T(v,p)

				if (tc==-999)
					throw new ReflibCalculationException("Error during calculation. Result was -999");

				return tc;
			}
		}

		/// <summary>
		/// pressure of CO2 at critical point
		/// </summary>
		/// <returns>pressure in bar</returns>
		public static double ILK_pc()
		{
			lock(REFLOCK)
			{
				double p=0;
				// KRITCO2 fills in all four values, so every ref argument needs a variable even
				// though only PK is returned.
				double v=0,t=0,xm=0; // Dummies

				// No -999 check is made here, unlike the other methods, so whatever PK the library
				// writes is returned as it is.
				KRITCO2(ref p,ref v,ref t,ref xm);
				
				return p;
			}
		}

		/// <summary>
		/// Specific enthalpy of the CO2 from temperature and specific volume
		/// </summary>
		/// <param name="tc2">temperature in °C</param>
		/// <param name="vc2u">specific volume in m^3/kg</param>
		/// <returns>enthalpy h in kJ/kg</returns>
		public static double ILK_h_V_v(double tc2, double vc2u)
		{
			lock(REFLOCK)
			{
				double hc2u = 0;
				// vc2u is passed by ref, so the value the native call leaves in it is discarded
				// once this method returns; the caller's argument is a copy.
				HTVCO2(ref tc2, ref vc2u, ref ISTOFF_EXACT, ref hc2u); // h(T,v)

				if (hc2u==-999)
					throw new ReflibCalculationException("Error during calculation. Result was -999");

				return hc2u;
			}
		}

		/// <summary>
		/// Specific volume for saturated liquid phase as a function of temperature and pressure (Range 311 - 549 K)
		/// </summary>
		/// <param name="tc2">temperature (°C)</param>
		/// <param name="pHD">pressure (bar)</param>
		/// <returns>specific volume (m^3/kg)</returns>
		public static double ILK_V_LTP(double tc2, double pHD)
		{
			lock(REFLOCK)
			{
				double vc2=0;

				// According to the summary, the valid range is 311 - 549 K. Only a -999 result is
				// treated as an error here; no range check is done in this method.
				VLPTCO2(ref pHD, ref tc2, ref ISTOFF_EXACT, ref vc2); // v(p,T) LK

				if (vc2==-999)
					throw new ReflibCalculationException("Error during calculation. Result was -999");

				return vc2;
			}
		}

		/// <summary>
		/// specific enthalpy for saturated liquid phase as a function of temperature (Range same as co2LK_V_LTP)
		/// </summary>
		/// <param name="tc2">temperature (°C)</param>
		/// <returns>specific enthalpy (kJ/kg)</returns>
		public static double ILK_h_L(double tc2)
		{
			lock(REFLOCK)
			{
				double hc2l=0;
				// The -1 volume makes HTVCO2 compute h on the saturation line for tc2 instead of
				// at a given state.
				double vc2=-1; // invalid argument, so it calculates for saturation 

				HTVCO2(ref tc2, ref vc2, ref ISTOFF_EXACT, ref hc2l); // h(T,vdampf)

				if (hc2l==-999)
					throw new ReflibCalculationException("Error during calculation. Result was -999");

				return hc2l;
			}
		}

	#endregion
	}
}
