using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Concepts;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;

/// <summary>
/// A dimension, explicit or typed.
/// </summary>
public interface IDimension : IConcept, IDimensionCodeProvider, IQNameProvider
{
}
