using VELMELIN.RTK.DPM.DTO.Codes;

namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating Explicit Dimensional Hierarchy Node details.
    /// </summary>
    public interface IHierarchyNode : IConcept<DomHierCode>
    {
        /// <summary>
        /// The defined comparison operator of this node.
        /// </summary>
        string ComparisonOperator { get; }

        /// <summary>
        /// Hierarchy Node presentation weight.
        /// </summary>
        double Weight { get; }

        /// <summary>
        /// Is this hierarchy node abstract?
        /// </summary>
        bool IsAbstract { get; }

        /// <summary>
        /// The DPM Hierarchy Node member code (unique identifier) of this node's member.
        /// </summary>
        DomCode MemberCode { get; }
    }

}
