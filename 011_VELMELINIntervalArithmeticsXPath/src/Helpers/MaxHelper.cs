/*
 * Finds the largest of several uncertain numbers and returns it as a (value, radius) tuple
 * carrying the radius of the item that held that value; no arguments give (0, 0).
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.IntervalArithmetics.XPathImplementation.Helpers;

public class MaxHelper
{
    private readonly ValueThresholdHelper _valueThresholdHelper = new ValueThresholdHelper();
    
    public Tuple<double, double> Max(params object[] args)
    {
        if (args.Count() == 0)
        {
            return new Tuple<double, double>(0, 0);
        }

        List<double> valueList = new List<double>();
        List<double> thresholdList = new List<double>();

        foreach (var item in args)
        {
            Tuple<double, double> splittedItem = _valueThresholdHelper.SplitValueThreshold(item);
            valueList.Add(splittedItem.Item1);
            thresholdList.Add(splittedItem.Item2);
        }

        var maxValue = valueList.Max();
        // IndexOf finds the first occurrence, so on a tie the earliest item's radius wins:
        // "3;0.1", "5;0.2" and "5;0.4" give (5, 0.2).
        var maxIndex = valueList.IndexOf(maxValue);
        var correspondingThreshold = thresholdList[maxIndex];

        return new Tuple<double, double>(maxValue, correspondingThreshold);
    }
}
