using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.DTO.Model.Concepts;

namespace VELMELIN.DPM.DTO.Repository;

/// <summary>
/// Owners by code.
/// </summary>
public interface IOwnerRepository : IRepository<IOwner, OwnerCode>
{
}
