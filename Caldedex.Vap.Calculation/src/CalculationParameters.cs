/*
 * Holds the inputs of one compressor calculation for serialization with Newtonsoft.Json. Numeric
 * inputs start at EmptyDoubleValue to mark them unset, and voltages default to 400. The referenced
 * article, capacity data, motor and host are left out of the JSON, and their IDs are written
 * through read-only properties.
 */
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Enums;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;
using Caldedex.Vap.Calculation.Extensions;
using Newtonsoft.Json;

namespace Caldedex.Vap.Calculation;

public class CalculationParameters
{
    /// <summary>
    /// Unset inputs hold this value rather than zero or null, and that includes the nullable Tle.
    /// </summary>
    public static double EmptyDoubleValue => double.MinValue;

    public double To { get; set; } = EmptyDoubleValue;

    public double Tc { get; set; } = EmptyDoubleValue;

    public double Tg2 { get; set; } = EmptyDoubleValue;

    public double? Tle { get; set; } = EmptyDoubleValue;

    public double Phd { get; set; } = EmptyDoubleValue;

    public double Tv1 { get; set; } = EmptyDoubleValue;

    public double Dtc2u { get; set; } = EmptyDoubleValue;

    public double Dto2h { get; set; } = EmptyDoubleValue;

    public double Voltage1 { get; set; } = 400;

    public double Voltage2 { get; set; } = 400;

    public double VoltageMotor { get; set; } = 400;

    public bool DoCalc { get; set; } = true;

    public CalculationParameters()
    {
    }

    public CalculationParameters(CalculationParameters cparams)
    {
        this.CopyInstance(cparams);
    }

    [JsonIgnore]
    public IVapHost AppHost { get; set; }

    [JsonIgnore]
    public Article Compressor { get; set; }

    /// <summary>
    /// Null when no compressor is set. Because Compressor is ignored, this ID is what the JSON
    /// carries.
    /// </summary>
    public int? ArticleId => Compressor?.ID;

    [JsonIgnore]
    public VapCapacityData CapacityData { get; set; }

    public int? VapCapacityDataId => CapacityData?.ID;

    [JsonIgnore]
    public VapMotor Motor { get; set; }
    public int? MotorId => Motor?.ID;

    public string RefrigerantAshrae { get; set; }

    public double Frequency1 { get; set; }

    public double Frequency2 { get; set; }

    public double FrequencyMotor { get; set; }

    public double RotationSpeed { get; set; }

    public ArticleUsage Usage { get; set; }

    public FrequencyChanger FrequencyChanger { get; set; }

    public ReferenceTemperature ReferenceTemperature { get; set; }

    public bool IsDto2h100P { get; set; }

    public bool IsSuctionGasTemp { get; set; }

    public bool DoCalcTv2 { get; set; }

    /// <summary>
    /// Computed by an extension method on every read, so it follows the current inputs.
    /// </summary>
    public LimitsState OperatingLimitsState => this.GetOperatingLimitsState();

    public LimitsState ParameterLimitsState => this.GetParameterLimitsState();

    /// <summary>
    /// MemberwiseClone is shallow, so the clone shares AppHost, Compressor, CapacityData and Motor
    /// with the original.
    /// </summary>
    public CalculationParameters Clone() => (CalculationParameters)this.MemberwiseClone();
}
