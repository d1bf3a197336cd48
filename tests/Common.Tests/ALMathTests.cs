/*
 * Tests the tolerance comparisons and the finiteness check on doubles.
 */
using Common;
using Xunit;

namespace Common.Tests
{
    public class ALMathTests
    {
        [Fact]
        public void FloatEqIsStrictlyInsideTolerance()
        {
            // The default tolerance lies between 0.0009 and 0.0011. The comparison is strict, so a
            // difference exactly equal to the tolerance (0.5 against 0.5) counts as unequal.
            Assert.True(1.0.FloatEq(1.0009));
            Assert.False(1.0.FloatEq(1.0011));
            Assert.False(0.0.FloatEq(0.5, 0.5));
            Assert.True(0.0005.FloatEqZero());
            Assert.False((-0.002).FloatEqZero());
        }

        [Fact]
        public void HasValueRejectsNaNAndInfinity()
        {
            Assert.True(0.0.HasValue());
            Assert.False(double.NaN.HasValue());
            Assert.False(double.PositiveInfinity.HasValue());
            Assert.False(double.NegativeInfinity.HasValue());
        }
    }
}
