using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;

namespace VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;

/// <summary>
/// Corresponds to a member hierarchy node.
/// </summary>
public sealed class HierarchyNode(
    IEnumerable<IHierarchyNode> children,
    string? comparisonOperator,
    string unaryOperator,
    bool isAbstract,
    int level,
    int order,
    IMember member,
    IConcept<QName> concept) : Concept<QName>(concept), IHierarchyNode
{
    /// <inheritdoc />
    public IEnumerable<IHierarchyNode> Children { get; } = children;

    /// <inheritdoc />
    public string? ComparisonOperator { get; } = comparisonOperator;

    /// <inheritdoc />
    public string UnaryOperator { get; } = unaryOperator;

    /// <inheritdoc />
    public bool IsAbstract { get; } = isAbstract;

    /// <inheritdoc />
    public int Level { get; } = level;

    /// <inheritdoc />
    public int Order { get; } = order;

    /// <inheritdoc />
    public IMember Member { get; } = member;
}
