using VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Hierarchies;

/// <summary>
/// Extracts the hierarchies of a domain, by domain ID.
/// </summary>
public interface IDomainBasedHierarchyExtractor : IParentBasedModelExtractor<int, int, IHierarchy>
{
}
