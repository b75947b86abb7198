using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;

namespace VELMELIN.DPM.DTO.Repository;

/// <summary>
/// Explicit and typed dimensions by code.
/// </summary>
public interface IDimensionRepository : IRepository<IDimension, DimensionCode>
{
}
