/*
 * Negates an operand's value and returns a "value;threshold" string. Tuples get a threshold
 * derived from their second component, while strings keep the threshold they carry.
 */
using System.Globalization;

namespace VELMELIN.IntervalArithmetics.XPathImplementation.Helpers;

public class UnaryMinusHelper
{
  private readonly ValueThresholdHelper _valueThresholdHelper = new();
  private readonly ThresholdHelper _thresholdHelper = new();

  public string UnaryMinus(object item)
  {
    if (item is Tuple<double, double>)
    {
      return _valueThresholdHelper.Join(
        (item as Tuple<double, double>).Item1 * -1,
        _thresholdHelper.GetFactThreshold(item as Tuple<double, double>)
      );
    }
    else if (item is string)
    {
      return UnaryMinus(item as string);
    }

    // Any other operand type comes back as its invariant-culture string, without being negated.
    return Convert.ToString(item, CultureInfo.InvariantCulture);
  }

  private string UnaryMinus(string item)
  {
    if (!item.Contains(';'))
    {
      // A bare number gets threshold 0, so "2.5" becomes "-2.5;0".
      return _valueThresholdHelper.Join(double.Parse(item, CultureInfo.InvariantCulture) * -1, 0);
    }
    else
    {
      var split = item.Split(';');
      return _valueThresholdHelper.Join(double.Parse(split[0], CultureInfo.InvariantCulture) * -1,
        double.Parse(split[1], CultureInfo.InvariantCulture));
    }
  }
}
