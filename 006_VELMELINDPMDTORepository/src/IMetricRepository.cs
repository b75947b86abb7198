using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;

namespace VELMELIN.DPM.DTO.Repository;

/// <summary>
/// Metrics (members of the metric domain) by code.
/// </summary>
public interface IMetricRepository : IRepository<IMetric, MemberCode>
{
}
