/*
 * Divides one uncertain number by another, taking the plain quotient of the values as the result
 * and the largest gap between it and the four quotients of the interval bounds as the radius.
 */
using System;
using System.Linq;

namespace VELMELIN.IntervalArithmetics.XPathImplementation.Helpers;

public class DivideHelper
{
    private readonly ValueThresholdHelper _valueThresholdHelper = new ValueThresholdHelper();
    
    public string Divide(object paramA, object paramB)
    {
        Tuple<double, double> parsedA = _valueThresholdHelper.SplitValueThreshold(paramA);
        Tuple<double, double> parsedB = _valueThresholdHelper.SplitValueThreshold(paramB);
        var result = (parsedA.Item1 / parsedB.Item1);
        var a = ((parsedA.Item1 + parsedA.Item2) / (parsedB.Item1 + parsedB.Item2));
        var b = ((parsedA.Item1 + parsedA.Item2) / (parsedB.Item1 - parsedB.Item2));
        var c = ((parsedA.Item1 - parsedA.Item2) / (parsedB.Item1 + parsedB.Item2));
        var d = ((parsedA.Item1 - parsedA.Item2) / (parsedB.Item1 - parsedB.Item2));
        // For "6;0.6" over "3;0.3" the result is 2 and the corner quotients are 2, about 2.444,
        // about 1.636 and 2, so the radius is about 0.444; a divisor bound of exactly zero gives
        // an infinite or NaN quotient rather than an exception.
        var partialResults = new[] { Math.Abs(result - a), Math.Abs(result - b), Math.Abs(result - c), Math.Abs(result - d) };
        var maximum = partialResults.Max();
        return _valueThresholdHelper.Join(result, maximum);
    }
}
