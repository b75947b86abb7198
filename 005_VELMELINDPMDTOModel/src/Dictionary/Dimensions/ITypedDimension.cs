namespace VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;

/// <summary>
/// A dimension whose values are free-form, of the data type of its typed domain.
/// </summary>
public interface ITypedDimension : IDimension
{
}
