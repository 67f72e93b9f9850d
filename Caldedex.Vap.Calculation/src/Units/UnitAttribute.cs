/*
 * Attribute that records one fixed Unit, set by the constructor and settable afterward.
 */
using System;

namespace Caldedex.Vap.Calculation.Units
{
	public class UnitAttribute : Attribute
	{
		public UnitAttribute(Unit unit)
		{
			Unit = unit;
		}

		public Unit Unit { get; set; }
	}
}
