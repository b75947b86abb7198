/*
 * Tests two uncertain numbers for equality within tolerance: they count as equal when their values
 * differ by no more than the sum of their radii, so "10;1" equals "12;1" but not "13;1".
 */
using System;

namespace VELMELIN.IntervalArithmetics.XPathImplementation.Helpers;

public class EqualHelper
{
    private readonly ValueThresholdHelper _valueThresholdHelper = new ValueThresholdHelper();
    
    public bool Equal(object paramA, object paramB)
    {
        Tuple<double, double> splittedParamA = _valueThresholdHelper.SplitValueThreshold(paramA);
        Tuple<double, double> splittedParamB = _valueThresholdHelper.SplitValueThreshold(paramB);
        return Math.Abs(splittedParamA.Item1 - splittedParamB.Item1) <= splittedParamA.Item2 + splittedParamB.Item2;
    }
}
