using VELMELIN.DPM.Model.Concepts;

namespace VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;

/// <summary>
/// Corresponds to a hierarchy.
/// </summary>
public sealed class Hierarchy(IEnumerable<IHierarchyNode> hierarchyNodes, IConcept<string> concept)
    : Concept<string>(concept), IHierarchy
{
    /// <inheritdoc />
    public IEnumerable<IHierarchyNode> HierarchyNodes { get; } = hierarchyNodes;
}
