using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Caldedex.Vap.Reflib.Exceptions;
using System.Configuration;
using System.IO;


namespace Caldedex.Vap.Reflib.Pinvoke {
	/// <summary>
	/// Class requests aserepn32.dll properties for given refrigerants
	/// </summary>
    internal static class Aserepn32 {

		#region P_Invoke Declares

		/// <summary>
		/// Sets the path to the fluid files
		/// </summary>
		/// <param name="RefPath">Path to fluid files</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_Set_Fluids", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern bool ILK_Set_Fluids(String RefPath);

		/// <summary>
		/// Gets Version of REFPROP Fluid File
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="Revision">reference return of "short revision"</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_Revision", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_Revision(String Refr, ref String Revision);

		/// <summary>
		/// Gets long version of REFPROP Fluid File
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="RevisionS">reference return of "long revision"</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_RevisionS", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_RevisionS(String Refr, ref String RevisionS);

		/// <summary>
		/// Returns the reference for Molmass of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="MolMas">reference return of "Molar mass"</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_Molmas", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_Molmas(String Refr, out Double MolMas);

		/// <summary>
		/// Returns the reference for freezing temperature of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="tfreez">reference return of "freezing temperature"</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_tfreez", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_tfreez(String Refr, out Double tfreez);

		/// <summary>
		/// Returns the reference for critical temperature of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="Tc">reference return of "critical temperature"</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_tc", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_tc(String Refr, out Double Tc);

		/// <summary>
		/// Returns the reference for critical pressure of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="pc">reference return of "critical pressure"</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_pc", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_pc(String Refr, out Double pc);

		/// <summary>
		/// Returns the reference for critical volume of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="vc">reference return of "critical volume"</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_vc", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_vc(String Refr, out Double vc);

		/// <summary>
		/// Returns the reference for "saturated pressure at given temperature for boiling line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_p_B", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_p_B(String Refr, Double T, out Double p_B);
    
		/// <summary>
		/// Returns the reference for "saturated pressure at given temperature for dew line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_p_D", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_p_D(String Refr, Double T, out Double p_D);

		/// <summary>
		/// Returns the reference for "saturated temperature for given pressure for boiling line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="P">pressure</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_t_B", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_t_B(String Refr, Double P, out Double t_B);
		
		/// <summary>
		/// Returns the reference for "saturated temperature for given pressure for dew line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="P">pressure</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_t_D", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_t_D(String Refr, Double P, out Double t_D);
		
		/// <summary>
		/// Returns the reference for "specific volume for given temperature for boiling line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_V_L", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_V_L(String Refr, Double T, out Double V_L);
		
		/// <summary>
		/// Returns the reference for "specific volume for given temperature and pressure for dew line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		/// <param name="p">pressure</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_V_V", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_V_V(String Refr, Double T, Double p, out Double V_V);
	
		/// <summary>
		/// Returns the reference for "specific enthalpy for given temperature for boiling line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_h_L", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_h_L(String Refr, Double T, out Double h_L);
		
		/// <summary>
		/// Returns the reference for "specific entropy for given temperature for boiling line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_s_L", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_s_L(String Refr, Double T, out Double s_L);
		
		/// <summary>
		/// Returns the reference for "specific enthalpy for given temperature for dew line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		/// <param name="p">pressure</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_h_V", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_h_V(String Refr, Double T, Double p, out Double h_V);
		
		/// <summary>
		/// Returns the reference for "specific entropy for given temperature and pressure for dew line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		/// <param name="p">pressure</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_s_V", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_s_V(String Refr, Double T, Double p, out Double s_V);
	
		/// <summary>
		/// Returns the reference for "specific isochoric heat capacity for given temperature and pressure" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		/// <param name="p">pressure</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_cv", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_cv(String Refr, Double T, Double p, out Double cv_V);
	
		/// <summary>
		/// Returns the reference for "specific isobaric heat capacity for given temperature and pressure" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		/// <param name="p">pressure</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_cp", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_cp(String Refr, Double T, Double p, out Double cp_V);

		/// <summary>
		/// Returns the reference for "ratio of specific heat capacity for given temperature and pressure" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		/// <param name="p">pressure</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_Kappa", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_Kappa(String Refr, Double T, Double p, out Double Kap_V);
		
