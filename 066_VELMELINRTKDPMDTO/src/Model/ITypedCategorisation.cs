using VELMELIN.RTK.DPM.DTO.Codes;

namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating dimensional categorisations of explicit typed (unsupported) categories.
    /// </summary>
    public interface ITypedCategorisation : IDimensionalCategorisation
    {
        /// <summary>
        /// The Open Axis' Typed Dimension code
        /// </summary>
        Code TypedDimensionCode { get; }

        /// <summary>
        /// The Open Axis' Typed Domain code
        /// </summary>
        Code TypedDomainCode { get; }

        /// <summary>
        /// The Open Axis' Typed Dimension ID (primary key)
        /// </summary>
        int DimensionID { get; }

        /// <summary>
        /// The Open Axis' Typed Domain ID (primary key)
        /// </summary>
        int DomainID { get; }
    }
}
