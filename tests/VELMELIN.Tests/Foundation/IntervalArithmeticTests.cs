/*
 * Checks the XPath-based interval arithmetic: a sum adds both values and radii, and comparisons
 * allow for the radii of both intervals.
 */
using VELMELIN.IntervalArithmetics;
using VELMELIN.IntervalArithmetics.XPathImplementation;
using Xunit;

namespace VELMELIN.Tests.Foundation
{
    public class IntervalArithmeticTests
    {
        private readonly IIntervalArithmetic _arithmetic = new XpathIntervalArithmetic();

        [Fact]
        public void SumAddsValuesAndTolerances()
        {
            // FromValueDecimal gives half a unit of the last decimal place as the radius. 0
            // decimals gives 0.5 and 2 decimals give 0.005, so the expected radius is 0.5 + 0.005
            // + 1.
            var sum = _arithmetic.Sum(Interval.FromValueDecimal(100, 0), Interval.FromValueDecimal(20.25, 2), Interval.FromValueRadius(5, 1));

            Assert.Equal(125.25, sum.Value, 6);
            Assert.Equal(0.5 + 0.005 + 1, sum.Radius, 6);
            Assert.Equal(sum, Interval.FromJSON(sum.ToJSON()));
        }

        [Fact]
        public void ComparisonsHoldWithinTheCombinedTolerance()
        {
            var hundred = Interval.FromValueRadius(100, 1);

            // 100±1 and 101.5±1 differ by 1.5, which is within the combined radius of 2, so they
            // count as equal; 102.5 differs by 2.5 and does not.
            Assert.True(_arithmetic.Equal(hundred, Interval.FromValueRadius(101.5, 1)));
            Assert.False(_arithmetic.Equal(hundred, Interval.FromValueRadius(102.5, 1)));
            Assert.True(_arithmetic.Less(Interval.FromValueRadius(101, 1), hundred));
            Assert.False(_arithmetic.Greater(Interval.FromValueRadius(97, 1), hundred));
        }
    }
}
