/*
 * Repository of hierarchies keyed by HierarchyCode; the logger is typed on
 * RepositoryBase<IHierarchy, HierarchyCode>, so log entries carry that base category rather than
 * this class name.
 */
using VELMELIN.DPM.DTO.Mapper;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Hierarchies;
using Microsoft.Extensions.Logging;

namespace VELMELIN.DPM.DTO.Repository.Repositories;

public class HierarchyRepository : RepositoryBase<IHierarchy, HierarchyCode>, IHierarchyRepository
{
    public HierarchyRepository(IMapper mapper, ILogger<RepositoryBase<IHierarchy, HierarchyCode>> logger) : base(mapper, logger)
    {
    }
}
