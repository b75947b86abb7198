/*
 * Contract for interval operations: the arithmetic members return new intervals, while the
 * comparisons return plain booleans.
 */
namespace VELMELIN.IntervalArithmetics
{
    /// <summary>
    /// Arithmetic and comparisons of numbers with tolerances.
    /// </summary>
    public interface IIntervalArithmetic
    {
        Interval Absolute(Interval interval);

        Interval Add(Interval interval1, Interval interval2);

        Interval Divide(Interval interval1, Interval interval2);

        Interval Multiply(Interval interval1, Interval interval2);

        Interval Subtract(Interval interval1, Interval interval2);

        Interval UnaryMinus(Interval interval);

        /// <summary>
        /// The exponent is passed as a numerator and a denominator.
        /// </summary>
        Interval Exp(Interval basis, Interval exponentNumerator, Interval exponentDenominator);

        Interval Max(params Interval[] intervals);

        Interval Min(params Interval[] intervals);

        /// <summary>
        /// Called with no arguments for an empty group by the SQL total aggregate, whose result it
        /// turns into JSON.
        /// </summary>
        Interval Sum(params Interval[] intervals);

        bool Equal(Interval interval1, Interval interval2);

        bool NotEqual(Interval interval1, Interval interval2);

        bool Greater(Interval interval1, Interval interval2);

        bool GreaterOrEqual(Interval interval1, Interval interval2);

        bool Less(Interval interval1, Interval interval2);

        bool LessOrEqual(Interval interval1, Interval interval2);
    }
}
