using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;

namespace VELMELIN.DPM.DTO.Repository;

/// <summary>
/// Members that stand for a currency.
/// </summary>
public interface ICurrencyMemberRepository : IRepository<ICurrencyMember, MemberCode>
{
}
