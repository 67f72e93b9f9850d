using Caldedex.Vap.Reflib;
using Caldedex.Vap.Reflib.Exceptions;
using Xunit;

namespace Caldedex.Tests
{
    /// <summary>
    /// The refrigerant library works in K, Pa and J/kg (the calculation adds 273.15 to °C and
    /// multiplies bar by 1e5).
    /// </summary>
    public class ReflibTests
    {
        private const double TemperatureOffset = 273.15;

        public ReflibTests()
        {
            ReflibAny.Initialize(null);
        }

        [Fact]
        public void DewPressure_ThenDewTemperature_ReturnsTheTemperature()
        {
            double t = -10 + TemperatureOffset;
            double p = ReflibAny.ILK_p_D("R134a", t);

            Assert.Equal(t, ReflibAny.ILK_t_D("R134a", p), 6);
            Assert.True(ReflibAny.ILK_h_V("R134a", t, p) > ReflibAny.ILK_h_L("R134a", t));
        }

        [Fact]
        public void R744AboveCriticalPressure_EnthalpyThenTemperature_ReturnsTheTemperature()
        {
            double t = 40 + TemperatureOffset;
            double p = 100 * 1e5;
            Assert.True(p > ReflibAny.ILK_pc("R744"));

            double h = ReflibAny.ILK_h_Tp("R744", t, p);

            Assert.Equal(t, ReflibAny.ILK_T_ph("R744", p, h), 6);
        }

        [Fact]
        public void UnknownRefrigerant_Throws()
        {
            Assert.Throws<ReflibCalculationException>(() => ReflibAny.ILK_p_D("R999", TemperatureOffset));
        }
    }
}
