/*
 * Repository of domains keyed by DomainCode with no members of its own; its injected mapper and
 * logger go straight to RepositoryBase.
 */
using VELMELIN.DPM.DTO.Mapper;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains;
using Microsoft.Extensions.Logging;

namespace VELMELIN.DPM.DTO.Repository.Repositories;

public class DomainRepository : RepositoryBase<IDomain, DomainCode>, IDomainRepository
{
    public DomainRepository(IMapper mapper, ILogger<RepositoryBase<IDomain, DomainCode>> logger) : base(mapper, logger)
    {
    }
}
