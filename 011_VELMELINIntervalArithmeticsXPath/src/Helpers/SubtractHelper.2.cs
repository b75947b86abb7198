/*
 * Subtracts two value-with-threshold operands and returns the result as a "value;threshold"
 * string.
 */
namespace VELMELIN.IntervalArithmetics.XPathImplementation.Helpers;

public class SubtractHelper
{
  private readonly ValueThresholdHelper _valueThresholdHelper = new();

  public string Subtract(object paramA, object paramB)
  {
    var paramAFact = _valueThresholdHelper.SplitValueThreshold(paramA);
    var paramBFact = _valueThresholdHelper.SplitValueThreshold(paramB);
    // The values subtract but the thresholds add, so "5;0.5" minus "2;0.25" gives "3;0.75".
    return _valueThresholdHelper.Join(paramAFact.Item1 - paramBFact.Item1, paramAFact.Item2 + paramBFact.Item2);
  }
}
