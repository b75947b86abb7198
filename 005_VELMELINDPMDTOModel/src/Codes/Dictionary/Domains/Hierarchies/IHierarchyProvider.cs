namespace VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;

/// <summary>
/// An interface that specifies hierarchy information.
/// </summary>
public interface IHierarchyProvider
{
    /// <summary>
    /// The code of a <see cref="Model.Dictionary.Domains.Hierarchies.Hierarchy"/>.
    /// </summary>
    HierarchyCode HierarchyCode { get; }

    /// <summary>
    /// The code of the starting node of a hierarchy.
    /// </summary>
    HierarchyNodeCode? HierarchyStartingNodeCode { get; }

    /// <summary>
    /// The code of the <see cref="Domain"/> to which the <see cref="Model.Dictionary.Domains.Hierarchies.HierarchyNode"/> belongs.
    /// </summary>
    DomainCode DomainCode { get; }
    
    /// <summary>
    /// Determines if the starting node must be included or not in the hierarchy.
    /// </summary>
    bool IsStartingNodeIncluded { get; }
}
