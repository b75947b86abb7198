namespace VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;

/// <summary>
/// The IDimensionCodeProvider interface defines the contract for a provider that supplies a dimension code.
/// </summary>
public interface IDimensionCodeProvider
{
    /// <summary>
    /// The dimension code supplied by this provider.
    /// </summary>
    DimensionCode DimensionCode { get; }
}
