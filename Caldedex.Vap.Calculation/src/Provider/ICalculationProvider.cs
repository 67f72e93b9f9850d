namespace Caldedex.Vap.Calculation.Provider
{
    using System;

    /// <summary>
    /// The provider to use for the calculation.
    /// </summary>
    public interface ICalculationProvider : IDisposable
    {
        /// <summary>
        /// Calculates the values internally using Start or Nominal values.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>The calculation results.</returns>
        CalculationResults Calculate(CalculationParameters parameter);

        /// <summary>
        /// Preliminary calculation to reveal the needed environment.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        void PreCalculate(CalculationParameters parameter);

        /// <summary>
        /// Validates the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        void Validate(CalculationParameters parameter);
    }
}
