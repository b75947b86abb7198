/*
 * Repository of metrics, which use MemberCode as their key; the class declares nothing beyond a
 * constructor handing the mapper and logger to RepositoryBase.
 */
using VELMELIN.DPM.DTO.Mapper;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using Microsoft.Extensions.Logging;

namespace VELMELIN.DPM.DTO.Repository.Repositories
{
    public class MetricRepository : RepositoryBase<IMetric, MemberCode>, IMetricRepository
    {
        public MetricRepository(IMapper mapper, ILogger<RepositoryBase<IMetric, MemberCode>> logger) : base(mapper, logger)
        {
        }
    }
}
