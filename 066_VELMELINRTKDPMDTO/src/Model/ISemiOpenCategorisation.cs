using VELMELIN.RTK.DPM.DTO.Codes;

namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating dimensional categorisations of semi open categories.
    /// </summary>
    public interface ISemiOpenCategorisation : IDimensionalCategorisation
    {
        /// <summary>
        /// The semi open dimension's code
        /// </summary>
        Code DimensionCode { get; }

        /// <summary>
        /// The semi open hierarchy's code, if any.
        /// </summary>
        DomCode HierarchyCode { get; }

        /// <summary>
        /// The semi open hierarchy node's member code, if any.
        /// </summary>
        DomCode HierarchyNodeMemberCode { get; }

        /// <summary>
        /// The semi open dimension's ID, if any.
        /// </summary>
        int DimensionID { get; }

        /// <summary>
        /// The semi open explicit domain's ID, if any.
        /// </summary>
        int DomainID { get; }
    }
}
