/*
 * Repository of currency members keyed by MemberCode, exposed through ICurrencyMemberRepository;
 * all behaviour comes from RepositoryBase, which receives the injected mapper and logger
 * unchanged.
 */
using VELMELIN.DPM.DTO.Mapper;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using Microsoft.Extensions.Logging;

namespace VELMELIN.DPM.DTO.Repository.Repositories;

public class CurrencyMemberRepository : RepositoryBase<ICurrencyMember, MemberCode>, ICurrencyMemberRepository
{
    public CurrencyMemberRepository(IMapper mapper, ILogger<RepositoryBase<ICurrencyMember, MemberCode>> logger) : base(mapper, logger)
    {
    }
}
