using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.Categorisations;

/// <summary>
/// An explicit dimension bound to one member, by codes.
/// </summary>
public sealed record ExplicitCategorisation(DimensionCode ExplicitDimensionCode, MemberCode MemberCode)
    : Categorisation, IExplicitCategorisation
{
    public ExplicitCategorisation(VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations.IExplicitCategorisation categorisation)
        : this(new DimensionCode(categorisation.ExplicitDimension), new MemberCode(categorisation.Member))
    {
    }
}