		/// <summary>
		/// Returns the reference for "isentropic coefficient for given temperature and pressure" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		/// <param name="p">pressure</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_VS", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_VS(String Refr, Double T, Double p, out Double VS_V);
	
		/// <summary>
		/// Returns the reference for "isenthalpic coefficient for given pressure and specific enthalpy for boiling line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="p">pressure</param>
		/// <param name="h">specific enthalpy</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_F_Entha", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_F_Entha(String Refr, Double p, Double h, out Double T_V);
		
		/// <summary>
		/// Returns the reference for "isenthalpic coefficient for given pressure and specific entropy for boiling line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="p">pressure</param>
		/// <param name="ss">specific entropy</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_F_Entro", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_F_Entro(String Refr, Double p, Double ss, out Double T_V);

		/// <summary>
		/// Returns the reference for "dynamic viscosity for given temperature for dew line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		/// <param name="p">press</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_Visc_V", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_Visc_V(String Refr, Double T, Double p, out Double Eta_V);
	
		/// <summary>
		/// Returns the reference for "dynamic viscosity for given temperature for boiling line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_Visc_L", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_Visc_L(String Refr, Double T, out Double Eta_L);
		
		/// <summary>
		/// Returns the reference for "specific enthalpy for given temperature and specific volume for boiling line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		/// <param name="v">specific volume</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_h_V_v", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_h_V_v(String Refr, Double T, Double v, out Double h_V);
	
		/// <summary>
		/// Returns the reference for "specific entropy for given temperature and specific volume for boiling line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		/// <param name="v">specific volume</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_s_V_v", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_s_V_v(String Refr, Double T, Double v, out Double s_V);
		
		/// <summary>
		/// Returns the reference for "specific isochoric heat capacity for given temperature and specific volume" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		/// <param name="v">specific volume</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_cv_v", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_cv_v(String Refr, Double T, Double v, out Double cv_V);
	
		/// <summary>
		/// Returns the reference for "specific isobaric heat capacity for given temperature and specific volume" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		/// <param name="v">specific volume</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_cp_v", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_cp_v(String Refr, Double T, Double v, out Double cp_V);
		
		/// <summary>
		/// Returns the reference for "ratio of specific heat capacity for given temperature and specific volume" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		/// <param name="v">specific volume</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_Kappa_v", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_Kappa_v(String Refr, Double T, Double v, out Double Kap_V);

		/// <summary>
		/// Returns the reference of the "composition index from refrigerant"
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="Index">position of refrigerant</param>
		/// <param name="Xi">reference return of "concentration of refrigerant at position"</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_Get_Composition", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_Get_Composition(String Refr, Int32 Index, out Double Xi);
	
		/// <summary>
		/// Sets the percentage per refrigerant
		/// </summary>
		/// <param name="Refr">Old refrigerant</param>
		/// <param name="NewRefr">New Refrigerant e.g.: "R407C.FLD"</param>
		/// <param name="X1">concentration of percentage of first refrigerant</param>
		/// <param name="X2">concentration of percentage of second refrigerant</param>
		/// <param name="X3">concentration of percentage of third refrigerant</param>
		/// <param name="X4">concentration of percentage of fourth refrigerant</param>
		/// <param name="X5">concentration of percentage of fifth refrigerant</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_Set_Mixture", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_Set_Mixture(String Refr, String NewRefr, Double X1, Double X2, Double X3, Double X4, Double X5);
	
		/// <summary>
		/// Returns the reference for "pressure for given temperature and specific volume for dew line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		/// <param name="v">specific volume</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_p_V_v", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_p_V_v(String Refr, Double T, Double v, out Double P_V);
		
		/// <summary>
		/// Returns the reference for "temperature for given pressure and specific volume for dew line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="P">pressure</param>
		/// <param name="v">specific volume</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_T_V_v", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_T_V_v(String Refr, Double P, Double v, out Double T_V);
		
		/// <summary>
		/// Returns the reference for "specific isobaric heat capacity for given temperature for boiling line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_cp_L", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_cp_L(String Refr, Double T, out Double cp_L);
		
		/// <summary>
		/// Returns the reference for "specific heat conductance for given temperature for boiling line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_lambda_L", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_lambda_L(String Refr, Double T, out Double Lam_L);
		
		/// <summary>
		/// Returns the reference for "specific heat conductance for given temperature and pressure for dew line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		/// <param name="p">pressure</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_lambda_V", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_lambda_V(String Refr, Double T, Double p, out Double Lam_V);
		
