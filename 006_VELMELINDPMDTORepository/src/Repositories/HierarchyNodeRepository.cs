/*
 * Turns a hierarchy into one flat list of nodes for either a semi-open categorisation or an
 * enumeration metric, both handled as hierarchy providers. A provider either names a whole
 * hierarchy, whose node codes come from the hierarchy repository, or a starting node whose
 * descendants are taken. Codes are resolved to nodes through the inherited GetByCode.
 * FlattenHierarchyNodes then recurses through ChildCodes, placing each level's nodes before the
 * subtrees beneath them.
 */
using System.Collections.Generic;
using VELMELIN.DPM.DTO.Mapper;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.Categorisations;
using Microsoft.Extensions.Logging;
using System;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using System.Linq;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains;

namespace VELMELIN.DPM.DTO.Repository.Repositories
{
    public class HierarchyNodeRepository : RepositoryBase<IHierarchyNode, HierarchyNodeCode>,
                                        IHierarchyNodeRepository
    {
        #region Fields

        #region Repositories

    /// <summary>
    /// Used only to read a hierarchy's node codes when a provider gives no starting node.
    /// </summary>
    private readonly IHierarchyRepository _hierarchyRepository;
        /// <summary>
        /// Resolves a member code to a metric so that enumeration metrics can act as hierarchy
        /// providers.
        /// </summary>
        private readonly IMetricRepository _metricRepository;

        #endregion Repositories

        #endregion Fields

        #region

        public HierarchyNodeRepository(IMapper mapper, ILogger<RepositoryBase<IHierarchyNode, HierarchyNodeCode>> logger, IMetricRepository metricRepository, IHierarchyRepository hierarchyRepository) : base(mapper, logger)
        {
            _hierarchyRepository = hierarchyRepository;
            _metricRepository = metricRepository;
        }

        #endregion

        #region Public Methods
        /// <summary>
        ///     Get all hierarchy nodes. Hierarchies, which are children of other hierarchies, are returned together
        ///     with the other hierarchy nodes.
        /// </summary>
        /// <returns>Hierarchy nodes.</returns>
        public IEnumerable<IHierarchyNode> GetFlatHierarchyNodes(ISemiOpenCategorisation semiOpenCategorisation)
        {
            return GetFlatHierarchyNodesForProvider(semiOpenCategorisation);
        }

        /// <summary>
        ///     Get members from enumeration/base metrics
        /// </summary>
        /// <returns>Enumeration members</returns>
        public IEnumerable<IHierarchyNode> GetFlatHierarchyNodes(MemberCode enumerationMetricCode)
        {
            // The pattern match fails for null and for any metric that is not an
            // IEnumerationMetric, so both cases fall through to the exception.
            if (_metricRepository.GetByCode(enumerationMetricCode) is IEnumerationMetric enumerationMetric)
                return GetFlatHierarchyNodesForProvider(enumerationMetric);

            throw new ArgumentOutOfRangeException($"Provided Member Code {enumerationMetricCode} is not a Enumeration Metric");
        }

        #endregion

        #region Private Methods

        private IEnumerable<IHierarchyNode> GetFlatHierarchyNodesForProvider(IHierarchyProvider hierarchyProvider)
        {
            // With no starting node, the whole hierarchy is flattened, beginning from the node
            // codes listed on the hierarchy itself.
            if (!hierarchyProvider.HierarchyStartingNodeCode.HasValue)
            {
                var hierarchy = _hierarchyRepository.GetByCode(hierarchyProvider.HierarchyCode);
                return FlattenHierarchyNodes(hierarchy.HierarchyNodeCodes.Select(x => GetByCode(x)));
            }

            var flatHierarchyNodes = new List<IHierarchyNode>();

            var startingNode = GetByCode(hierarchyProvider.HierarchyStartingNodeCode.Value);

            // The starting node is added only when the provider asks for it; its descendants are
            // added either way.
            if (hierarchyProvider.IsStartingNodeIncluded)
                flatHierarchyNodes.Add(startingNode);

            flatHierarchyNodes.AddRange(FlattenHierarchyNodes(startingNode.ChildCodes.Select(x => GetByCode(x))));

            return flatHierarchyNodes;
        }

        private IEnumerable<IHierarchyNode> FlattenHierarchyNodes(IEnumerable<IHierarchyNode> hierarchyNodes)
        {
            // Copies the current level first, then appends each node's flattened children in
            // order. For example, nodes A and B, where A has children A1 and A2 and A1 has child
            // A1x, yield A, B, A1, A2, A1x. Leaf nodes give an empty child sequence, which ends
            // the recursion.
            var newHierarchyNodes = new List<IHierarchyNode>(hierarchyNodes);

            foreach (var hierarchyNode in hierarchyNodes)
                newHierarchyNodes.AddRange(FlattenHierarchyNodes(hierarchyNode.ChildCodes.Select(x => GetByCode(x))));

            return newHierarchyNodes;
        }

        #endregion
    }
}
