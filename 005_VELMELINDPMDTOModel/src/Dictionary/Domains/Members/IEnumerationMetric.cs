using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;

/// <summary>
/// A metric whose values are the members of a hierarchy (from its starting node, if any).
/// </summary>
public interface IEnumerationMetric : IMetric, IHierarchyProvider
{
}
