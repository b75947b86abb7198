using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.Categorisations;

/// <summary>
/// A categorisation that specifies a metric as member of an <see cref="Dimensions.Dimension"/> or <see cref="Dimensions.Domain"/>
/// </summary>
public interface IMetricCategorisation : ICategorisation
{
    /// <summary>
    /// The metric associated with the categorisation.
    /// <br/>
    /// plays a key role in the "Reporting Framework" and allows for the linking of an <see cref="Row"/>, <see cref="Column"/>, or <see cref="Sheet"/> to its corresponding values in the table. 
    /// It is used for combining the dimensions (<see cref="Dimensions.Dimension"/>) of a table and identifying the different data points within it.
    /// </summary>
    MemberCode MetricCode { get; }
}
