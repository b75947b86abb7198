using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Dimensions;
using VELMELIN.DPM.Model.Dictionary.Domains;

namespace VELMELIN.DPM.Model;

/// <summary>
/// Provides a container for the elements of the dictionary of a taxonomy content model.
/// </summary>
public sealed class DictionaryContainer(IEnumerable<IDimension> dimensions, IEnumerable<IDomain> domains, IMetricDomain metricDomain, IEnumerable<IOwner> owners) : IDictionary
{
    /// <summary>
    /// A collection of dimensions.
    /// </summary>
    public IEnumerable<IDimension> Dimensions { get; } = dimensions;

    /// <summary>
    /// A collection of domains.
    /// </summary>
    public IEnumerable<IDomain> Domains { get; } = domains;

    /// <summary>
    /// The single metric domain in the taxonomy.
    /// </summary>
    public IMetricDomain MetricDomain { get; } = metricDomain;

    /// <summary>
    /// A collection of owners.
    /// </summary>
    public IEnumerable<IOwner> Owners { get; } = owners;
}
