/*
 * Fq evaluates a fixed sixth-degree polynomial in f; being static, it depends only on its
 * argument.
 */
namespace Caldedex.Vap.Calculation.Formula
{
    public class HG2pol : HG
    {
        public static double Fq(double f)
        {
            return 0.13661913589 + -0.0021491044224 * f + 0.0022718807311 * System.Math.Pow(f, 2) + -0.00011466837547 * System.Math.Pow(f, 3) + 2.9126352304E-06 * System.Math.Pow(f, 4) + -3.58193445E-08 * System.Math.Pow(f, 5) + 1.6733082956E-10 * System.Math.Pow(f, 6);
        }
    };
}
