namespace VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;

/// <summary>
/// An interface that specifies a hierarchy node code.
/// </summary>
public interface IHierarchyNodeCodeProvider
{
    /// <summary>
    /// The code of a <see cref="Model.Dictionary.Domains.Hierarchies.HierarchyNode"/>.
    /// </summary>
    HierarchyNodeCode HierarchyNodeCode { get; }
}
