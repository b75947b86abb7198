using System.Collections.Generic;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.Repository
{

    /// <summary>
    /// Read-only repository pattern for accessing Hierarchy entities.
    /// </summary>
    public interface IHierarchyRepository : IRepository<IHierarchy, DomCode>
    {
        /// <summary>
        /// Get the defined domain hierarchies of the specified domain code.
        /// </summary>
        /// <param name="domainCode">Domain code to identify for which domain to retrieve hierarchy details.</param>
        /// <returns>A collection of hierarhies.</returns>
        IReadOnlyCollection<IHierarchy> GetDomainHierarchies(Code domainCode);
    }

}
