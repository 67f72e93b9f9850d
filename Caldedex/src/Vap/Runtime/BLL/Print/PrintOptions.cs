/*
 * Print section flags; the values are powers of two and combine, for example ProductImage |
 * TechnicalData = 24.
 */
namespace Caldedex.Vap.Runtime.BLL.Print
{
    [System.Flags]
    public enum PrintOptions
    {
        None = 0,
        PerformanceData = 1,
        OperationLimits = 2,
        ScopeOfSupplyAndAccessories = 4,
        ProductImage = 8,
        TechnicalData = 16,
        DimensionsAndConnections = 32,
        TablePerformanceData = 64,
    }
}
