/*
 * Raises an interval to a fractional power, dividing two intervals through the injected arithmetic
 * to get the exponent.
 */
using System;

namespace VELMELIN.IntervalArithmetics.XPathImplementation.Helpers;

public class ExpHelper
{
    private readonly IIntervalArithmetic _intervalArithmetic;

    public ExpHelper(IIntervalArithmetic intervalArithmetic)
    {
        _intervalArithmetic = intervalArithmetic;
    }

    public Interval Exp(Interval basis, Interval exponentNumerator, Interval exponentDenominator)
    {
        Interval exponent = _intervalArithmetic.Divide(exponentNumerator, exponentDenominator);
        // Only the exponent's centre reaches the bounds, so base bounds 4 and 9 with exponent 1/2
        // give bounds 2 and 3.
        return Interval.FromBounds(Math.Pow(basis.LeftBound, exponent.Value),
            Math.Pow(basis.RightBound, exponent.Value));
    }
}
