/*
 * Repository of domain members keyed by MemberCode; it shares that code type with the metric and
 * currency member repositories but returns IMember objects.
 */
using VELMELIN.DPM.DTO.Mapper;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using Microsoft.Extensions.Logging;

namespace VELMELIN.DPM.DTO.Repository.Repositories;

public class MemberRepository : RepositoryBase<IMember, MemberCode>, IMemberRepository
{
    public MemberRepository(IMapper mapper, ILogger<RepositoryBase<IMember, MemberCode>> logger) : base(mapper, logger)
    {
    }
}
