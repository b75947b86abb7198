using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;

namespace VELMELIN.DPM.Model.Reporting.Tables;

/// <summary>
/// Corresponds to an ordinate.
/// </summary>
public sealed class Ordinate(
    bool isAbstract,
    IEnumerable<IOrdinate> childOrdinates,
    IEnumerable<IExplicitCategorisation>? dimensionalCategorizations,
    IMetricCategorisation? metricCategorisation,
    int order,
    int level,
    IConcept<CellCode> concept) : Concept<CellCode>(concept), IOrdinate
{
    /// <inheritdoc />
    public IEnumerable<IOrdinate> ChildOrdinates { get; } = childOrdinates;

    /// <inheritdoc />
    public IEnumerable<IExplicitCategorisation>? DimensionalCategorizations { get; } = dimensionalCategorizations;

    /// <inheritdoc />
    public IMetricCategorisation? MetricCategorisation { get; } = metricCategorisation;

    /// <inheritdoc />
    public bool IsAbstract { get; } = isAbstract;

    /// <inheritdoc />
    public int Order { get; } = order;

    /// <inheritdoc />
    public int Level { get; } = level;
}
