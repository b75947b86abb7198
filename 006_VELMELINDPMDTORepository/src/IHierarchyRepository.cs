using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Hierarchies;

namespace VELMELIN.DPM.DTO.Repository;

/// <summary>
/// Hierarchies by code.
/// </summary>
public interface IHierarchyRepository : IRepository<IHierarchy, HierarchyCode>
{
}
