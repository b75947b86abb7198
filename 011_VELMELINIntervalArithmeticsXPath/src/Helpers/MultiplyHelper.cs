/*
 * Multiplies uncertain numbers: two operands are multiplied directly, and any other count is
 * folded left to right, each partial product passed on as joined "value;radius" text and
 * multiplied by the next element until the sequence ends.
 */
using System;
using System.Linq;

namespace VELMELIN.IntervalArithmetics.XPathImplementation.Helpers;

public class MultiplyHelper
{
    private readonly ValueThresholdHelper _valueThresholdHelper = new ValueThresholdHelper();
    
    public string Multiply(params object[] args)
    {
        if (args.Count() == 2)
        {
            return MultiplyTwoElements(args[0], args[1]);
        }

        // Counting starts at 1 because element 0 serves as the first subtotal, so the tuple passed
        // here is never read.
        return MultiplyRecursively(args, 1, new Tuple<double, double>(0, 0));
    }

    private string MultiplyTwoElements(object paramA, object paramB)
    {
        Tuple<double, double> splitedParamA = _valueThresholdHelper.SplitValueThreshold(paramA);
        Tuple<double, double> splitedParamB = _valueThresholdHelper.SplitValueThreshold(paramB);
        var a = splitedParamA.Item1;
        var b = splitedParamB.Item1;
        var c = splitedParamA.Item2;
        var d = splitedParamB.Item2;
        var result = a * b;
        // "2;0.1" times "3;0.2" gives 6 with radius 0.4 + 0.3 + 0.02 = 0.72, matching the extremes
        // 5.32 and 6.72 of the bound products.
        var threshold = Math.Abs(a * d) + Math.Abs(b * c) + c * d;
        return _valueThresholdHelper.Join(result, threshold);
    }

    private string MultiplyRecursively(object[] sequence, int count, object subtotalParam)
    {
        // No arguments give "0;0".
        if (sequence.Count() == 0)
        {
            return _valueThresholdHelper.Join(0, 0);
        }

        int length = sequence.Count();
        var subtotal = new Tuple<double, double>(0, 0);

        // With one element, count 1 is not below the length, so that element's two parts are
        // joined and returned without any multiplication.
        if (count == 1)
        {
            if (sequence[0] is string)
            {
                subtotal = _valueThresholdHelper.Split(sequence[0] as string);
            }
            else
            {
                subtotal = sequence[0] as Tuple<double, double>;
            }
        }
        else
        {
            if (subtotalParam is string)
            {
                subtotal = _valueThresholdHelper.Split(subtotalParam as string);
            }
            else
            {
                subtotal = subtotalParam as Tuple<double, double>;
            }
        }

        if (count < length)
        {
            // The first step takes element 0 as given; later steps pass the joined "value;radius"
            // string, since a tuple would be read as (value, decimals).
            string data = this.MultiplyTwoElements(count == 1 ? sequence[0] : subtotalParam, sequence[count]);
            return MultiplyRecursively(sequence, count + 1, data);
        }
        
        return _valueThresholdHelper.Join(subtotal.Item1, subtotal.Item2);
    }
}
