using System.Collections.Immutable;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.DTO.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Domains;
using VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Domains.Hierarchies
{
    /// <summary>
    /// DTO object that represents a hierarchy of values.
    /// </summary>
    public sealed class Hierarchy
        : CodedConcept<HierarchyCode>, IHierarchy
    {
        /// <summary>
        /// Initializes a new instance of the Hierarchy class.
        /// </summary>
        /// <param name="hierarchy">The hierarchy to copy.</param>
        /// <param name="domain">The domain that contains the hierarchy.</param>
        public Hierarchy(VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies.IHierarchy hierarchy, VELMELIN.DPM.Model.Dictionary.Domains.IDomain domain)
            : this(
                new HierarchyCode(hierarchy, domain),
                hierarchy.HierarchyNodes.Select(x => new HierarchyNodeCode(x, hierarchy, domain)),
                hierarchy
            )
        {
        }

        /// <param name="hierarchyCode">The concept's code.</param>
        /// <param name="hierarchyNodeCodes">Codes of this hierarchy node children.</param>
        /// <param name="concept">The concept to copy.</param>
        public Hierarchy(
            HierarchyCode hierarchyCode,
            IEnumerable<HierarchyNodeCode> hierarchyNodeCodes,
            VELMELIN.DPM.Model.Concepts.IConcept concept
        ) : base(hierarchyCode, concept)
        {
            // Building the set here enumerates the node-code projection once and removes duplicate
            // node codes. All nodes of the hierarchy are included, not just the roots.
            HierarchyNodeCodes = hierarchyNodeCodes.ToImmutableHashSet();
        }

        /// <summary>
        /// Collection of hierarchy node children codes.
        /// </summary>
        public IEnumerable<HierarchyNodeCode> HierarchyNodeCodes { get; }

        /// <summary>
        /// The code of this hierarchy.
        /// </summary>
        public HierarchyCode HierarchyCode => StronglyTypedCode;
    }
}
