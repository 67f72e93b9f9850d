namespace Caldedex.Vap.Calculation.Units
{
	using System.ComponentModel;

	/// <summary>
	/// Enum Unit
	/// </summary>
	public enum Unit
	{
		/// <summary>
		/// Default value. It has no Description attribute, unlike the other members.
		/// </summary>
		None = 0,
        /// <summary> Current unit ampere </summary>
        [Description("A")]
        Ampere = 1,
        /// <summary> Power unit watt </summary>
		[Description("W")]
		Watt = 2,
        /// <summary> Power unit kilowatt </summary>
        [Description("kW")]
		kWatt = 3,
        /// <summary> Power unit BTU per hour </summary>
        [Description("BTU/h")]
		BTUh = 4,
        /// <summary> Imperial unit ton per hour </summary>
        [Description("ton")]
		ton = 5,
        /// <summary> Calorific unit kcal per hour </summary>
        [Description("kcal/h")]
		kcalh = 6,
        /// <summary> Power unit horsepower </summary>
        [Description("hp")]
		hp = 7,
        /// <summary> Power unit pferdestärke "PS" </summary>
        [Description("PS")]
		PS = 8,
        /// <summary> Temperature unit celsius in degree </summary>
        [Description("°C")]
		Celsius = 9,
        /// <summary> Temperature unit 0 K = -273.15 °C</summary>
        [Description("K")]
		Kelvin = 10,
        /// <summary> Temperature unit fahrenheit in degree </summary>
        [Description("°F")]
		Fahrenheit = 11,
        /// <summary> Temperature unit absolute temperature scale starting at absolute zero - corresponds to °f + 459.67 </summary>
        [Description("R")]
		Rankine = 12,
        /// <summary> Frequenz unit hertz </summary>
        [Description("Hz")]
		Hz = 13,
        /// <summary> Pressure unit bar </summary>
        [Description("bar")]
		bar = 14,
        /// <summary> Pressure unit pound per square inch </summary>
        [Description("psi")]
		psi = 15,
        /// <summary> Pressure unit kilopascal </summary>
        [Description("kPa")]
		kPa = 16,
        /// <summary> Massflow in kilograms per second </summary>
        [Description("kg/s")]
		kgs = 17,
        /// <summary> Massflow in kilograms per hour </summary>
        [Description("kg/h")]
		kgh = 18,
        /// <summary> Rotation speed in revolutions per minute </summary>
        [Description("1/min")]
		rpm = 19,
        /// <summary> Torque in newton meter </summary>
        [Description("Nm")]
		Newtonmeter = 20,
        /// <summary> Voltage in volt</summary>
        [Description("V")]
		Volt = 21,
        /// <summary> Energy in kilowatt hour of one year </summary>
        [Description("kWh/a")]
		kWha = 22,
        /// <summary> Volume in cubic meter per kilogram </summary>
        [Description("m³/kg")]
		m3kg = 23,
	    /// <summary> Percent </summary>
	    [Description("%")]
	    Percent = 24
    }

	/// <summary>
	/// Enum UnitType
	/// </summary>
	public enum UnitType
	{
		/// <summary>
		/// The none
		/// </summary>
		None = 0,

		/// <summary>
		/// The current
		/// </summary>
		Current = 1,

		/// <summary>
		/// The frequency
		/// </summary>
		Frequency = 2,

		/// <summary>
		/// The pressure
		/// </summary>
		Pressure = 3,

		/// <summary>
		/// The drive power
		/// </summary>
		DrivePower = 4,

		/// <summary>
		/// The temperature
		/// </summary>
		Temperature = 5,

		/// <summary>
		/// The temperature offset
		/// </summary>
		TemperatureOffset = 6,

		/// <summary>
		/// The refrigerant capacity
		/// </summary>
		RefrigerantCapacity = 7,

		/// <summary>
		/// The mass flow
		/// </summary>
		MassFlow = 8,

		/// <summary>
		/// The rotation speed
		/// </summary>
		RotationSpeed = 9,

		/// <summary>
		/// The torque
		/// </summary>
		Torque = 10,

		/// <summary>
		/// The voltage
		/// </summary>
		Voltage = 11,

		/// <summary>
		/// The annual power consumption
		/// </summary>
		AnnualPowerConsumption = 12,

		/// <summary>
		/// The volume
		/// </summary>
		Volume = 13,

	    /// <summary>
	    /// Pairs with Unit.Percent, which is a separate enum with its own numbering.
	    /// </summary>
	    Percentage = 14
	}
}
