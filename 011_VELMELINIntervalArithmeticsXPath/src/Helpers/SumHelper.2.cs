/*
 * Adds any number of operands, summing their values and their thresholds separately, and returns
 * both totals as a tuple instead of a string.
 */
namespace VELMELIN.IntervalArithmetics.XPathImplementation.Helpers;

public class SumHelper
{
  private readonly ValueThresholdHelper _valueThresholdHelper = new();

  public Tuple<double, double> Sum(params object[] items)
  {
    // With no operands the result is (0, 0).
    if (items.Count() == 0)
      return new Tuple<double, double>(0, 0);

    var values = new List<double>();
    var thresholds = new List<double>();

    foreach (var item in items)
    {
      var factValue = _valueThresholdHelper.SplitValueThreshold(item);
      values.Add(factValue.Item1);
      thresholds.Add(factValue.Item2);
    }

    return new(values.Sum(), thresholds.Sum());
  }
}
