/*
 * Converts operands to (value, threshold) pairs and back to "value;threshold" strings, always
 * using invariant culture so that a dot is the decimal separator whatever the machine's locale.
 * Tuples hold a decimal count that is turned into a threshold, while strings already carry the
 * threshold.
 */
using System.Globalization;

namespace VELMELIN.IntervalArithmetics.XPathImplementation.Helpers;

public class ValueThresholdHelper
{
  private readonly ThresholdHelper _thresholdHelper = new();

  public Tuple<double, double> SplitValueThreshold(object fact)
  {
    if (fact is Tuple<double, double> factNumberAsNumberWithThreshold)
    {
      var thresholdRound = _thresholdHelper.GetFactThreshold(factNumberAsNumberWithThreshold);
      return new Tuple<double, double>(factNumberAsNumberWithThreshold.Item1, thresholdRound);
    }
    else if (fact is string factNumberAsString)
    {
      return Split(factNumberAsString);
    }

    // Operands of any other type are rejected.
    throw new NotImplementedException($"Fact type {fact.GetType()} is not implemented.");
  }

  public Tuple<double, double> Split(string fact)
  {
    if (!fact.Contains(";"))
    {
      return new Tuple<double, double>(double.Parse(fact, CultureInfo.InvariantCulture), 0);
    }

    // Only the first two ';'-separated parts are read, and any further parts are ignored.
    var split = fact.Split(';');

    return new Tuple<double, double>(
      double.Parse(split[0], CultureInfo.InvariantCulture),
      double.Parse(split[1], CultureInfo.InvariantCulture)
    );
  }

  public string Join(double item1, double item2)
  {
    return item1.ToString(CultureInfo.InvariantCulture) + ";" + item2.ToString(CultureInfo.InvariantCulture);
  }
}
