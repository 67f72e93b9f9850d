/*
 * Holds raw calculation output values. The unit attributes tag each value with a unit type or a
 * fixed unit, and DisplayFormat sets how many decimals are shown.
 */
using System.ComponentModel.DataAnnotations;
using Caldedex.Vap.Calculation.Units;
namespace Caldedex.Vap.Calculation;

public class CalculationResultsRaw
{
    /// <summary>
    /// A public field rather than a property, with no unit or format attribute. m_flash also has
    /// neither attribute.
    /// </summary>
    public double m_fluid;

    [UnitType(UnitType.RefrigerantCapacity)]
    public double Qo_std
    {
        get;
        set;
    }

    [UnitType(UnitType.RefrigerantCapacity)]
    public double Qo_comp
    {
        get;
        set;
    }

    [UnitType(UnitType.RefrigerantCapacity)]
    public double Qo_evap
    {
        get;
        set;
    }

    /// <summary>
    /// Mass flows use the fixed unit Unit.kgh and are shown with three decimals and group
    /// separators by N3.
    /// </summary>
    [Unit(Units.Unit.kgh)]
    [DisplayFormat(DataFormatString = "{0:N3}")]
    public double m_std
    {
        get;
        set;
    }

    [Unit(Units.Unit.kgh)]
    [DisplayFormat(DataFormatString = "{0:N3}")]
    public double m_comp
    {
        get;
        set;
    }

    [Unit(Units.Unit.kgh)]
    [DisplayFormat(DataFormatString = "{0:N3}")]
    public double m_evap
    {
        get;
        set;
    }

    public double m_flash
    {
        get;
        set;
    }

    [UnitType(UnitType.Volume)]
    public double V1_std
    {
        get;
        set;
    }

    [UnitType(UnitType.Volume)]
    public double V1
    {
        get;
        set;
    }

    [UnitType(UnitType.DrivePower)]
    [DisplayFormat(DataFormatString = "{0:N2}")]
    public double P_std
    {
        get;
        set;
    }

    [UnitType(UnitType.DrivePower)]
    [DisplayFormat(DataFormatString = "{0:N2}")]
    public double P
    {
        get;
        set;
    }

    /// <summary>
    /// COP values have no unit attribute and are shown with two decimals.
    /// </summary>
    [DisplayFormat(DataFormatString = "{0:N2}")]
    public double COP_comp
    {
        get;
        set;
    }

    [DisplayFormat(DataFormatString = "{0:N2}")]
    public double COP_evap
    {
        get;
        set;
    }
}
