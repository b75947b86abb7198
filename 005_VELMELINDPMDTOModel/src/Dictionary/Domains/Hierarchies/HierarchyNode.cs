using System.Collections.Immutable;
using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Domains;
using VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Domains.Hierarchies
{
    /// <summary>
    /// DTO object that represents a hierarchy node of values.
    /// </summary>
    public sealed class HierarchyNode
        : CodedConcept<HierarchyNodeCode>, IHierarchyNode
    {
        /// <summary>
        /// Initializes a new instance of the HierarchyNode class.
        /// </summary>
        /// <param name="hierarchyNode">The hierarchy node to copy.</param>
        /// <param name="hierarchy">The hierarchy to copy.</param>
        /// <param name="hierarchyDomain">The hierarchy domain component.</param>
        /// <param name="memberDomain">The member domain component.</param>
        public HierarchyNode(
            VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies.IHierarchyNode hierarchyNode,
            VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies.IHierarchy hierarchy,
            VELMELIN.DPM.Model.Dictionary.Domains.IDomain hierarchyDomain,
            VELMELIN.DPM.Model.Dictionary.Domains.IDomain? memberDomain)
            : this(
                hierarchyNode.Children.Select(x => new HierarchyNodeCode(x, hierarchy, hierarchyDomain)),
                new HierarchyNodeCode(hierarchyNode, hierarchy, hierarchyDomain),
                hierarchyNode.Code,
                hierarchyNode.ComparisonOperator,
                hierarchyNode.UnaryOperator,
                hierarchyNode.IsAbstract,
                hierarchyNode.Level,
                hierarchyNode.Order,
                new MemberCode(hierarchyNode.Member),
                hierarchyNode
            )
        {
        }

        /// <param name="childCodes">Member node children codes.</param>
        /// <param name="hierarchyNodeCode">The code of this concept.</param>
        /// <param name="qName">The name of the reference.</param>
        /// <param name="comparisonOperator">The operator to use in a comparison.</param>
        /// <param name="unaryOperator">The assertion operator to use in the context.</param>
        /// <param name="isAbstract">To indicates if the hierarchy node is used in a definition of a context.</param>
        /// <param name="level">The level for this node in the structure.</param>
        /// <param name="order">The order ascending position of this hierarchy node in the definition.</param>
        /// <param name="memberCode">The member that is used as tag for this node in the context.</param>
        /// <param name="concept">The concept to copy.</param>
        public HierarchyNode(
            IEnumerable<HierarchyNodeCode> childCodes,
            HierarchyNodeCode hierarchyNodeCode,
            VELMELIN.DPM.Model.Codes.QName qName,
            string? comparisonOperator,
            string? unaryOperator,
            bool isAbstract,
            int level,
            int order,
            MemberCode memberCode,
            VELMELIN.DPM.Model.Concepts.IConcept concept)
            : base(hierarchyNodeCode, concept)
        {
            // Only the direct children are recorded, not all descendants. The set drops duplicates
            // and does not keep the child order; Order holds a node's position instead.
            ChildCodes = childCodes.ToImmutableHashSet();
            QName = qName;
            // The comparison and unary operators are kept as raw strings and may be null. They are
            // not parsed or checked here.
            ComparisonOperator = comparisonOperator;
            UnaryOperator = unaryOperator;
            // Level and Order are copied without range checks. The order of siblings comes from
            // Order, not from the order of ChildCodes.
            IsAbstract = isAbstract;
            Level = level;
            Order = order;
            // The copying constructor builds this from hierarchyNode.Member and ignores
            // memberDomain, so the member code does not depend on that argument.
            MemberCode = memberCode;
        }

        /// <summary>
        /// Collection of hierarchy node children codes.
        /// </summary>
        public IEnumerable<HierarchyNodeCode> ChildCodes { get; }

        /// <summary>
        /// The name of the hierarchy node.
        /// </summary>
        public VELMELIN.DPM.Model.Codes.QName QName { get; }

        /// <summary>
        /// The comparison operator used when the node is used to define a context.
        /// The operator is used to compare the corresponding value.
        /// </summary>
        public string? ComparisonOperator { get; }

        /// <summary>
        /// The unary operator used when the node is used to define a context as an assertion.
        /// The operator represents a logic predicate with only one operand.
        /// </summary>
        public string? UnaryOperator { get; }

        /// <summary>
        /// Indicates if the hierarchy node is used in a definition of a context.
        /// </summary>
        public bool IsAbstract { get; }

        /// <summary>
        /// The level for this node in the structure.
        /// </summary>
        public int Level { get; }

        /// <summary>
        /// The order ascending position of this hierarchy node in the definition.
        /// </summary>
        public int Order { get; }

        /// <summary>
        /// The member that is used as tag for this node in the context.
        /// </summary>
        public MemberCode MemberCode { get; }

        /// <summary>
        /// The hierarchy node code.
        /// </summary>
        public HierarchyNodeCode HierarchyNodeCode => StronglyTypedCode;
    }
}
