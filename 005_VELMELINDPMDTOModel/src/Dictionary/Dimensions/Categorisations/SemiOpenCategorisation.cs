using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.Categorisations;

/// <summary>
/// The explicit dimension of a semi-open axis with the hierarchy (and starting node) its members come from.
/// The hierarchy belongs to the dimension's domain.
/// </summary>
public sealed record SemiOpenCategorisation(
    DimensionCode ExplicitDimensionCode,
    HierarchyCode HierarchyCode,
    HierarchyNodeCode? HierarchyStartingNodeCode,
    DomainCode DomainCode,
    bool IsStartingNodeIncluded)
    : Categorisation, ISemiOpenCategorisation
{
    public SemiOpenCategorisation(VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations.ISemiOpenCategorisation categorisation)
        : this(new DimensionCode(categorisation.ExplicitDimension),
               new HierarchyCode(categorisation.Hierarchy, categorisation.ExplicitDimension.Domain),
               categorisation.HierarchyStartingNode is null
                   ? null
                   : new HierarchyNodeCode(categorisation.HierarchyStartingNode, categorisation.Hierarchy, categorisation.ExplicitDimension.Domain),
               new DomainCode(categorisation.ExplicitDimension.Domain),
               categorisation.IsStartingNodeIncluded)
    {
    }
}
