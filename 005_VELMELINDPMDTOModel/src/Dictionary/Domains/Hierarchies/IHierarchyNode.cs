using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Concepts;

// ReSharper disable IdentifierTypo

namespace VELMELIN.DPM.DTO.Model.Dictionary.Domains.Hierarchies;

/// <summary>
/// A concept that represents a node of a <see cref="Hierarchy"/>.
/// </summary>
public interface IHierarchyNode : IConcept, IHierarchyNodeCodeProvider, IQNameProvider
{
    /// <summary>
    /// The codes of the <see cref="HierarchyNode"/>s that are hierarchically associated with this instance as children.
    /// </summary>
    IEnumerable<HierarchyNodeCode> ChildCodes { get; }

    /// <summary>
    /// The comparison operator associated with this instance.
    /// </summary>
    string? ComparisonOperator { get; }

    /// <summary>
    /// The unary operator associated with this instance.
    /// </summary>
    string? UnaryOperator { get; }

    /// <summary>
    /// Determines if this instance is abstract or not.
    /// </summary>
    bool IsAbstract { get; }

    /// <summary>
    /// The level of this intance, if exists.
    /// </summary>
    int Level { get; }

    /// <summary>
    /// The hierarchical order of this instance, if exists.
    /// </summary>
    int Order { get; }

    /// <summary>
    /// The code of the <see cref="ExplicitMetric"/> associated with this instance, if exists.
    /// </summary>
    MemberCode MemberCode { get; }
}
