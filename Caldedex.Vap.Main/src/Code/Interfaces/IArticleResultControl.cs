using System.Windows;
using Caldedex.Vap.Calculation;

namespace Caldedex.Vap.Main.Code.Interfaces
{
    /// <summary>
    /// The result panel of the article page, one per compressor type. The values are the texts
    /// shown (null where the type has no such value); the article page copies them into the tender
    /// text and the print.
    /// </summary>
    public interface IArticleResultControl
    {
        /// <summary>
        /// Shows the results; null clears the values.
        /// </summary>
        void Load(CalculationResults results);

        Visibility VisibilityCurrent { get; set; }

        Visibility VisibilityVerdichtungsendtemperatur { get; set; }

        object Verdichterkälteleistung1 { get; }

        object Verdichterkälteleistung2 { get; }

        object VerdichterkälteleistungTotal { get; }

        object VerdichterkälteleistungUnit { get; }

        object Verdampferkälteleistung1 { get; }

        object Verdampferkälteleistung2 { get; }

        object VerdampferkälteleistungTotal { get; }

        object VerdampferkälteleistungUnit { get; }

        object Leistungsaufname1 { get; }

        object Leistungsaufname2 { get; }

        object LeistungsaufnameTotal { get; }

        object LeistungsaufnameUnit { get; }

        object Stromaufnahme1 { get; }

        object Stromaufnahme2 { get; }

        object StromaufnahmeTotal { get; }

        object StromaufnahmeUnit { get; }

        object Kaelteleistungszahl { get; }

        object Verfluessigungsleistung { get; }

        object VerfluessigungsleistungUnit { get; }

        object Massenstrom { get; }

        object MassenstromUnit { get; }

        object TemperaturZwischenkühleraustritt { get; }

        object Verdichtungsendtemperatur { get; }
    }
}
