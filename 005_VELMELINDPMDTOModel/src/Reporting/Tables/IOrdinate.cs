using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Concepts;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.Categorisations;

namespace VELMELIN.DPM.DTO.Model.Reporting.Tables;

/// <summary>An axis coordinate identifies a data entity.</summary>
public interface IOrdinate : IConcept, IOrdinateCodeProvider, ICellCodeProvider
{
    /// <summary>
    /// Codes of all the child ordinates recursively.
    /// </summary>
    IEnumerable<OrdinateCode> ChildOrdinateCodes { get; }

    /// <summary>
    /// The dimensional categorizations of this ordinate.
    /// </summary>
    IEnumerable<IExplicitCategorisation> DimensionalCategorizations { get; }

    /// <summary>
    /// An explicit categorization of a metric.
    /// </summary>
    IMetricCategorisation? MetricCategorisation { get; }
    
    /// <summary>
    /// Determines if the ordinate is abstract/virtual or not.
    /// </summary>
    bool IsAbstract { get; }
    
    /// <summary>
    /// The hierarchical order of an ordinate.
    /// </summary>
    int Order { get; }

    /// <summary>
    /// The level of indentation.
    /// </summary>
    int Level { get; }
}
