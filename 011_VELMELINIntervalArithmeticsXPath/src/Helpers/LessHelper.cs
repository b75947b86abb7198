/*
 * Tolerant less-than tests: the first number counts as less while its value exceeds the second's
 * by less than the sum of both radii, so with non-negative radii any smaller value qualifies.
 */
using System;

namespace VELMELIN.IntervalArithmetics.XPathImplementation.Helpers;

public class LessHelper
{
    private readonly ValueThresholdHelper _valueThresholdHelper = new ValueThresholdHelper();
    
    public bool Less(object paramA, object paramB)
    {
        Tuple<double, double> splittedParamA = _valueThresholdHelper.SplitValueThreshold(paramA);
        Tuple<double, double> splittedParamB = _valueThresholdHelper.SplitValueThreshold(paramB);
        // "12;1" against "10;1" gives a difference of 2 against radii of 2, so Less is false and
        // LessEqual is true.
        return splittedParamA.Item1 - splittedParamB.Item1 < splittedParamA.Item2 + splittedParamB.Item2;
    }

    public bool LessEqual(object paramA, object paramB)
    {
        Tuple<double, double> splittedParamA = _valueThresholdHelper.SplitValueThreshold(paramA);
        Tuple<double, double> splittedParamB = _valueThresholdHelper.SplitValueThreshold(paramB);
        return splittedParamA.Item1 - splittedParamB.Item1 <= splittedParamA.Item2 + splittedParamB.Item2;
    }
}
