using CalculationHelper = Caldedex.Vap.Calculation.CalculationManager;
using Caldedex.Vap.Calculation;
using Caldedex.Vap.Calculation.Provider;
using Caldedex.Vap.Calculation.Units;
using Caldedex.Vap.Main.Code.ListItems;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;
using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Zeta.EnterpriseLibrary.Tools;

namespace Caldedex.Vap.Main.Code.Base
{
    /// <summary>
    /// Base class for <see cref="PerformanceDataListItem"/> and <see cref="PerformanceDataSubListItem"/>.
    /// </summary>
    public abstract class PerformanceDataListItemBase
    {
        /// <summary>
        /// The <see cref="CalculationParameters"/> to use for calculations.
        /// </summary>
        protected readonly CalculationParameters[] _cparams;

        /// <summary>
        /// The calculated <see cref="CalculationResults"/>s.
        /// </summary>
        protected readonly CalculationResults[] _cresults = new CalculationResults[10];

        /// <summary>
        /// Creates a new instance of the <see cref="PerformanceDataListItemBase"/> class.
        /// </summary>
        /// <param name="params">The array of <see cref="CalculationParameters"/>.</param>
        protected PerformanceDataListItemBase(CalculationParameters[] @params)
        {
            // _cparams must be set before the Calculate call below, because Calculate reads it.
            _cparams = @params;

            // Calculate runs from the base constructor, before any derived constructor body, so
            // overrides can rely only on _cparams and field initializers. _cresults has 10 slots,
            // so an override that fills one slot per parameter needs at most 10 parameters.
            Calculate();
        }

        /// <summary>
        /// Performs the calculation and creates the <see cref="CalculationResults"/>.
        /// </summary>
        protected abstract void Calculate();

        /// <summary>
        /// Gets the 1st row head value.
        /// </summary>
        /// <value>The 1st row head value.</value>
        public abstract string RowHead1 { get; }

        /// <summary>
        /// Gets the 2nd row head value.
        /// </summary>
        /// <value>The 2nd row head value.</value>
        public abstract string RowHead2 { get; }

        /// <summary>
        /// Gets the 1st value.
        /// </summary>
        /// <value>The 1st value.</value>
        public abstract string Value1 { get; }

        /// <summary>
        /// Gets the 2nd value.
        /// </summary>
        /// <value>The 2nd value.</value>
        public abstract string Value2 { get; }

        /// <summary>
        /// Gets the 3rd value.
        /// </summary>
        /// <value>The 3rd value.</value>
        public abstract string Value3 { get; }

        /// <summary>
        /// Gets the 4th value.
        /// </summary>
        /// <value>The 4th value.</value>
        public abstract string Value4 { get; }

        /// <summary>
        /// Gets the 5th value.
        /// </summary>
        /// <value>The 5th value.</value>
        public abstract string Value5 { get; }

        /// <summary>
        /// Gets the 6th value.
        /// </summary>
        /// <value>The 6th value.</value>
        public abstract string Value6 { get; }

        /// <summary>
        /// Gets the 7th value.
        /// </summary>
        /// <value>The 7th value.</value>
        public abstract string Value7 { get; }

        /// <summary>
        /// Gets the 8th value.
        /// </summary>
        /// <value>The 8th value.</value>
        public abstract string Value8 { get; }

        /// <summary>
        /// Gets the 9th value.
        /// </summary>
        /// <value>The 9th value.</value>
        public abstract string Value9 { get; }

        /// <summary>
        /// Gets the 10th value.
        /// </summary>
        /// <value>The 10th value.</value>
        public abstract string Value10 { get; }

        /// <summary>
        /// Checks whether the calculation results are valid or not.
        /// </summary>
        /// <param name="value1">The 1st value.</param>
        /// <param name="value2">The 2nd value.</param>
        /// <param name="capacityData">The capacity data.</param>
        /// <returns><see langword="true"/> if the calculation results are valid, otherwise <see langword="false"/>.</returns>
        protected virtual bool InsideApplicationLimits(double value1, double value2, VapCapacityData capacityData)
        {
            // Check first polygon and if outside first polygon check the other polygons (ValidApplicationLimits1 and ValidApplicationLimits2)
            return (CalculationHelper.IsPointInsidePolygon(value1, value2, capacityData.ValidApplicationLimits) || CalculationHelper.IsPointInsidePolygon(value1, value2, capacityData.ValidApplicationLimits1) || CalculationHelper.IsPointInsidePolygon(value1, value2, capacityData.ValidApplicationLimits2));
        }

        /// <summary>
        /// Gets the <see cref="String"/> representation of the passed refrigerant capacity in the final <see cref="Unit"/> (All <see cref="UnitSystem"/>s).
        /// </summary>
        /// <param name="qo">The refrigerant capacity.</param>
        /// <returns>The <see cref="String"/> representation of the refrigerant capacity.</returns>
        protected string GetRefrigerantCapacityForDisplay(double qo)
        {
            var finalValue = UnitConverter.ConvertRefrigerantCapacityForDisplay(qo, Unit.kWatt, Unit.Watt);

            // Values above 99 lose their decimals and all others keep two. For example, 123.456
            // shows as "123" and 99.5 as "99.50", in the current culture's number format.
            if (finalValue > 99)
            {
                return finalValue.ToString("N0");
            }

            return finalValue.ToString("N2");
        }

        /// <summary>
        /// Gets a <see cref="Boolean"/> value indicating whether the current should be displayed or not.
        /// </summary>
        /// <value>
        /// 	<see langword="true"/> if the current should be displayed, otherwise <see langword="false"/>.
        /// </value>
        protected bool IsCurrentVisible
        {
            // The railway version always shows the current. Otherwise the current is shown only if
            // there is at least one parameter and both frequencies of the first one are 50 or 60.
            // For example, 50/60 shows it, 50/0 hides it, and a null or empty array hides it.
            get { return AppHost.Host.Current.Settings.IsMobileVersion ? true : _cparams != null && _cparams.Length > 0 && ((_cparams[0].Frequency1 == 50 || _cparams[0].Frequency1 == 60) && (_cparams[0].Frequency2 == 50 || _cparams[0].Frequency2 == 60)); }
        }
    }
}
