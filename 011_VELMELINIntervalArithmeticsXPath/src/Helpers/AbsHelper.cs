/*
 * Takes the absolute value of a number given either as a Tuple<double, double> or as
 * "value;radius" text and returns it as joined text, keeping the uncertainty as it is; AbsSequence
 * applies the same step to each argument in order.
 */
using System;
using System.Linq;
using System.Globalization;

namespace VELMELIN.IntervalArithmetics.XPathImplementation.Helpers;

public class AbsHelper
{
    private readonly ValueThresholdHelper _valueThresholdHelper = new ValueThresholdHelper();
    private readonly ThresholdHelper _thresholdHelper = new ThresholdHelper();
    
    /// <summary>
    /// ThresholdHelper derives the radius from a tuple, while any type other than tuple or string
    /// is turned into invariant text without taking the absolute value.
    /// </summary>
    public string Abs(object item)
    {
        if (item is Tuple<double, double>)
        {
            return _valueThresholdHelper.Join(Math.Abs((item as Tuple<double, double>).Item1), _thresholdHelper.GetFactThreshold(item as Tuple<double, double>));
        }
        else if (item is string)
        {
            return Abs(item as string);
        }

        return Convert.ToString(item, CultureInfo.InvariantCulture);
    }

    public string[] AbsSequence(params object[] items)
    {
        // A null or empty argument list yields the single entry "0".
        if (items == null || items.Count() == 0)
        {
            return new string[] { "0" };
        }
        else
        {
            string[] result = new string[items.Count()];

            for (var i = 0; i < items.Count(); i++)
            {
                result[i] = Abs(items[i]);
            }

            return result;
        }
    }

    private string Abs(string item)
    {
        // Text without ";" counts as exact and gets radius 0, while "-2.5;0.1" keeps its radius
        // and loses only the sign.
        if (!item.Contains(";"))
        {
            return _valueThresholdHelper.Join(Math.Abs(Double.Parse(item, CultureInfo.InvariantCulture)), 0);
        }
        else
        {
            string[] split = item.Split(';');
            return _valueThresholdHelper.Join(Math.Abs(Double.Parse(split[0], CultureInfo.InvariantCulture)), Double.Parse(split[1], CultureInfo.InvariantCulture));
        }
    }
}
