using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains;

namespace VELMELIN.DPM.DTO.Repository;

/// <summary>
/// Explicit, typed and metric domains by code.
/// </summary>
public interface IDomainRepository : IRepository<IDomain, DomainCode>
{
}
