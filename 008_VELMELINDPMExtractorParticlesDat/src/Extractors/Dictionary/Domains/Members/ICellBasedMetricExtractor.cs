using VELMELIN.DPM.Model.Dictionary.Domains.Members;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Members;

/// <summary>
/// Extracts the metric of a cell, by cell ID: the metric of its deepest categorised ordinate.
/// </summary>
public interface ICellBasedMetricExtractor : IModelExtractor<int, IMetric>
{
}
