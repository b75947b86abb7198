using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.DTO.Model.Concepts;

namespace VELMELIN.DPM.DTO.Repository;

/// <summary>
/// Releases by code.
/// </summary>
public interface IReleaseRepository : IRepository<IRelease, ReleaseCode>
{
}
