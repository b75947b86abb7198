using VELMELIN.DPM.Model.Dictionary.Domains.Members;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Members;

/// <summary>
/// Extracts the metrics of a metric domain, by domain ID.
/// </summary>
public interface IDomainBasedMetricExtractor : IParentBasedModelExtractor<int, int, IMetric>
{
}
