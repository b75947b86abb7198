/*
 * A metric-domain extractor keyed by int id that can also return a default metric domain.
 */
using VELMELIN.DPM.Model.Dictionary.Domains;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains;

public interface IDefaultMetricDomainExtractor : IModelExtractor<int, IMetricDomain>
{
    IMetricDomain GetDefaultMetricDomain();
}
