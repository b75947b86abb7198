using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;

namespace VELMELIN.DPM.DTO.Repository;

/// <summary>
/// Members of the explicit domains by code.
/// </summary>
public interface IMemberRepository : IRepository<IMember, MemberCode>
{
}
