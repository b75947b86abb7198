namespace VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;

/// <summary>
/// An interface that specifies a hierarchy code.
/// </summary>
public interface IHierarchyCodeProvider
{
    /// <summary>
    /// The code of a <see cref="Model.Dictionary.Domains.Hierarchies.Hierarchy"/>.
    /// </summary>
    HierarchyCode HierarchyCode { get; }
}
