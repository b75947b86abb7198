using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.DTO.Model.Concepts;

// ReSharper disable IdentifierTypo

namespace VELMELIN.DPM.DTO.Model.Dictionary.Domains.Hierarchies;

/// <summary>
/// A concept that represents a hierarchy of <see cref="HierarchyNode"/>.
/// </summary>
public interface IHierarchy : IConcept, IHierarchyCodeProvider
{
    /// <summary>
    /// Codes of all the nodes of the children recursively.
    /// </summary>
    IEnumerable<HierarchyNodeCode> HierarchyNodeCodes { get; }
}
