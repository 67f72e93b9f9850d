namespace Caldedex.Vap.Calculation.Units
{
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
		/// Watt is handled only in this direction.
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
		/// Watt has no case here, so a value entered in Watt passes through unchanged.
		/// </summary>
		public static double ConvertRefrigerantCapacityForCalculation(double value, Unit unit)
		{
			switch (unit)
			{
				case Unit.BTUh: value = value / 3413; break;
				case Unit.ton: value = value / 0.284345136; break;
				case Unit.kcalh: value = value / 859.8452279; break;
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
	}
}
