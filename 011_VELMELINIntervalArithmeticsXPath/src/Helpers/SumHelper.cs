/*
 * Adds any number of uncertain numbers, returning a (value, radius) tuple whose value is the sum
 * of the values and whose radius is the sum of the radii; no arguments give (0, 0).
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.IntervalArithmetics.XPathImplementation.Helpers;

public class SumHelper
{
    private readonly ValueThresholdHelper _valueThresholdHelper = new ValueThresholdHelper();
    
    public Tuple<double, double> Sum(params object[] items)
    {
        if (items.Count() == 0)
        {
            return new Tuple<double, double>(0, 0);
        }

        List<double> valueList = new List<double>();
        List<double> thresholdList = new List<double>();

        foreach (var item in items)
        {
            Tuple<double, double> splittedItem = _valueThresholdHelper.SplitValueThreshold(item);
            valueList.Add(splittedItem.Item1);
            thresholdList.Add(splittedItem.Item2);
        }

        // "1;0.5", "2;0.25" and "4;0" give (7, 0.75).
        return new Tuple<double, double>(valueList.Sum(), thresholdList.Sum());
    }
}
