/*
 * Compares two uncertain numbers with a tolerance: the first counts as greater while its value
 * exceeds the second's value lowered by both radii together.
 */
using System;

namespace VELMELIN.IntervalArithmetics.XPathImplementation.Helpers;

public class GreaterHelper
{
    private readonly ValueThresholdHelper _valueThresholdHelper = new ValueThresholdHelper();
    
    public bool Greater(object paramA, object paramB)
    {
        Tuple<double, double> splittedParamA = _valueThresholdHelper.SplitValueThreshold(paramA);
        Tuple<double, double> splittedParamB = _valueThresholdHelper.SplitValueThreshold(paramB);
        // "10;1" against "12;1" compares 10 with 12 - 2 = 10, so Greater is false while
        // GreaterEqual is true.
        return splittedParamA.Item1 > splittedParamB.Item1 - (splittedParamA.Item2 + splittedParamB.Item2);
    }

    public bool GreaterEqual(object paramA, object paramB)
    {
        Tuple<double, double> splittedParamA = _valueThresholdHelper.SplitValueThreshold(paramA);
        Tuple<double, double> splittedParamB = _valueThresholdHelper.SplitValueThreshold(paramB);
        return splittedParamA.Item1 >=
               splittedParamB.Item1 - (splittedParamA.Item2 + splittedParamB.Item2);
    }
}
