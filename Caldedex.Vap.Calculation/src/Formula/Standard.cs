namespace Caldedex.Vap.Calculation.Formula
{
    using Caldedex.Vap.Calculation.Provider;
    using Reflib;
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Contains enthropical formulas for the calculation of the equipment for a refrigeration plant using conventional chemicals.
    /// Handles Nominal and Standard values.
    /// </summary>
    public class Standard
    {
        /// <summary>
        /// Temperature safety offset used within HA-FAT calculations
        /// </summary>
        public const double TemperatureSafetyOffset = 5;

        /// <summary>
        /// Calculate the refrigerant mass flow in kg/s
        /// </summary>
        /// <param name="Qo_std">Standard cooling performance in kW</param>
        /// <param name="hV1_std">Specific enthalpy value of refrigerant at the evaporator outlet in kJ/kg</param>
        /// <param name="hc2_std">Specific enthalpy value of refrigerant at the condenser outlet in kJ/kg</param>
        /// <returns>Refrigerant mass flow in kg/s</returns>
        public static double mR_std(double Qo_std, double hV1_std, double hc2_std)
        {
            // Mass flow is Qo divided by the enthalpy difference. Example: 18 kW / (430 - 250)
            // kJ/kg = 0.1 kg/s. If the two enthalpies are equal, the result is Infinity.
            return Qo_std / (hV1_std - hc2_std);
        }

        /// <summary>
        /// Calculate the quench gas mass flow in kg/s
        /// </summary>
        /// <param name="Qo_std">Standard cooling performance in kW</param>
        /// <param name="hV1_std">Specific enthalpy value of refrigerant at the evaporator outlet in kJ/kg</param>
        /// <param name="h8_std">Specific enthalpy value of the refrigerant at the inlet of the desuperheater (point 8) in kJ/kg</param>
        /// <returns>Quench gas mass flow in kg/s</returns>
        public static double mND_std(double Qo_std, double hV1_std, double h8_std)
        {
            // Same form as mR_std, but with h8 in place of hc2.
            return Qo_std / (hV1_std - h8_std);
        }

        /// <summary>
        /// Calculate the specific enthalpy value of refrigerant at the evaporator outlet in kJ/kg from evaporation temperature and compressor input pressure
        /// </summary>
        /// <param name="refrigerant">The refrigerant to use for this calculation.</param>
        /// <param name="to">Final target evaporation temperature in °C</param>
        /// <param name="po">Evaporation pressure in bar</param>
        /// <returns>Specific enthalpy value of refrigerant at the evaporator outlet in kJ/kg</returns>
        public static double hV1_std(String refrigerant, double to, double po)
        {
			double h = ReflibAny.ILK_h_V(refrigerant, (to + CalculationManager.TemperatureOffset), po * Math.Pow(10.0, 5));

			return h / 1000.0;
        }

        /// <summary>
        /// Calculate the specific volume of the gases that are sucked in by the compressor at the evaporator outlet at a known evaporation temperature and compressor intake
        /// </summary>
        /// <param name="refrigerant">The refrigerant to use for this calculation.</param>
        /// <param name="po">Evaporation pressure in bar</param>
        /// <param name="to">Final target evaporation temperature in °C</param>
        /// <returns>Specific volume in m³/kg</returns>
        public static double vV1_std(String refrigerant, double po, double to)
        {
            double v = ReflibAny.ILK_V_V(refrigerant, (to + CalculationManager.TemperatureOffset), po * Math.Pow(10.0, 5.0));

            return v;
        }

        /// <summary>
        /// Calculate the standard condensing temperature from the compressor high side pressure in °C
        /// </summary>
        /// <param name="refrigerant">The refrigerant to use for this calculation.</param>
        /// <param name="pHD">High side pressure in bar</param>
        /// <returns>Standard condensing temperature in °C</returns>
        public static double tc2_std(String refrigerant, double pHD)
        {
            // The ILK_t_B result is in Kelvin and is shifted back to °C here. Its counterpart pB
            // uses ILK_p_B, not ILK_p_D.
            double t = ReflibAny.ILK_t_B(refrigerant, pHD * Math.Pow(10.0, 5)) - CalculationManager.TemperatureOffset;

            return t;
        }

        /// <summary>
        /// Calculate the specific enthalpy value of the refrigerant at the inlet of the desuperheater in kJ/kg 
        /// </summary>
        /// <param name="refrigerant">The refrigerant to use for this calculation.</param>
        /// <param name="tFUA">Temperature of the liquid refrigerant in the receiver (condensate temperature in °C).</param>
        /// <returns>Specific enthalpy value of the refrigerant at the inlet of the desuperheater in kJ/kg</returns>
        public static double h8_std(String refrigerant, double tFUA)
        {
			double h = ReflibAny.ILK_h_L(refrigerant, tFUA + CalculationManager.TemperatureOffset);

            return h / 1000.0;
        }

        /// <summary>
        /// Calculate the high side pressure from the standard condensing temperature in bar
        /// </summary>
        /// <param name="refrigerant">The refrigerant to use for this calculation.</param>
        /// <param name="tc">Standard condensing temperature in °C</param>
        /// <returns>High side pressure in bar</returns>
        public static double pHD(String refrigerant, double tc)
        {
            // ILK_p_D is also used by po. pHD and po differ only in their meaning.
            double p = ReflibAny.ILK_p_D(refrigerant, tc + CalculationManager.TemperatureOffset);

            return p / Math.Pow(10.0, 5);
        }

        /// <summary>
        /// Calculate the compressor intake pressure from evaporation temperature in bar
        /// </summary>
        /// <param name="refrigerant">The refrigerant to use for this calculation.</param>
        /// <param name="to">Final target evaporation temperature in °C</param>
        /// <returns>Compressor intake pressure in bar</returns>
        public static double po(String refrigerant, double to)
        {
            double p = ReflibAny.ILK_p_D(refrigerant, (to + CalculationManager.TemperatureOffset));

            return p / Math.Pow(10.0, 5);
        }

        public static double pB(String refrigerant, double tc)
        {
            double p = ReflibAny.ILK_p_B(refrigerant, tc + CalculationManager.TemperatureOffset);

            return p / Math.Pow(10.0, 5);
        }

        /// <summary>
        /// Calculate the evaporation temperature
        /// </summary>
        /// <param name="refrigerant">Das Kältemittel.</param>
        /// <param name="p">Evaporation pressure in bar</param>
        /// <returns>Evaporation temperatur</returns>
        public static double t(String refrigerant, double p)
        {
            // Same double.MinValue sentinel as CO2.t, returned for a non-positive pressure.
            if (p <= 0)
            {
                return Double.MinValue;
            }

            double t = ReflibAny.ILK_t_D(refrigerant, (p * Math.Pow(10.0, 5)));

            return t - CalculationManager.TemperatureOffset;
        }

        // ************************************************************************************* //
        // ************************************************************************************* //
        // *********************** formulas for the inference of internal values ***************** //
        // ************************************************************************************* //
        // ************************************************************************************* //

        /// <summary>
        /// Calculate the current value ccording to the following equation 
        /// (the equation is based on U=400 V and F=50 Hz): <br />
        /// I=(K0+K1*Pel+K2*Pel²+K3*Pel³) * (400 V/U) * (F/50 Hz)
        /// </summary>
        /// <param name="Pel_std">The power consumption of the compressor in kW</param>
        /// <param name="coefficients">Four factors for the equation</param>
        /// <param name="frequency">Motor frequency</param>
        /// <param name="voltage">Motor voltage</param>
        /// <returns>The current</returns>
        public static double I(double Pel_std, double[] coefficients, double frequency, double voltage)
        {
            // This check runs only in Debug builds. In Release, a short array throws
            // IndexOutOfRangeException.
            Debug.Assert(coefficients != null && coefficients.Length == 4, "The number of coefficients must be a total of 4.");

            // Cubic in Pel, scaled from the 400 V / 50 Hz reference. Example: at 230 V and 60 Hz
            // the factor is 400/230 * 60/50 ≈ 2.087. A voltage of 0 gives Infinity.
            return (coefficients[0] + coefficients[1] * Pel_std + coefficients[2] * Math.Pow(Pel_std, 2) + coefficients[3] * Math.Pow(Pel_std, 3)) * (400 / voltage) * (frequency / 50);
        }

        /// <summary>
        /// Parabolic calculation function for the determination of e.g. the standard cooling output.
        /// </summary>
        /// <param name="x">e.g. evaporation temperature</param>
        /// <param name="y">e.g. standard condensing temperature</param>
        /// <param name="coefficients">Ten factors for the calculation equation</param>
        /// <returns>Determined value according to the parabola function</returns>
        public static double Qo_std(double x, double y, double[] coefficients)
        {
            Debug.Assert(coefficients != null && coefficients.Length == 10, "The number of coefficients must be a total of 10.");

            // Full bivariate cubic with 10 terms. The coefficient order is fixed: 1, x, y, x², xy,
            // y², x³, x²y, xy², y³.
            double z = coefficients[0]
                       + coefficients[1] * x
                       + coefficients[2] * y
                       + coefficients[3] * Math.Pow(x, 2)
                       + coefficients[4] * x * y
                       + coefficients[5] * Math.Pow(y, 2)
                       + coefficients[6] * Math.Pow(x, 3)
                       + coefficients[7] * Math.Pow(x, 2) * y
                       + coefficients[8] * x * Math.Pow(y, 2)
                       + coefficients[9] * Math.Pow(y, 3);

            return z;

        }

        /// <summary>
        /// Parabolic calculation function for the determination of e.g. the standard power input.
        /// </summary>
        /// <param name="x">e.g. evaporation temperature</param>
        /// <param name="y">e.g. standard condensing temperature</param>
        /// <param name="coefficients">Ten factors for the calculation equation</param>
        /// <returns>Determined value according to the parabola function</returns>
        public static double Pel_std(double x, double y, double[] coefficients)
        {
            Debug.Assert(coefficients != null && coefficients.Length == 10, "The number of coefficients must be a total of 10.");

            // Same polynomial and coefficient order as Qo_std. The two are kept as separate
            // methods only in name.
            double z = coefficients[0]
                       + coefficients[1] * x
                       + coefficients[2] * y
                       + coefficients[3] * Math.Pow(x, 2)
                       + coefficients[4] * x * y
                       + coefficients[5] * Math.Pow(y, 2)
                       + coefficients[6] * Math.Pow(x, 3)
                       + coefficients[7] * Math.Pow(x, 2) * y
                       + coefficients[8] * x * Math.Pow(y, 2)
                       + coefficients[9] * Math.Pow(y, 3);

            return z;
        }

        /// <summary>
        /// The heat quantity that is discharged to the condenser via a heat medium. (HA-FAT) 
        /// Qc is the sum of the vapor capacity and the power consumption (by the compressor),
        /// if the power consumption is used up completely as heat. However, for our compressors this is only possible
        /// approximately 85% of this heat. Since the compressor(s) or compressor(s) are not housed in a cooling chamber, 
        /// but the cooler air is located in the machine room and can usually be dissipated unhindered, this is not generally the case.
        /// 
        /// In addition, in the Caldedex Heat Pump Calculator Qc= Q0 + Pel and not Qc=Q0+ 0.85*Pel, see Caldedex archive diagrams.
        /// </summary>
        /// <param name="Qo_Verdichter">Vapor capacity</param>
        /// <param name="Pel">Power Consumption in kW</param>
        /// <param name="IsHA">Calculate for HA?</param>
        public static double Qc(double Qo_Verdichter, double Pel, bool IsHA)
        {
            // With IsHA, 85% of Pel is counted as heat. Example: Qo = 20 and Pel = 10 give 28.5
            // with IsHA and 30 without.
            return IsHA ? (Qo_Verdichter + 0.85 * Pel) : (Qo_Verdichter + Pel);
        }

        private static double maxEfcFq(double Pmax, double Pel, double a, double[] c)
        {
            // Larger root of c2*f² + c1*f + (c0 - a*Pmax/Pel) = 0. If the discriminant is
            // negative, the result is NaN. If c2 is 0, the division gives Infinity or NaN. Only
            // c[0] to c[2] are read.
            double maxEfcFq = (-c[1] + Math.Sqrt(Math.Pow(c[1],2) - 4 * c[2] * (c[0]-((a * Pmax)/Pel)))) / (2 * c[2]);
            // Rounded down to a whole frequency.
            return Math.Floor(maxEfcFq);
        }

        /// <summary>
        /// Calculate the max. efficiency drive frequency
        /// </summary>
        /// <param name="Pmax">The maximum power consumption</param>
        /// <param name="Pel">The power consumption</param>
        /// <param name="f">The frequency</param>
        /// <param name="c">Four factors for the equation.</param>
        public static double MaxEfcFq(double Pmax, double Pel, double f, double[] c)
        {
            // An exact comparison with 50. Any other frequency, including 49.9, uses the 1.205
            // factor.
            double a = f == 50 ? 1 : 1.205;
            return maxEfcFq(Pmax, Pel, a, c);
        }

        /// <summary>
        /// Calculate the temperature at point D (Condensing temperature at start of condensation / end of liquefaction)
        /// </summary>
        /// <param name="refrigerant">The refrigerant to use for this calculation</param>
        /// <param name="tcM">Arithmetical mean of the condensing and operating projection points as per the DIN standard</param>
        public static double tcD(String refrigerant, double tcM)
        {
            // Fixed-point search. tcMp is the mirror of tc2_stdM about tcM, so the mean of the two
            // stays tcM.
            double pHDM = pHD(refrigerant, tcM);
            double old_pHD = 0;
            double tc2_stdM = ReflibAny.ILK_t_B(refrigerant, pHDM * Math.Pow(10.0, 5)) - CalculationManager.TemperatureOffset;
            double tcMp = 2 * tcM - tc2_stdM;

            // Stops once two successive pressure averages agree within 1e-7 bar. There is no
            // iteration cap, so a non-converging refrigerant loops indefinitely.
            while (Math.Abs(pHDM - old_pHD) > 0.0000001)
            {
                pHDM = (pB(refrigerant, tc2_stdM) + pHD(refrigerant, tcMp)) / 2;
                tc2_stdM = tc2_std(refrigerant, pHDM);
                tcMp = 2 * tcM - tc2_stdM;
                // Recomputed after the update, so the loop compares this estimate with pHDM from
                // the same pass.
                old_pHD = (pB(refrigerant, tc2_stdM) + pHD(refrigerant, tcMp)) / 2;
            }

            return tcMp;
        }

        /// <summary>
        /// Calculate the arithmetical mean of the condensing and operating projection points as per the DIN standard
        /// </summary>
        /// <param name="refrigerant">The refrigerant to use for this calculation</param>
        /// <param name="tcD">Condensing temperature at start of condensation / end of liquefaction</param>
        public static double tcM(String refrigerant, double tcD)
        {
            double pHDD = pHD(refrigerant, tcD);
            double tcD2 = ReflibAny.ILK_t_B(refrigerant, pHDD * Math.Pow(10.0, 5)) - CalculationManager.TemperatureOffset;

            // Mean of tcD and the bubble temperature at tcD's dew pressure. Example: tcD = 40 and
            // bubble = 36 give tcM = 38.
            return (tcD + tcD2) / 2;
        }

        public static double toM(String refrigerant, double toD, double tcD, double dtc2u)
        {
            double pHDD = pHD(refrigerant, tcD);
            double tc2_stdD = tc2_std(refrigerant, pHDD);

            double hD1 = ReflibAny.ILK_h_L(refrigerant, (tc2_stdD - dtc2u) + CalculationManager.TemperatureOffset);

            double pHDZ = pHD(refrigerant, toD);
            double tc2_stdZ = tc2_std(refrigerant, pHDZ);
            double hz1 = ReflibAny.ILK_h_L(refrigerant, tc2_stdZ + CalculationManager.TemperatureOffset);
            double hz2 = ReflibAny.ILK_h_Tp(refrigerant, toD + CalculationManager.TemperatureOffset, pHDZ * Math.Pow(10.0, 5));

            // Fraction of the way hD1 lies between the bubble-point enthalpy and the enthalpy at
            // toD. This fraction weights the averaging below.
            double hTL = (hD1 - hz1) / (hz2 - hz1);

            // With hTL = 0 the result is the plain mean of toD and tc2_stdZ. With hTL = 1 it is
            // toD.
            return (toD * (1 + hTL) + tc2_stdZ * (1 - hTL)) / 2;
        }

        public static double toD(String refrigerant, double toM, double tcM, double dtc2u)
        {
            double tcDraft = tcD(refrigerant, tcM);
            double pHDDraft = pHD(refrigerant, tcDraft);
            double tc2_stdDraft = tc2_std(refrigerant, pHDDraft);

            // hc2u is given in kJ/kg. It is multiplied by 1000 before being passed on, because
            // that overload compares it against library values in J/kg.
            double hc2_u = HG.hc2u(refrigerant, tc2_stdDraft, dtc2u);

            return toD(refrigerant, toM, hc2_u * 1000);
        }

        public static double toD(String refrigerant, double toM, double ho2, int maxIterationCount = 20)
        {
            double currentpo = po(refrigerant, toM);

            double toDraft = toM;
            double oldToDraft = CalculationParameters.EmptyDoubleValue;
            double oldToDraft2 = CalculationParameters.EmptyDoubleValue;
            double oldHz1Draft2 = CalculationParameters.EmptyDoubleValue;

            int iterationCount = 1;

            // oldToDraft starts at EmptyDoubleValue, so the loop runs at least once as long as
            // that value differs from toM by more than 1e-4.
            while (Math.Abs(toDraft - oldToDraft) > 0.0001)
            {
                // Step size from the previous pass. It is used on pass 2 to detect divergence.
                double deltaT = Math.Abs(toDraft - oldToDraft) + 0.0001;

                double tc2_std_MinusDraft = ReflibAny.ILK_t_B(refrigerant, currentpo * Math.Pow(10.0, 5)) - CalculationManager.TemperatureOffset;
                oldToDraft = ReflibAny.ILK_t_D(refrigerant, currentpo * Math.Pow(10.0, 5)) - CalculationManager.TemperatureOffset;

                //Punkt 6 besteht aus h6:=h(t6;p) und h(t6; p) -> h(Z); p:=Verdampfungsdruck aus p0
                //t6 := Siedetemperatur bzgl p in °C; t6 := Tsat(p)
                double hex_tc2_std_MinusDraft = ReflibAny.ILK_h_L(refrigerant, tc2_std_MinusDraft + CalculationManager.TemperatureOffset);//h(t;x=0)

                //Im einphasigen Gebiet ist h(t6; p) = h(Verdampfereintrittszustand für die Temperatur:= Verdampferzulaufstemperatur)
                double hex_h6 = ReflibAny.ILK_h_Tp(refrigerant, toDraft + CalculationManager.TemperatureOffset, currentpo * Math.Pow(10.0, 5));//h(tz;p)

                // ho2 must be in J/kg here, because the other terms come straight from the library
                // unconverted.
                double hTL = (ho2 - hex_tc2_std_MinusDraft) / (hex_h6 - hex_tc2_std_MinusDraft);//Für Punkt D 

                // Solved form of toM = (toD(1+hTL) + tsat(1-hTL)) / 2, the inverse of the toM
                // method.
                toDraft = (2 * toM - tc2_std_MinusDraft * (1 - hTL)) / (1 + hTL);
                // The pressure for the next pass is taken from the draft temperature through the
                // dew curve.
                currentpo = pHD(refrigerant, toDraft);

                // If the second step is larger than the first, the iteration is treated as
                // diverging and falls back to tcD.
                if (iterationCount == 2 && Math.Abs(toDraft - oldToDraft) > deltaT)
                {
                    toDraft = tcD(refrigerant, toM);
                    return toDraft;
                }

                // Remembers the second-to-last pass so that the final pass can average against it.
                if(iterationCount == maxIterationCount - 1)
                {
                    oldToDraft2 = toDraft;
                    oldHz1Draft2 = hex_tc2_std_MinusDraft;
                }

                if (iterationCount >= maxIterationCount)
                {
                    // At the cap, the mean of the last two drafts is used only if their mean
                    // bubble enthalpy is below ho2. Otherwise the method falls back to tcD.
                    if((hex_tc2_std_MinusDraft + oldHz1Draft2) / 2 < ho2)
                    {
                        toDraft = (toDraft + oldToDraft2) / 2;
                        return toDraft;
                    }

                    toDraft = tcD(refrigerant, toM);
                    return toDraft;
                }

                iterationCount++;
            }

            return toDraft;
        }
    }
}
