/*
 * Negates an uncertain number given as a tuple or as "value;radius" text and returns it as joined
 * text; the sign flips but the radius stays, since mirroring an interval leaves its width
 * unchanged.
 */
using System;
using System.Globalization;

namespace VELMELIN.IntervalArithmetics.XPathImplementation.Helpers;

public class UnaryMinusHelper
{
    private readonly ValueThresholdHelper _valueThresholdHelper = new ValueThresholdHelper();
    private readonly ThresholdHelper _thresholdHelper = new ThresholdHelper();
    
    /// <summary>
    /// ThresholdHelper derives a tuple's radius, while any type other than tuple or string is
    /// turned into invariant text without negation.
    /// </summary>
    public string UnaryMinus(object item)
    {
        if (item is Tuple<double, double>)
        {
            return _valueThresholdHelper.Join((item as Tuple<double, double>).Item1 * -1, _thresholdHelper.GetFactThreshold(item as Tuple<double, double>));
        }
        else if (item is string)
        {
            return UnaryMinus(item as string);
        }

        return Convert.ToString(item, CultureInfo.InvariantCulture);
    }

    private string UnaryMinus(string item)
    {
        // Text without ";" such as "4.5" is negated with radius 0.
        if (!item.Contains(";"))
        {
            return _valueThresholdHelper.Join(Double.Parse(item, CultureInfo.InvariantCulture) * -1, 0);
        }
        else
        {
            string[] split = item.Split(';');
            return _valueThresholdHelper.Join(Double.Parse(split[0], CultureInfo.InvariantCulture) * -1, Double.Parse(split[1], CultureInfo.InvariantCulture));
        }
    }
}
