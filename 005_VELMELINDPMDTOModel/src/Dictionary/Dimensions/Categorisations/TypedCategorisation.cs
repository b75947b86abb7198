using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.Categorisations;

/// <summary>
/// The typed dimension of an open axis, by code.
/// </summary>
public sealed record TypedCategorisation(DimensionCode TypedDimensionCode)
    : Categorisation, ITypedCategorisation
{
    public TypedCategorisation(VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations.ITypedCategorisation categorisation)
        : this(new DimensionCode(categorisation.TypedDimension))
    {
    }
}
