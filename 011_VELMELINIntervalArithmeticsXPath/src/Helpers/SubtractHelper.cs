/*
 * Subtracts one uncertain number from another: the values are subtracted but the radii are added,
 * because both spreads widen the difference, so "5;0.1" minus "2;0.2" gives 3 with radius about
 * 0.3.
 */
using System;
using System.Linq;

namespace VELMELIN.IntervalArithmetics.XPathImplementation.Helpers;

public class SubtractHelper
{
    private readonly ValueThresholdHelper _valueThresholdHelper = new ValueThresholdHelper();
    
    public string Subtract(object paramA, object paramB)
    {
        Tuple<double, double> parsedA = _valueThresholdHelper.SplitValueThreshold(paramA);
        Tuple<double, double> parsedB = _valueThresholdHelper.SplitValueThreshold(paramB);
        return _valueThresholdHelper.Join(parsedA.Item1 - parsedB.Item1, parsedA.Item2 + parsedB.Item2);
    }
}
