using System.Collections.Generic;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.Repository
{
    /// <summary>
    /// Read-only repository pattern for accessing Hierarchy Node entities.
    /// </summary>
    public interface IHierarchyNodeRepository : IRepository<IHierarchyNode, DomHierCode>
    {
        /// <summary>
        /// Get all the root level hierarchy nodes of a hierarchy.
        /// </summary>
        /// <param name="hierarchyCode">The hierarchy code identifying the hierarchy.</param>
        /// <returns>A collection of IHierarchyNode.</returns>
        IReadOnlyCollection<IHierarchyNode> GetRootHierarchyNodes(DomCode hierarchyCode);

        /// <summary>
        /// Get the child hierarchy nodes of the specified Hierarchy Node code.
        /// </summary>
        /// <param name="hierarchyNodeCode">The Hierarchy Node code identifying the parent hierarchy node.</param>
        /// <returns>A collection of child hierarchy nodes for this parent node.</returns>
        IReadOnlyCollection<IHierarchyNode> GetChildHierarchyNodes(DomHierCode hierarchyNodeCode);
    }
}
