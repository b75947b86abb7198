/*
 * Turns the metric domain's hierarchies into hierarchy node DTOs, each tagged with its hierarchy's
 * code, owner code and release. GetAll walks every hierarchy's node tree, flattens it and caches
 * the result in a field, and GetByCode searches that cached list. GetRootHierarchyNodes and
 * GetChildHierarchyNodes locate the hierarchy (and the parent node) through the shared helper and
 * map a single level on each call, without caching. The hierarchy owner must be a Concept, or the
 * as-cast yields null and reading its Code throws.
 */
using VELMELIN.OLDDPM.Model;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Exceptions;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Helper;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper;
using VELMELIN.RTK.DPM.DTO.Repository;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Repository
{
    public class MetricHierarchyNodeRepository : RepositoryBase, IMetricHierarchyNodeRepository
    {
        private MetricHierarchyNodeMapper mapper = new MetricHierarchyNodeMapper();

        public MetricHierarchyNodeRepository(DataModelContainer dataModelContainer) : base(dataModelContainer) { }

        /// <summary>
        /// Null until the first GetAll call; after that the same list is returned for the life of
        /// the repository, so later changes to the container are not reflected.
        /// </summary>
        private IReadOnlyCollection<IMetricHierarchyNode> allMetricHierarchyNodes = null;

        /// <summary>
        /// Gets all metric hierarchy nodes
        /// </summary>
        /// <returns>The metric hierarchy nodes</returns>
        public IReadOnlyCollection<IMetricHierarchyNode> GetAll()
        {
            if (allMetricHierarchyNodes != null) return allMetricHierarchyNodes;
            var retValue = new List<IMetricHierarchyNode>();
            // Hierarchies are visited in container order, and each top-level node is followed by
            // its whole subtree, so a root A with children B and C, where B has child D, yields A,
            // B, D, C.
            foreach (var hierarchy in ModelContainer.Dictionary.MetricDomain.Hierarchies)
                foreach (var hierarchyNode in hierarchy.HierarchyNodes) retValue.AddRange(GetHierarchyNodeDTO(hierarchyNode, hierarchy.Code, (hierarchy.Owner as Concept).Code, hierarchy.Release));
            allMetricHierarchyNodes = retValue.AsReadOnly();
            return allMetricHierarchyNodes;
        }

        /// <summary>
        /// Gets the metric hierarchy node by code
        /// </summary>
        /// <param name="code">the node code</param>
        /// <returns>The metric hierarchy node</returns>
        public IMetricHierarchyNode GetByCode(HierCode code)
        {
            // When two nodes compare equal to the code, SingleOrDefault throws
            // InvalidOperationException instead of the not-found exception below.
            var retValue = GetAll().SingleOrDefault(x => x.Code == code);
            if (retValue == null) throw new HierarchyNodeNotFoundException();
            return retValue;
        }

        /// <summary>
        /// Maps only the hierarchy's top-level HierarchyNodes list; their descendants are not
        /// included.
        /// </summary>
        public IReadOnlyCollection<IMetricHierarchyNode> GetRootHierarchyNodes(Code hierarchyCode)
        {
            var hier = dpmHelper.GetHierarchy(hierarchyCode.ConceptCode, hierarchyCode.ConceptOwner, hierarchyCode.Release, ModelContainer.Dictionary.MetricDomain.Hierarchies);
            var retValue = new List<IMetricHierarchyNode>();
            foreach (var hierarchyNode in hier.HierarchyNodes)
                retValue.Add(this.mapper.Map(hierarchyNode, hier.Code, (hier.Owner as Concept).Code, hier.Release));
            return retValue.AsReadOnly();
        }

        /// <summary>
        /// The code carries two identities: HierarchyCode, HierarchyOwner and HierarchyRelease
        /// select the hierarchy, and ConceptCode, ConceptOwner and Release then select the parent
        /// node inside it.
        /// </summary>
        public IReadOnlyCollection<IMetricHierarchyNode> GetChildHierarchyNodes(HierCode hierarchyNodeCode)
        {
            var hier = dpmHelper.GetHierarchy(hierarchyNodeCode.HierarchyCode, hierarchyNodeCode.HierarchyOwner, hierarchyNodeCode.HierarchyRelease, ModelContainer.Dictionary.MetricDomain.Hierarchies);
            var parentNode = dpmHelper.GetHierarchyNode(hierarchyNodeCode.ConceptCode, hierarchyNodeCode.ConceptOwner, hierarchyNodeCode.Release, hier);
            return GetHierarchyNodeChildrenDTO(parentNode, hier.Code, ((hier.Owner as Concept).Code), hier.Release);
        }

        /// <summary>
        /// Maps one level only, the node's direct children, for GetChildHierarchyNodes.
        /// </summary>
        private IReadOnlyCollection<IMetricHierarchyNode> GetHierarchyNodeChildrenDTO(HierarchyNode hierarchyNode, string hierarchyCode, string hierarchyOwner, string hierarchyRelease)
        {
            var retValue = new List<IMetricHierarchyNode>();
            foreach (var childHierarchyNode in hierarchyNode.ChildHierarchyNodes)
            {
                retValue.Add(mapper.Map(childHierarchyNode, hierarchyCode, hierarchyOwner, hierarchyRelease));
            }
            return retValue;
        }

        /// <summary>
        /// Recursive pre-order walk that puts the node first and then, child by child, each child's
        /// entire subtree; it is used by GetAll.
        /// </summary>
        private IReadOnlyCollection<IMetricHierarchyNode> GetHierarchyNodeDTO(HierarchyNode hierarchyNode, string hierarchyCode, string hierarchyOwner, string hierarchyRelease)
        {
            var retValue = new List<IMetricHierarchyNode>();
            retValue.Add(mapper.Map(hierarchyNode, hierarchyCode, hierarchyOwner, hierarchyRelease));
            foreach (var childHierarchyNode in hierarchyNode.ChildHierarchyNodes)
            {
                retValue.AddRange(GetHierarchyNodeDTO(childHierarchyNode, hierarchyCode, hierarchyOwner, hierarchyRelease));
            }
            return retValue.AsReadOnly();
        }

    }
}
