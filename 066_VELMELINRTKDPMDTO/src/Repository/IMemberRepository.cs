using System.Collections.Generic;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.Repository
{
    /// <summary>
    /// Read-only repository pattern for accessing Member entities.
    /// </summary>
    public interface IMemberRepository : IRepository<IExplicitMember, DomCode>
    {
        /// <summary>
        /// Get all the members belonging to a Domain.
        /// </summary>
        /// <param name="domainCode">The domain code used to identify the domain for which to retrieve members.</param>
        /// <returns>A collection of members for the domain, ordered by their sort order.</returns>
        IReadOnlyCollection<IExplicitMember> GetDomainMembers(Code domainCode);
    }


}
