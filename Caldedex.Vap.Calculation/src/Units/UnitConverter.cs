namespace Caldedex.Vap.Calculation.Units
{
	using Caldedex.Vap.Runtime.BLL.Base.AppHost;

	public static class UnitConverter
	{
		/// <summary>
		/// Calculation values are in bar; 2 bar shows as 29.0 psi or 200 kPa. Other units pass
		/// through as they are.
		/// </summary>
		public static double ConvertPressureForDisplay(double value, Unit unit)
		{
			switch (unit)
			{
				case Unit.psi: value = value * 14.5036839357; break;
				case Unit.kPa: value = value * 100; break;
			}

			return value;
		}

		/// <summary>
		/// Exact inverse of ConvertPressureForDisplay; the factors must be kept matching.
		/// </summary>
		public static double ConvertPressureForCalculation(double value, Unit unit)
		{
			switch (unit)
			{
				case Unit.psi: value = value / 14.5036839357; break;
				case Unit.kPa: value = value / 100; break;
			}

			return value;
		}


		/// <summary>
		/// Calculation values are in kW; 10 kW shows as about 13.41 hp or 13.60 PS.
		/// </summary>
		public static double ConvertDrivePowerForDisplay(double value, Unit unit)
		{
			switch (unit)
			{
				case Unit.hp: value = value * 1.34102209; break;
				case Unit.PS: value = value * 1.35962162; break;
			}

			return value;
		}

		public static double ConvertDrivePowerForCalculation(double value, Unit unit)
		{
			switch (unit)
			{
				case Unit.hp: value = value / 1.34102209; break;
				case Unit.PS: value = value / 1.35962162; break;
			}

			return value;
		}


		/// <summary>
		/// If the user unit equals overrideTargetUnit, overrideUnit replaces it; both must be set.
		/// Watt is handled in both directions.
		/// </summary>
		public static double ConvertRefrigerantCapacityForDisplay(double value, Unit unit, Unit? overrideTargetUnit, Unit? overrideUnit)
		{
			if (overrideTargetUnit != null && overrideUnit != null && unit == overrideTargetUnit)
				unit = overrideUnit.Value;

			switch (unit)
			{
				case Unit.BTUh: value = value * 3413; break;
				case Unit.ton: value = value * 0.284345136; break;
				case Unit.kcalh: value = value * 859.8452279; break;
				case Unit.Watt: value = value * 1000; break;
			}

			return value;
		}

		/// <summary>
		/// A value entered in Watt is divided by 1000 to give kW.
		/// </summary>
		public static double ConvertRefrigerantCapacityForCalculation(double value, Unit unit)
		{
			switch (unit)
			{
				case Unit.BTUh: value = value / 3413; break;
				case Unit.ton: value = value / 0.284345136; break;
				case Unit.kcalh: value = value / 859.8452279; break;
				case Unit.Watt: value = value / 1000; break;
			}

			return value;
		}


		/// <summary>
		/// Absolute temperatures carry the +32 offset: 20 °C becomes 68 °F.
		/// </summary>
		public static double ConvertTemperatureForDisplay(double value, Unit unit)
		{
			if (unit == Unit.Fahrenheit)
				value = value * 9 / 5 + 32;

			return value;
		}

		public static double ConvertTemperatureForCalculation(double value, Unit unit)
		{
			if (unit == Unit.Fahrenheit)
				value = (value - 32) * 5 / 9;

			return value;
		}


		/// <summary>
		/// Offsets are differences, so they scale without the +32: 5 K becomes 9 °F.
		/// </summary>
		public static double ConvertTemperatureOffsetForDisplay(double value, Unit unit)
		{
			if (unit == Unit.Fahrenheit)
				value = value * 9 / 5;

			return value;
		}

		public static double ConvertTemperatureOffsetForCalculation(double value, Unit unit)
		{
			if (unit == Unit.Fahrenheit)
				value = value * 5 / 9;

			return value;
		}


		/// <summary>
		/// Desktop overload: converts to the user's pressure unit of <see cref="Host.Current"/>.
		/// </summary>
		public static double ConvertPressureForDisplay(double value)
		{
			return ConvertPressureForDisplay(value, UnitHelper.GetUnitByUnitType(UnitType.Pressure));
		}

		/// <summary>
		/// Desktop overload: converts to the user's drive power unit of <see cref="Host.Current"/>.
		/// </summary>
		public static double ConvertDrivePowerForDisplay(double value)
		{
			return ConvertDrivePowerForDisplay(value, UnitHelper.GetUnitByUnitType(UnitType.DrivePower));
		}

		/// <summary>
		/// Desktop overload: converts to the user's capacity unit of <see cref="Host.Current"/>.
		/// </summary>
		public static double ConvertRefrigerantCapacityForDisplay(double value)
		{
			return ConvertRefrigerantCapacityForDisplay(value, null, null);
		}

		/// <summary>
		/// Desktop overload: converts to the user's capacity unit of <see cref="Host.Current"/>, with
		/// the same override rule as the overload that takes the unit.
		/// </summary>
		public static double ConvertRefrigerantCapacityForDisplay(double value, Unit? overrideTargetUnit, Unit? overrideUnit)
		{
			return ConvertRefrigerantCapacityForDisplay(value, UnitHelper.GetUnitByUnitType(UnitType.RefrigerantCapacity), overrideTargetUnit, overrideUnit);
		}

		/// <summary>
		/// Desktop overload: converts to the user's temperature unit of <see cref="Host.Current"/>.
		/// </summary>
		public static double ConvertTemperatureForDisplay(double value)
		{
			return ConvertTemperatureForDisplay(value, UnitHelper.GetUnitByUnitType(UnitType.Temperature));
		}

		/// <summary>
		/// Desktop: converts a calculation value of the given type to the user's unit of
		/// <see cref="Host.Current"/>. Types without a user unit pass through unchanged.
		/// Temperature differences follow the temperature unit (°F gives the scale without offset).
		/// </summary>
		public static double ConvertForDisplay(UnitType type, double value)
		{
			switch (type)
			{
				case UnitType.Pressure: return ConvertPressureForDisplay(value);
				case UnitType.DrivePower: return ConvertDrivePowerForDisplay(value);
				case UnitType.RefrigerantCapacity: return ConvertRefrigerantCapacityForDisplay(value, null, null);
				case UnitType.Temperature: return ConvertTemperatureForDisplay(value);
				case UnitType.TemperatureOffset: return ConvertTemperatureOffsetForDisplay(value, UnitHelper.GetUnitByUnitType(UnitType.Temperature));
				default: return value;
			}
		}

		/// <summary>
		/// Desktop: the inverse of <see cref="ConvertForDisplay"/>, from the user's unit back to the
		/// calculation unit.
		/// </summary>
		public static double ConvertForCalculation(UnitType type, double value)
		{
			switch (type)
			{
				case UnitType.Pressure: return ConvertPressureForCalculation(value, UnitHelper.GetUnitByUnitType(UnitType.Pressure));
				case UnitType.DrivePower: return ConvertDrivePowerForCalculation(value, UnitHelper.GetUnitByUnitType(UnitType.DrivePower));
				case UnitType.RefrigerantCapacity: return ConvertRefrigerantCapacityForCalculation(value, UnitHelper.GetUnitByUnitType(UnitType.RefrigerantCapacity));
				case UnitType.Temperature: return ConvertTemperatureForCalculation(value, UnitHelper.GetUnitByUnitType(UnitType.Temperature));
				case UnitType.TemperatureOffset: return ConvertTemperatureOffsetForCalculation(value, UnitHelper.GetUnitByUnitType(UnitType.Temperature));
				default: return value;
			}
		}
	}
}
