/*
 * Finds the smallest of several uncertain numbers and returns it as a (value, radius) tuple
 * carrying the radius of the item that held that value; no arguments give (0, 0).
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.IntervalArithmetics.XPathImplementation.Helpers;

public class MinHelper
{
    private readonly ValueThresholdHelper _valueThresholdHelper = new ValueThresholdHelper();
    
    public Tuple<double, double> Min(params object[] args)
    {
        if (args.Count() == 0)
        {
            return new Tuple<double, double>(0, 0);
        }

        var valueList = new List<double>();
        var thresholdList = new List<double>();

        foreach (var item in args)
        {
            Tuple<double, double> splittedItem = _valueThresholdHelper.SplitValueThreshold(item);
            valueList.Add(splittedItem.Item1);
            thresholdList.Add(splittedItem.Item2);
        }

        var minValue = valueList.Min();
        // IndexOf finds the first occurrence, so on a tie the earliest item's radius wins:
        // "5;0.1", "2;0.3" and "2;0.5" give (2, 0.3).
        var minIndex = valueList.IndexOf(minValue);
        var correspondingThreshold = thresholdList[minIndex];

        return new Tuple<double, double>(minValue, correspondingThreshold);
    }
}
