/*
 * Exposes hierarchy nodes as DTOs built by HierarchyNodeMapper, each tagged with the codes, owners
 * and releases of its hierarchy and domain. GetAll flattens every node of every hierarchy of every
 * explicit domain into one cached read-only list that GetByCode searches. GetRootHierarchyNodes
 * and GetChildHierarchyNodes instead resolve a single hierarchy through dpmHelper, trying the
 * explicit domain first and falling back to the dictionary's metric domain, and map only one level
 * of nodes per call.
 */
using VELMELIN.OLDDPM.Model;
using VELMELIN.OLDDPM.Model.Interfaces;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Exceptions;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper;
using VELMELIN.RTK.DPM.DTO.Repository;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Repository
{
    public class HierarchyNodeRepository : RepositoryBase, IHierarchyNodeRepository
    {
        private HierarchyNodeMapper mapper = new HierarchyNodeMapper();

        public HierarchyNodeRepository(DataModelContainer dataModelContainer) : base(dataModelContainer)
        {

        }

        /// <summary>
        /// Null until the first GetAll call, then kept; because it is filled only from explicit
        /// domains, nodes of the metric domain are absent from it and from GetByCode.
        /// </summary>
        IReadOnlyCollection<IHierarchyNode> allHierarchyNodes = null;

        public IReadOnlyCollection<IHierarchyNode> GetAll()
        {
            if (allHierarchyNodes != null) return allHierarchyNodes;

            var hierarchyNodes = new List<IHierarchyNode>();

            foreach (ExplicitDomain domain in ModelContainer.Dictionary.ExplicitDomains)
            {
                foreach (Hierarchy hierarchy in domain.Hierarchies)
                {
                    foreach (var rootNode in hierarchy.HierarchyNodes)
                    {
                        // Only roots are enumerated here; GetHierarchyNodeDTO recurses into their
                        // descendants. Domain identifiers come first in this call, unlike the
                        // mapper's hierarchy-first order.
                        hierarchyNodes.AddRange(GetHierarchyNodeDTO(rootNode, domain.Code, domain.Owner.Code, domain.Release, hierarchy.Code, hierarchy.Owner.Code, hierarchy.Release));
                    }
                }
            }

            allHierarchyNodes = hierarchyNodes.AsReadOnly();

            return allHierarchyNodes;
        }

        public IHierarchyNode GetByCode(DomHierCode code)
        {
            var hierarchyNode = GetAll().SingleOrDefault(x => x.Code == code);

            if (hierarchyNode == null)
                throw new HierarchyNodeNotFoundException();

            return hierarchyNode;
        }

        public IReadOnlyCollection<IHierarchyNode> GetChildHierarchyNodes(DomHierCode hierarchyNodeCode)
        {
            var domain = dpmHelper.GetExplicitDomain(hierarchyNodeCode.DomainCode, hierarchyNodeCode.DomainOwner, hierarchyNodeCode.DomainRelease, ModelContainer.Dictionary);

            Hierarchy hierarchy;

            // No explicit domain matched, so the hierarchy is looked up in the metric domain using
            // the same hierarchy fields.
            if (domain == null)
            {
                var metricDomain = ModelContainer.Dictionary.MetricDomain;
                hierarchy = dpmHelper.GetHierarchy(hierarchyNodeCode.HierarchyCode, hierarchyNodeCode.HierarchyOwner, hierarchyNodeCode.HierarchyRelease, metricDomain);
            }
            else
            {
                hierarchy = dpmHelper.GetHierarchy(hierarchyNodeCode.HierarchyCode, hierarchyNodeCode.HierarchyOwner, hierarchyNodeCode.HierarchyRelease, domain);
            }

            HierarchyNode hierarchyNode = dpmHelper.GetHierarchyNode(hierarchyNodeCode.ConceptCode,
                                                                                hierarchyNodeCode.ConceptOwner,
                                                                                hierarchyNodeCode.Release,
                                                                                hierarchy);

            // Only direct children are returned; grandchildren need another call with a child's
            // code.
            return GetHierarchyNodeChildrenDTO(hierarchyNode, hierarchyNodeCode.HierarchyCode, hierarchyNodeCode.HierarchyOwner, hierarchyNodeCode.HierarchyRelease, hierarchyNodeCode.DomainCode, hierarchyNodeCode.DomainOwner, hierarchyNodeCode.DomainRelease);
        }

        public IReadOnlyCollection<IHierarchyNode> GetRootHierarchyNodes(DomCode hierarchyCode)
        {
            var domain = dpmHelper.GetExplicitDomain(hierarchyCode.DomainCode, hierarchyCode.DomainOwner, hierarchyCode.DomainRelease, ModelContainer.Dictionary);

            Hierarchy hierarchy;

            if (domain == null)
            {
                var metricDomain = ModelContainer.Dictionary.MetricDomain;
                // Here the code's concept fields name the hierarchy, while its domain fields only
                // choose which domain to search.
                hierarchy = dpmHelper.GetHierarchy(hierarchyCode.ConceptCode, hierarchyCode.ConceptOwner, hierarchyCode.Release, metricDomain);
            }

            else
            {
                hierarchy = dpmHelper.GetHierarchy(hierarchyCode.ConceptCode, hierarchyCode.ConceptOwner, hierarchyCode.Release, domain);
            }

            var rootNodes = new List<IHierarchyNode>();

            foreach (HierarchyNode hierarchyNode in hierarchy.HierarchyNodes)
            {
                // Each root DTO is tagged with the hierarchy's code fields first and the domain's
                // after, the same order GetHierarchyNodeChildrenDTO passes on.
                rootNodes.Add(mapper.Map(hierarchyNode,
                    hierarchyCode.ConceptCode, hierarchyCode.ConceptOwner, hierarchyCode.Release,
                    hierarchyCode.DomainCode, hierarchyCode.DomainOwner, hierarchyCode.DomainRelease)
                    );
            }


            return rootNodes.AsReadOnly();
        }



        /// <summary>
        /// Maps one level of children without recursion, using the identifiers from the requested
        /// code rather than from the model objects.
        /// </summary>
        private IReadOnlyCollection<IHierarchyNode> GetHierarchyNodeChildrenDTO(HierarchyNode hierarchyNode,
                                                                                    string hierarchyCode, string hierarchyOwner, string hierarchyRelease,
                                                                                    string domainCode, string domainOwner, string domainRelease)
        {
            var childNodes = new List<IHierarchyNode>();

            foreach (var childNode in hierarchyNode.ChildHierarchyNodes)
            {
                childNodes.Add(mapper.Map(childNode, hierarchyCode, hierarchyOwner, hierarchyRelease, domainCode, domainOwner, domainRelease));
            }

            return childNodes;
        }

        /// <summary>
        /// Flattens a node and its subtree depth-first in pre-order: for root A with children B
        /// (which has child C) and D, the result is A, B, C, D. Each level builds its own list that
        /// the parent copies in, and deep hierarchies add one call frame per level.
        /// </summary>
        private IReadOnlyCollection<IHierarchyNode> GetHierarchyNodeDTO(HierarchyNode hierarchyNode, string domainCode, string domainOwner, string domainRelease, string hierarchyCode, string hierarchyOwner, string hierarchyRelease)
        {
            var nodes = new List<IHierarchyNode>();

            nodes.Add(mapper.Map(hierarchyNode, hierarchyCode, hierarchyOwner, hierarchyRelease, domainCode, domainOwner, domainRelease));

            foreach (var childNode in hierarchyNode.ChildHierarchyNodes)
            {
                nodes.AddRange(GetHierarchyNodeDTO(childNode, domainCode, domainOwner, domainRelease, hierarchyCode, hierarchyOwner, hierarchyRelease));
            }

            return nodes.AsReadOnly();
        }
    }
}
