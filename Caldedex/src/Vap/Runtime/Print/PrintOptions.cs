/*
 * Bit flags choosing print sections; each is a distinct power of two, so they combine with OR:
 * 0x1|0x8 = 0x9.
 */
namespace Caldedex.Vap.Runtime.Print {

    [System.Flags]
    public enum PrintOptions
    {
        None = 0x0,
        PerformanceData = 0x1,
        OperationLimits = 0x2,
        ScopeOfSupplyAndAccessories = 0x4,
        ProductImage = 0x8,
        TechnicalData = 0x10,
        DimensionsAndConnections = 0x20,
        TablePerformanceData = 0x40
    }
}