		/// <summary>
		/// Returns the reference for "surface tension for given temperature for boiling line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_sigma_L", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_sigma_L(String Refr, Double T, out Double Sig_L);
		
		/// <summary>
		/// Returns the reference for "dynamic viscosity for given temperature and specific volume for dew line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		/// <param name="v">specific volume</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_Visc_V_v", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_Visc_V_v(String Refr, Double T, Double v, out Double Eta_V);
		
		/// <summary>
		/// Returns the reference for "VS value for given temperature and specific volume for dew line" of the refrigerant
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">temperature</param>
		/// <param name="v">specific volume</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_VS_V_v", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		private static extern Boolean ILK_VS_V_v(String Refr, Double T, Double v, out Double VS_V);

        /// <summary>
        /// Undocumented sibling of ILK_Visc_V_v and ILK_VS_V_v. It takes the refrigerant, a
        /// temperature and a specific volume, and returns one value through Lam. It has no managed
        /// wrapper in this class.
        /// </summary>
        [DllImport("ASEREPn32.dll", EntryPoint = "ILK_lambda_V_v", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern Boolean ILK_lambda_V_v(String Refr, Double T, Double v, out Double Lam);


		/// <summary>
		/// Calculate And Reture the Condition of the Refrigerant when the Enthalpy and Pressure are Given
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="p">Pressure</param>
		/// <param name="h">Enthalpy</param>
		/// <param name="T_V">Temperature at Given Enthalpy and Pressure</param>
		/// <param name="v_V">Specific Volume at Given Enthalpy and Pressure</param>
        [DllImport("ASEREPn32.DLL", EntryPoint = "ILK_Tvph", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern Boolean ILK_Tvph(String Refr, Double p, Double h, out Double T_V, out Double v_V);

		/// <summary>
		/// Calculate And Reture the Condition of the Refrigerant when the Entropy and Pressure are Given
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="p">Pressure</param>
		/// <param name="s">Entropy</param>
		/// <param name="T_V">Temperature at Given entropy and Pressure</param>
		/// <param name="v_V">Specific Volume at Given entropy and Pressure</param>
        [DllImport("ASEREPn32.DLL", EntryPoint = "ILK_Tvps", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern Boolean ILK_Tvps(String Refr, Double p, Double s, out Double T_V, out Double v_V);
		
		/// <summary>
		/// Get reference fluid version of REFPROP
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">Temperature</param>
		/// <param name="RefVersion">reference return of "reference fluid version"</param>
        [DllImport("ASEREPn32.dll", EntryPoint = "ILK_RefVersion", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern Boolean ILK_RefVersion(String Refr, Double T, ref String RefVersion);

		/// <summary>
		/// Get reference fluid long version of REFPROP
		/// </summary>
		/// <param name="Refr">Refrigerant</param>
		/// <param name="T">Temperature</param>
		/// <param name="RefVersionS">reference return of "long reference fluid version"</param>
		[DllImport("ASEREPn32.dll", EntryPoint = "ILK_RefVersionS", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        private static extern Boolean ILK_RefVersionS(String Refr, Double T, ref String RefVersionS);

		#endregion

		#region Private Members

		/// <summary>
		/// Is the library initialized
		/// </summary>
		static private bool _isInitialized = false;

		/// <summary>
        /// Marker for error handling of library. 
        /// If Library returns -999 than there has appeared an error during calculation
		/// </summary>
		private const short RESULT_ERROR = -999;
		
		#endregion
	
		#region Public Members

		/// <summary>
		/// Initialize Aserepn32.dll
		/// </summary>
		/// <param name="refPath">Path to location of dll files</param>
		public static void Initialize(string refPath) {

			//check wether it is already initialized
			if (_isInitialized) {
				// Initialization runs at most once per AppDomain. Once a path has been set, later
				// calls return here, even with a different refPath, so the first successful caller
				// decides where the fluid files are read from. The flag is a plain static bool
				// with no lock, so two threads arriving together can both reach ILK_Set_Fluids.
				return;
			}
			
			//if no path is given by parameters so get from config by AserepRefPath
			if (String.IsNullOrEmpty(refPath)) {
				// A null or empty refPath falls back to configuration. An explicit non-empty
				// argument always takes precedence over the AserepRefPath app setting.
				if (ConfigurationManager.AppSettings["AserepRefPath"] == null) {
					// With no AserepRefPath key at all, the default is App_Data\Ref under the
					// AppDomain base directory. For example, with base "C:\site\" this gives
					// "C:\site\App_Data\Ref". A key that is present but empty is not treated as
					// missing. Its value is used as is on the next line.
					refPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data\\Ref");
				}
				else {
					// The configured value is passed to the native library unchanged. It is not
					// checked for existence and not made absolute.
					refPath = ConfigurationManager.AppSettings["AserepRefPath"];
				}
			}

			//try to set path to dll fluids and through exception if impossible
			if (ILK_Set_Fluids(refPath)) {
				// _isInitialized stays false when this throws, so a later Initialize call tries
				// the native path setup again.
				throw new Win32Exception(Marshal.GetLastWin32Error(), String.Format("ASEREP32 could not be initialized. Error code: {0}.", Marshal.GetLastWin32Error()));
			}

			//set initialize to true
			_isInitialized = true;

		}

		/// <summary>
		/// Get spec. Enthalpy for given spec. temperature and spec. pressure
		/// Vapor only
		/// </summary>
		/// <param name="refrigerant">refrigerant e.g.: "R134A"</param>
		/// <param name="to">spec. temperature</param>
		/// <param name="po">spec. Pressure</param>
		public static double ILK_h_V(String refrigerant, Double to, Double po) {
			// Every wrapper below follows the same two-stage check. It first tests the native bool
			// result. It then rejects the sentinel RESULT_ERROR in the out value. Both failures
			// raise ReflibCalculationException with the same message, which names the native entry
			// point and the input values.
			Double h;
			if ( Aserepn32.ILK_h_V( refrigerant, to,  po,  out h) ) {
				throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, To={2}, Po={3}", "ILK_h_V", refrigerant, to, po));
			}
			// The short constant -999 widens exactly to the double -999.0, so this exact
			// comparison matches the library's marker. A legitimate result of exactly -999.0
			// cannot be told apart from the marker and is reported as an error.
			if(h != RESULT_ERROR) {
				return h;
			}
			throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, To={2}, Po={3}", "ILK_h_V", refrigerant, to, po));
		}

		/// <summary>
		/// Get spec. Vol for given temperature and pressure
		/// Vapor only
		/// </summary>
		/// <param name="refrigerant">refrigerant e.g.: "R134A"</param>
		/// <param name="to">spec. temperature</param>
		/// <param name="po">spec. Pressure</param>
		public static double ILK_V_V(String refrigerant, Double to, Double po) {
			// The variable is named h but holds the vapour specific volume from ILK_V_V, not an
			// enthalpy.
			Double h;
			if ( Aserepn32.ILK_V_V( refrigerant, to,  po,  out h)) {
				throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, To={2}, Po={3}", "ILK_V_V", refrigerant, to, po));
			}
			if (h != RESULT_ERROR) {
				return h;
			}
			throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, To={2}, Po={3}", "ILK_V_V", refrigerant, to, po));
		}

		/// <summary>
		/// Get spec. boiling temperature for given spec. pressure
		/// </summary>
		/// <param name="refrigerant">refrigerant e.g.: "R134A"</param>
		/// <param name="p">spec. Pressure</param>
		public static double ILK_t_B(String refrigerant, Double p) {
			// Receives the boiling-line saturation temperature for pressure p.
			Double h;
			if ( Aserepn32.ILK_t_B( refrigerant, p,  out h)) {
				throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, P={2}", "ILK_t_B", refrigerant, p));
			}
			if (h != RESULT_ERROR) {
				return h;
			}
			throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, P={2}", "ILK_t_B", refrigerant, p));
		}

		/// <summary>
		/// Get spec. pressure for given spec. temperature
		/// </summary>
		/// <param name="refrigerant">refrigerant e.g.: "R134A"</param>
		/// <param name="tc">spec. temperature</param>
		public static double ILK_p_D(String refrigerant, double tc) {
			// The parameter tc is the input temperature for the dew-line pressure. The name does
			// not refer to the critical temperature returned by ILK_tc.
			Double h;
			if ( Aserepn32.ILK_p_D( refrigerant, tc,  out h)) {
				throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc={2}", "ILK_p_D", refrigerant, tc));
			}
			if (h != RESULT_ERROR) {
				return h;
			}
			throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc={2}", "ILK_p_D", refrigerant, tc));
		}

		/// <summary>
		/// Get point of vapor boiling for given spec. temperature
		/// </summary>
		/// <param name="refrigerant">refrigerant e.g.: "R134A"</param>
		/// <param name="tc">spec. temperature</param>
		public static double ILK_p_B(String refrigerant, double tc) {
			// Same pattern as ILK_p_D, but for the boiling line. For a pure fluid both pressures
			// are expected to coincide. For mixtures such as R407C they can differ.
			Double h;
			if ( Aserepn32.ILK_p_B( refrigerant, tc,  out h)) {
				throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc={2}", "ILK_p_B", refrigerant, tc));
			}
			if ( h != RESULT_ERROR) {
				return h;
			}
			throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc={2}", "ILK_p_B", refrigerant, tc));
		}

		/// <summary>
		/// Get spec. condensation temperature for given spec. pressure
		/// </summary>
		/// <param name="refrigerant">refrigerant e.g.: "R134A"</param>
		/// <param name="p">spec. pressure</param>
		public static double ILK_t_D(String refrigerant, double p) {
			// Receives the dew-line saturation temperature for pressure p.
			Double h;
			if ( Aserepn32.ILK_t_D( refrigerant, p,  out h)) {
				throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, P={2}", "ILK_t_D", refrigerant, p));
			}
			if (h != RESULT_ERROR) {
				return h;
			}
			throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, P={2}", "ILK_t_D", refrigerant, p));
		}
	
		/// <summary>
		/// spec. Critical pressure
		/// </summary>
		/// <param name="refrigerant">refrigerant e.g.: "R134A"</param>
		public static double ILK_pc(String refrigerant) {
			Double h;
			// The message is built by concatenation, not String.Format, because only the
			// refrigerant name is reported. A null refrigerant appears as an empty value in the
			// text.
			if ( Aserepn32.ILK_pc( refrigerant,  out h)) {
				throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_pc. Parameter: Kältemittel=" + refrigerant);
			}
			if (h != RESULT_ERROR) {
				return h;
			}
			throw new ReflibCalculationException("Fehler bei der Berechnung von ILK_pc. Parameter: Kältemittel=" + refrigerant);
		}

		/// <summary>
		/// Get spec. Enthalpy for given spec. Temperature and spec. Volume
		/// Condensation line only
		/// </summary>
		/// <param name="refrigerant">refrigerant e.g.: "R134A"</param>
		/// <param name="tc2">spec. Temperature</param>
		/// <param name="vc2u">spec. Volume</param>
		public static double ILK_h_V_v(String refrigerant, Double tc2, Double vc2u) {
			// Unlike ILK_h_V, this wrapper takes a specific volume instead of a pressure, so the
			// native call is ILK_h_V_v.
			Double h;
			if ( Aserepn32.ILK_h_V_v( refrigerant, tc2,  vc2u,  out h) ) {
				throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc2={2}, Vc2u={3}", "ILK_h_V_v", refrigerant, tc2, vc2u));
			}
			if(h != RESULT_ERROR) {
				return h;
			}
			throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc2={2}, Vc2u={3}", "ILK_h_V_v", refrigerant, tc2, vc2u));
		}

		/// <summary>
		/// Get spec. Enthalpy of the boiling liquid for given spec. Temperature
		/// </summary>
		/// <param name="refrigerant">refrigerant e.g.: "R134A"</param>
		/// <param name="tc2">spec. Temperature</param>
		public static double ILK_h_L(String refrigerant, Double tc2) {
			// Receives the liquid enthalpy on the boiling line. Only temperature is needed, so
			// there is no pressure argument.
			Double h;
			if ( Aserepn32.ILK_h_L( refrigerant, tc2,  out h) ) {
				throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc2={2}", "ILK_h_L", refrigerant, tc2));
			}
			if(h != RESULT_ERROR) {
				return h;
			}
			throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Tc2={2}", "ILK_h_L", refrigerant, tc2));
		}

		/// <summary>
		/// Get spec. Volume of the boiling liquid for given spec. Temperature
		/// </summary>
		/// <param name="refrigerant">refrigerant e.g.: "R134A"</param>
		/// <param name="t">spec. Temperature</param>
		public static double ILK_V_L(String refrigerant, Double t) {
			// Receives the liquid specific volume on the boiling line for temperature t.
			Double h;
			if ( Aserepn32.ILK_V_L( refrigerant, t,  out h) ) {
				throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, T={2}", "ILK_V_L", refrigerant, t));
			}
			if(h != RESULT_ERROR) {
				return h;
			}
			throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, T={2}", "ILK_V_L", refrigerant, t));
		}

		/// <summary>
		/// Isenthalpic coefficient for given spec. pressure and spec. Enthalpy 
		/// Vapor only
		/// </summary>
		/// <param name="refrigerant">refrigerant e.g.: "R134A"</param>
		/// <param name="pc">Isenthalpic coefficient spec. Pressure</param>
		/// <param name="hv2">Isenthalpic coefficient spec. Enthalpy</param>
        public static Double ILK_F_Entha(String refrigerant, Double pc, Double hv2) {
			// The out value is declared T_V in the native signature, so what comes back here is
			// whatever ILK_F_Entha yields for the given pressure and enthalpy. The local name h
			// carries no meaning.
			Double h;
			if ( Aserepn32.ILK_F_Entha( refrigerant, pc,  hv2,  out h) ) {
                throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Pc={2}, Hv2={3}", "ILK_F_Entha", refrigerant, pc, hv2));
            }
            if (h != RESULT_ERROR) {
				return h;
			}
			throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Pc={2}, Hv2={3}", "ILK_F_Entha", refrigerant, pc, hv2));
		}

		/// <summary>
		/// Isentropic coefficient for given spec. pressure and spec. Entropy 
		/// Vapor only
		/// </summary>
		/// <param name="refrigerant">refrigerant e.g.: "R134A"</param>
		/// <param name="p">spec. Pressure</param>
		/// <param name="s">spec. Entropy</param>
        public static double ILK_F_Entro( String refrigerant, Double p, Double s) {
			// Counterpart of ILK_F_Entha, taking an entropy instead of an enthalpy. It is checked
			// the same way against the native result and RESULT_ERROR.
			Double h;
			if ( Aserepn32.ILK_F_Entro( refrigerant, p,  s,  out h) ) {
                throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Pc={2}, Hv2={3}", "ILK_F_Entro", refrigerant, p, s));
            }
            if (h != RESULT_ERROR) {
				return h;
			}
			throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, Pc={2}, Hv2={3}", "ILK_F_Entro", refrigerant, p, s));
		}

		/// <summary>
		/// Get temperature for given spec. pressure and spec. Entropy
		/// Dew line only
		/// </summary>
		/// <param name="refrigerant">refrigerant e.g.: "R134A"</param>
		/// <param name="p">spec. Pressure</param>
		/// <param name="s">spec. Entropy</param>
		public static double ILK_T_ps( String refrigerant, double p, double s) {
			// ILK_Tvps returns the temperature first and the specific volume second. So h receives
			// the temperature, which is the value returned, and t receives the volume, which is
			// discarded. The sentinel check applies only to the temperature.
			Double h, t;						
			if ( Aserepn32.ILK_Tvps( refrigerant, p,  s,  out h,  out t) ) {
				throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, p={2}, s={3}", "ILK_Tvps", refrigerant, p, s));
			}
			if (h != RESULT_ERROR) {
				return h;
			}
			throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, p={2}, s={3}", "ILK_Tvps", refrigerant, p, s));
		}

		/// <summary>
		/// Get spec. entropy for given spec. temperature and spec. pressure
		/// Dew line only
		/// </summary>
		/// <param name="refrigerant">refrigerant e.g.: "R134A"</param>
		/// <param name="t">spec. temperature </param>
		/// <param name="p">spec. pressure</param>
		public static double ILK_s_Tp( String refrigerant, Double t, Double p) {
			// This wrapper exposes the dew-line entropy call ILK_s_V under the name ILK_s_Tp. The
			// error text names ILK_s_V so that it matches the native entry point.
			Double h;
			if ( Aserepn32.ILK_s_V(refrigerant, t, p,  out h) ) {
				throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, t={2}, p={3}", "ILK_s_V", refrigerant, t, p));
			}
			if (h != RESULT_ERROR) {
				return h;
			}
			throw new ReflibCalculationException(String.Format("Fehler bei der Berechnung von {0}. Parameter: Kältemittel={1}, t={2}, p={3}", "ILK_s_V", refrigerant, t, p));
		}
		#endregion
	}
}
