using VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Hierarchies;

/// <summary>
/// Extracts the hierarchies of an explicit dimension, by dimension ID.
/// </summary>
public interface IDimensionBasedHierarchyExtractor : IParentBasedModelExtractor<int, int, IHierarchy>
{
}
