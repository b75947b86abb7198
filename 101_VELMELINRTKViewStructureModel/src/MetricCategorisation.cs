using System;

namespace VELMELIN.RTK.ViewStructure.Model
{
  /// <summary>
  /// Empty subclass; it exists only so the type itself marks a metric categorisation apart from a
  /// closed one.
  /// </summary>
  [Serializable]
  public class MetricCategorisation : ClosedHeaderElementCategorisation, IMetricCategorisation
  {
    // Nothing currently implemented - included for the purpose of explicitly allowing the distinction between a metric categorisation and closed header element categorisation
  }
}
