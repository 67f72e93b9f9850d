using Caldedex.Vap.Reflib;
using Caldedex.Vap.Reflib.Exceptions;
using Xunit;

namespace Caldedex.Tests
{
    /// <summary>
    /// The wrapper of the refrigerant library (K, Pa, J/kg): an error of the library reaches the
    /// caller as a ReflibCalculationException, which the search catches per article.
    /// </summary>
    public class ReflibTests
    {
        private const double TemperatureOffset = 273.15;

        public ReflibTests()
        {
            ReflibAny.Initialize(null);
        }

        [Fact]
        public void UnknownRefrigerant_Throws()
        {
            Assert.Throws<ReflibCalculationException>(() => ReflibAny.ILK_p_D("R999", TemperatureOffset));
        }
    }
}
