/*
 * Implements IIntervalArithmetic on Interval values with the same rules the iaf_ methods apply to
 * "value;radius" text: results are built from a centre value and a radius, radii add for sums and
 * differences, and comparisons allow for both radii. Exp goes through this class's own Divide, and
 * no method keeps state, so calls can come in any order.
 */
using System;
using System.Linq;

namespace VELMELIN.IntervalArithmetics.XPathImplementation
{
    public class XpathIntervalArithmetic : IIntervalArithmetic
    {
        /// <summary>
        /// The centre loses its sign while the radius is kept, so value -3 radius 1 becomes value 3
        /// radius 1.
        /// </summary>
        public Interval Absolute(Interval interval) =>
            Interval.FromValueRadius(Math.Abs(interval.Value), interval.Radius);

        public Interval Add(Interval interval1, Interval interval2) =>
            Interval.FromValueRadius(interval1.Value + interval2.Value, interval1.Radius + interval2.Radius);

        /// <summary>
        /// Value 6 radius 0.6 over value 3 radius 0.3 gives 2 with corner quotients 2, about 2.444,
        /// about 1.636 and 2, so radius about 0.444; a divisor bound of zero gives infinity or NaN
        /// rather than an exception.
        /// </summary>
        public Interval Divide(Interval interval1, Interval interval2)
        {
            double result = interval1.Value / interval2.Value;
            double a = (interval1.Value + interval1.Radius) / (interval2.Value + interval2.Radius);
            double b = (interval1.Value + interval1.Radius) / (interval2.Value - interval2.Radius);
            double c = (interval1.Value - interval1.Radius) / (interval2.Value + interval2.Radius);
            double d = (interval1.Value - interval1.Radius) / (interval2.Value - interval2.Radius);

            double[] partialResults = { Math.Abs(result - a), Math.Abs(result - b), Math.Abs(result - c), Math.Abs(result - d) };
            double radius = partialResults.Max();
            
            return Interval.FromValueRadius(result, radius);
        }

        public bool Equal(Interval interval1, Interval interval2) => 
            Math.Abs(interval1.Value - interval2.Value) <= interval1.Radius + interval2.Radius;

        /// <summary>
        /// Only the exponent's centre is applied to the bounds, so base bounds 4 and 9 with
        /// exponent 1 over 2 give bounds 2 and 3.
        /// </summary>
        public Interval Exp(Interval basis, Interval exponentNumerator, Interval exponentDenominator)
        {
            Interval exponent = Divide(exponentNumerator, exponentDenominator);
            return Interval.FromBounds(Math.Pow(basis.LeftBound, exponent.Value), Math.Pow(basis.RightBound, exponent.Value));
        }

        /// <summary>
        /// Value 10 radius 1 against value 12 radius 1 compares 10 with 12 - 2, so Greater is false
        /// and GreaterOrEqual true.
        /// </summary>
        public bool Greater(Interval interval1, Interval interval2) =>
            interval1.Value > interval2.Value - (interval1.Radius + interval2.Radius);

        public bool GreaterOrEqual(Interval interval1, Interval interval2) =>
            interval1.Value >= interval2.Value - (interval1.Radius + interval2.Radius);

        /// <summary>
        /// A difference of 2 against radii summing to 2 makes Less false and LessOrEqual true.
        /// </summary>
        public bool Less(Interval interval1, Interval interval2) => 
            interval1.Value - interval2.Value < interval1.Radius + interval2.Radius;

        public bool LessOrEqual(Interval interval1, Interval interval2) => 
            interval1.Value - interval2.Value <= interval1.Radius + interval2.Radius;

        /// <summary>
        /// Only a strictly larger value replaces the current pick, so ties keep the earliest
        /// interval, returned whole with its own radius; no intervals give value 0 radius 0.
        /// </summary>
        public Interval Max(params Interval[] intervals)
        {
            if (!intervals.Any())
            {
                return Interval.FromValueRadius(0, 0);
            }

            Interval maxInterval = intervals.First();

            foreach (var interval in intervals.Skip(1))
            {
                if (maxInterval.Value < interval.Value)
                {
                    maxInterval = interval;
                }
            }

            return maxInterval;
        }

        /// <summary>
        /// Mirrors Max with the comparison reversed, so ties also keep the earliest interval.
        /// </summary>
        public Interval Min(params Interval[] intervals)
        {
            if (!intervals.Any())
            {
                return Interval.FromValueRadius(0, 0);
            }

            Interval minInterval = intervals.First();

            foreach (var interval in intervals.Skip(1))
            {
                if (minInterval.Value > interval.Value)
                {
                    minInterval = interval;
                }
            }

            return minInterval;
        }

        /// <summary>
        /// Value 2 radius 0.1 times value 3 radius 0.2 gives 6 with radius 0.4 + 0.3 + 0.02 = 0.72,
        /// covering every product of the bounds.
        /// </summary>
        public Interval Multiply(Interval interval1, Interval interval2)
        {
            var result = interval1.Value * interval2.Value;
            var threshold = Math.Abs(interval1.Value * interval2.Radius) +
                Math.Abs(interval2.Value * interval1.Radius) +
                interval1.Radius * interval2.Radius;

            return Interval.FromValueRadius(result, threshold);
        }


        public bool NotEqual(Interval interval1, Interval interval2) => 
            !Equal(interval1, interval2);


        public Interval Subtract(Interval interval1, Interval interval2) =>
            Interval.FromValueRadius(interval1.Value - interval2.Value, interval1.Radius + interval2.Radius);


        /// <summary>
        /// A single interval is returned as given; otherwise values and radii are summed
        /// separately, and no intervals give value 0 radius 0.
        /// </summary>
        public Interval Sum(params Interval[] intervals)
        {
            if (!intervals.Any())
            {
                return Interval.FromValueRadius(0, 0);
            }

            if (intervals.Count() == 1)
            {
                return intervals.Single();
            }

            return Interval.FromValueRadius(
                intervals.Select(x => x.Value).Sum(),
                intervals.Select(x => x.Radius).Sum());
        }

        public Interval UnaryMinus(Interval interval) =>
            Interval.FromValueRadius(-1 * interval.Value, interval.Radius);
    }
}
