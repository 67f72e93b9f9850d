/*
 * Holds one set of calculation outputs with the VapCapacityData they belong to, as plain settable
 * properties with no checks on assignment; only the two totals are derived.
 */
using Caldedex.Vap.Runtime.DataLayer.Vap;

namespace Caldedex.Vap.Calculation.Provider
{
    public class CalculationResults
    {
        public VapCapacityData CapacityData { get; set; }

        public double Qo_Verdichter1 { get; set; }
        public double Qo_Verdichter2 { get; set; }
        public double Qo_Verdampfer1 { get; set; }
        public double Qo_Verdampfer2 { get; set; }
        public double Pel1 { get; set; }
        public double Pel2 { get; set; }
        public double Qc { get; set; }
        public double COP { get; set; }
        public double mR { get; set; }
        public double I1 { get; set; }
        public double I2 { get; set; }
        public double PHD { get; set; }
        public double Po { get; set; }
        public double TFUA { get; set; }
        public double M { get; set; }
        public double Tc { get; set; }
        public double FEFC { get; set; }
        public double Tv2 { get; set; }
        public double CurrentXAxisPosition { get; set; }
        public double CurrentYAxisPosition { get; set; }

        /// <summary>
        /// Summed on each read, so it tracks later changes to Qo_Verdichter1 and Qo_Verdichter2;
        /// for example 3.5 and 2.0 give 5.5.
        /// </summary>
        public double Qo_VerdichterTotal
        {
            get
            {
                return this.Qo_Verdichter1 + this.Qo_Verdichter2;
            }
        }
        /// <summary>
        /// Same sum for the Verdampfer pair; unset properties default to 0, so an untouched pair
        /// totals 0.
        /// </summary>
        public double Qo_VerdampferTotal
        {
            get
            {
                return this.Qo_Verdampfer1 + this.Qo_Verdampfer2;
            }
        }
    }
}
