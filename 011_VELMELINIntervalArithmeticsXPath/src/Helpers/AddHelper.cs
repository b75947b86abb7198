/*
 * Adds two uncertain numbers: both are split into value and radius, the values are added and the
 * radii summed, so "1;0.1" plus "2;0.2" gives 3 with radius about 0.3.
 */
using System;
using System.Linq;

namespace VELMELIN.IntervalArithmetics.XPathImplementation.Helpers;

public class AddHelper
{
    private readonly ValueThresholdHelper _valueThresholdHelper = new ValueThresholdHelper();
    
    public string Add(object paramA, object paramB)
    {
        Tuple<double, double> parsedA = _valueThresholdHelper.SplitValueThreshold(paramA);
        Tuple<double, double> parsedB = _valueThresholdHelper.SplitValueThreshold(paramB);
        return _valueThresholdHelper.Join(parsedA.Item1 + parsedB.Item1, parsedA.Item2 + parsedB.Item2);
    }
}
