using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.Categorisations;

/// <summary>
/// A categorisation that specifies a typed <see cref="Dimension"/> on a coordinate <see cref="Row"/>, <see cref="Column"/> or <see cref="Sheet"/> and allows for a possibility of varying the value of each <see cref="Cell"/> within the coordinate.
/// </summary>
public interface ITypedCategorisation : ICategorisation
{
    /// <summary>
    /// The <see cref="TypedDimension"/> associated with this categorisation.
    /// <br/>
    /// The value association that is specified in each <see cref="Cell"/> must be depicted by either enumeration or real numbers.
    /// </summary>
    DimensionCode TypedDimensionCode { get; }
}
