/*
 * Builds a metric domain for a domain ID by combining the explicit domain's hierarchies with the
 * metrics whose corresponding members belong to that domain. Both lookups use the same ID, and the
 * explicit domain is also kept as the metric domain's base.
 */
using VELMELIN.DPM.Model.Dictionary.Domains;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Members;
using Microsoft.Extensions.Logging;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains
{
    public sealed class MetricDomainExtractor : IModelExtractor<int, IMetricDomain>
    {
        private readonly IModelExtractor<int, IExplicitDomain> _explicitDomainExtractor;
        private readonly IDomainBasedMetricExtractor _metricExtractor;
        private readonly ILogger _logger;

        public MetricDomainExtractor(IModelExtractor<int, IExplicitDomain> explicitDomainExtractor, IDomainBasedMetricExtractor metricExtractor, ILogger<MetricDomainExtractor> logger)
        {
            _explicitDomainExtractor = explicitDomainExtractor;
            _metricExtractor = metricExtractor;
            _logger = logger;
        }

        public IMetricDomain GetMappedObject(int id)
        {
            if (_logger.IsEnabled(LogLevel.Debug))
                _logger.LogDebug("Mapping domain with ID {id} to metric domain.", id);

            var explicitDomain = _explicitDomainExtractor.GetMappedObject(id);
            // Metrics are listed through the metric extractor's child query, filtered on
            // mMember.DomainID equal to this ID.
            var metrics = _metricExtractor.GetMappedChildren(id);

            return new MetricDomain(explicitDomain.Hierarchies, metrics, explicitDomain);
        }
    }
}
