/*
 * For the four article families that GetOperatingLimitsState reports as Unknown, tests the
 * parameters' To against the calculated Tc in the three application-limit polygons.
 */
namespace Caldedex.Vap.Calculation.Extensions
{
    public static class CalculationResultsExtension
    {
        public static bool GetInsideApplicationLimits(this CalculationResults results)
        {
            if (results.UnderlyingParameters.Compressor.IsShaLArticle || 
                results.UnderlyingParameters.Compressor.IsShgLArticle ||
                results.UnderlyingParameters.Compressor.IsSHGZArticle ||
                results.UnderlyingParameters.Compressor.IsShgPBArticle)
            {
                var t0 = results.UnderlyingParameters.To;
                var tc = results.Tc;

                // Returns false only when the point lies outside all three polygons; every other
                // compressor is always reported as inside.
                if (!CalculationManager.IsPointInsidePolygon(t0, tc, results.CapacityData.ValidApplicationLimits) &&
                    !CalculationManager.IsPointInsidePolygon(t0, tc, results.CapacityData.ValidApplicationLimits1) &&
                    !CalculationManager.IsPointInsidePolygon(t0, tc, results.CapacityData.ValidApplicationLimits2))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
