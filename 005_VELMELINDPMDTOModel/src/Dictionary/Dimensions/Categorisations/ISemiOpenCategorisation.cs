using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.Categorisations;

/// <summary>
/// A categorisation that specifies an explicit <see cref="Dimensions.Dimension"/> based on its hierarchy.
/// <br/>
/// It is used for semi-opened dimensions providing an additional level of flexibility by allowing the insertion of a <see cref="Metric"/> categorization with a <see cref="Table"/> specific value.
/// </summary>
public interface ISemiOpenCategorisation : ICategorisation, IHierarchyProvider
{
    /// <summary>
    /// The code of the <see cref="ExplicitDimension"/> associated with this categorisation.
    /// </summary>
    DimensionCode ExplicitDimensionCode { get; }
}
