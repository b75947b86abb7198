using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members
{
    /// <summary>
    /// A metric whose allowed values are the members reached from a hierarchy. The enumeration can
    /// be limited to a subtree through a starting node.
    /// </summary>
    public sealed class EnumerationMetric
        :Metric, IEnumerationMetric
    {
        /// <summary>
        /// The hierarchy, its starting node and the domain are those the metric refers to, not the metric domain.
        /// </summary>
        public EnumerationMetric(VELMELIN.DPM.Model.Dictionary.Domains.Members.IEnumerationMetric enumerationMetric)
            : this(new HierarchyCode(enumerationMetric.Hierarchy, enumerationMetric.Domain),
                   enumerationMetric.HierarchyStartingNode == null ? null : new HierarchyNodeCode(enumerationMetric.HierarchyStartingNode, enumerationMetric.Hierarchy, enumerationMetric.Domain),
                   new DomainCode(enumerationMetric.Domain),
                   enumerationMetric.IsStartingNodeIncluded,
                   enumerationMetric)
        { }

        /// <summary>
        /// The caller must pass codes that belong together: the starting node should lie in the
        /// given hierarchy. Nothing here checks this.
        /// </summary>
        public EnumerationMetric(HierarchyCode hierarchyCode, HierarchyNodeCode? hierarchyStartingNodeCode, DomainCode domainCode, bool isStartingNodeIncluded, VELMELIN.DPM.Model.Dictionary.Domains.Members.IMetric metric) : base(metric)
        {
            HierarchyCode = hierarchyCode;
            // Null means the whole hierarchy is used. In that case IsStartingNodeIncluded has no
            // node to apply to.
            HierarchyStartingNodeCode = hierarchyStartingNodeCode;
            DomainCode = domainCode;
            IsStartingNodeIncluded= isStartingNodeIncluded;
        }

        /// <summary>
        /// Gets the code of hierarchy that contains the hierarchy node defined as this metric.
        /// </summary>
        public HierarchyCode HierarchyCode { get; }

        /// <summary>
        /// Gets the code of the hierarchy node that represents the root of the enumeration.
        /// </summary>
        /// <remarks>
        /// This property is null when all the items in the hierarchy must be considered.
        /// </remarks>
        public HierarchyNodeCode? HierarchyStartingNodeCode { get; }

        /// <summary>
        /// Gets the code of the domain type that this hierarchy node references to.
        /// </summary>
        public DomainCode DomainCode { get; }

        /// <summary>
        /// Gets whether the starting node is included in the enumeration.
        /// </summary>
        public bool IsStartingNodeIncluded { get; }
    }
}
