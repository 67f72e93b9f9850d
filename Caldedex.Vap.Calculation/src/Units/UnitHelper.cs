/*
 * Resolves the concrete Unit for a kind of quantity. GetUnitByUnitTypeSimple returns fixed
 * calculation units, while GetUnitByUnitType takes pressure, drive power, temperature and capacity
 * from HostSettings and derives the offset unit from the temperature choice. The overload without
 * settings uses Host.Current, the override overload swaps one resolved unit for another, and the
 * decimal-place and format helpers build on the settings-based lookup.
 */
using Caldedex.Vap.Calculation.Extensions;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;
using System;
using System.ComponentModel.DataAnnotations;

namespace Caldedex.Vap.Calculation.Units
{
	public static class UnitHelper
	{
		/// <summary>
		/// Ignores user settings entirely; Percentage is listed here but not in the settings-based
		/// lookup, where it throws.
		/// </summary>
		public static Unit GetUnitByUnitTypeSimple(UnitType type)
		{
			switch (type)
			{
				case UnitType.Current: return Unit.Ampere;
				case UnitType.Frequency: return Unit.Hz;
				case UnitType.Pressure: return Unit.bar;
				case UnitType.DrivePower: return Unit.kWatt;
				case UnitType.Temperature: return Unit.Celsius;
				case UnitType.TemperatureOffset: return Unit.Kelvin;
				case UnitType.RefrigerantCapacity: return Unit.kWatt;
				case UnitType.MassFlow: return Unit.kgs;
				case UnitType.RotationSpeed: return Unit.rpm;
				case UnitType.Torque: return Unit.Newtonmeter;
				case UnitType.Voltage: return Unit.Volt;
				case UnitType.Volume: return Unit.m3kg;
				case UnitType.Percentage: return Unit.Percent;
				
				default: throw new ArgumentOutOfRangeException(string.Format("{0} UnitType '{1}' not supported","GetUnitByUnitTypeSimple",type));
			}
		}

		public static Unit GetUnitByUnitType(UnitType type, HostSettings settings)
		{
			switch (type)
			{
				case UnitType.Current: return Unit.Ampere;
				case UnitType.Frequency: return Unit.Hz;
				// Prefs mapping
				case UnitType.Pressure: return settings.GetUserPressureUnit();
				case UnitType.DrivePower: return settings.GetUserDrivePowerUnit();
				case UnitType.Temperature: return settings.GetUserTemperatureUnit();
				// Follows the temperature choice: Fahrenheit gives Rankine, any other unit, such
				// as Celsius, gives Kelvin.
				case UnitType.TemperatureOffset: return settings.GetUserTemperatureUnit() == Unit.Fahrenheit ? Unit.Rankine : Unit.Kelvin;
				case UnitType.RefrigerantCapacity: return settings.GetUserRefrigerantCapacityUnit();
				case UnitType.MassFlow: return Unit.kgs;
				case UnitType.RotationSpeed: return Unit.rpm;
				case UnitType.Torque: return Unit.Newtonmeter;
				case UnitType.Voltage: return Unit.Volt;
				case UnitType.Volume: return Unit.m3kg;
				// unsupported
				default: throw new ArgumentOutOfRangeException(string.Format("{0} UnitType '{1}' not supported","GetUnitByUnitType",type));
			}
		}

		/// <summary>
		/// Desktop overload: the unit for the settings of <see cref="Host.Current"/>; no type
		/// (<see cref="UnitType.None"/>) gives <see cref="Unit.None"/>.
		/// </summary>
		public static Unit GetUnitByUnitType(UnitType type)
		{
			// None is caught here because the settings-based lookup has no case for it and would
			// throw.
			return type == UnitType.None ? Unit.None : GetUnitByUnitType(type, Host.Current.Settings);
		}

		public static Unit GetUnitByUnitType(UnitType type, Unit? overrideTargetUnit, Unit? overrideUnit, HostSettings settings)
		{
			var unit = GetUnitByUnitType(type, settings);
			// Applies only when both values are given and the resolved unit matches; for example
			// user kWatt, target kWatt, override Watt gives Watt, otherwise the user unit is
			// returned.
			if (overrideTargetUnit != null && overrideUnit != null && unit == overrideTargetUnit)
				unit = overrideUnit.Value;

			return unit;
		}

		public static int GetDecimalPlaces(UnitType type, HostSettings settings)
		{
			switch (type)
			{
				case UnitType.RefrigerantCapacity:
					{
						// Uses the plain lookup, so an override unit does not affect the decimal
						// count.
						var kwVal = GetUnitByUnitType(UnitType.RefrigerantCapacity, settings);
						switch (kwVal)
						{
							// BTUh and kcalh give whole numbers, every other capacity unit and
							// every other type gives 2.
							case Unit.BTUh:
							case Unit.kcalh:
								return 0;
							default:
								return 2;
						}
					}

				default:
					return 2;
			}
		}

		public static string GetNumberFormat(UnitType type, HostSettings settings)
		{
			var val = GetDecimalPlaces(type, settings);
			// For example BTUh gives "N0" and kWatt gives "N2", a standard .NET numeric format
			// string.
			return "N" + val ;
		}

	}
}
