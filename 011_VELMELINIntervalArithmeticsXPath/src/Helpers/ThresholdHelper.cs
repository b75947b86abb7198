/*
 * Converts a tuple's second component into a rounding threshold.
 */
namespace VELMELIN.IntervalArithmetics.XPathImplementation.Helpers;
internal class ThresholdHelper
{
  private readonly Exp10Helper _exp10Helper = new();

  public double GetFactThreshold(Tuple<double, double> fact)
  {
    var decimals = fact.Item2;

    if (double.IsInfinity(decimals))
      return 0;

    // For a second component of 2, this passes -2 to IntExp10 and halves the result.
    return _exp10Helper.IntExp10((int)(decimals * -1)) / 2;
  }
}
