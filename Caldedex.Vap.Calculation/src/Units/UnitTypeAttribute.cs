/*
 * Attribute holding one UnitType, given at construction and still writable via Type.
 */
using System;

namespace Caldedex.Vap.Calculation.Units
{
    public class UnitTypeAttribute : Attribute
    {
        public UnitTypeAttribute(UnitType type)
        {
            Type = type;
        }
        public UnitType Type { get; set; }
    }
}
