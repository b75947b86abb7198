using VELMELIN.RTK.DPM.DTO.Codes;

namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating dimensional categorisations of explicit (enum-based) categories (e.g. monetary, boolean, enumeration, etc).
    /// </summary>
    public interface IExplicitDimensionalCategorisation : IDimensionalCategorisation
    {
        /// <summary>
        /// Code that uniquely identifies the member's value
        /// </summary>
        DomCode MemberCode { get; }

        /// <summary>
        /// The Domain's ID (primary key)
        /// </summary>
        int DomainID { get; }

        /// <summary>
        /// The Member's ID (primary key)
        /// </summary>
        int MemberID { get; }
    }

}
