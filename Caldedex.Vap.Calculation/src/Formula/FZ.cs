using Caldedex.Vap.Reflib;
using Caldedex.Vap.Calculation;

namespace Caldedex.Vap.Calculation.Formula
{
    /// <summary>
    /// Adds a power frequency scaling to the HGZ formulas.
    /// </summary>
    public class FZ : HGZ
    {
        #region Formula 400 2017/2/16

        /// <summary>
        /// Befindet sich NICHT auf der Excel Dokumentation Seite!
        /// </summary>
        /// <param name="Pa_std"></param>
        /// <param name="Fp"></param>
        /// <returns></returns>
        public static double Pa(double Pa_std, double Fp)
        {
            // Same scaling as F.Pa and HG.Pel: standard power times the frequency factor.
            return Pa_std * Fp;
        }
        #endregion
    }
}
