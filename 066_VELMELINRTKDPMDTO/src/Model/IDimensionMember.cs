using VELMELIN.RTK.DPM.DTO.Codes;

namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating Explicit Dimensional Categorisation Members (DPM Concept: DimensionMember)
    /// </summary>
    public interface IDimensionMember : IExplicitDimensionalCategorisation
    {
        /// <summary>
        /// The Categorisation dimension's code
        /// </summary>
        Code DimensionCode { get; }

        /// <summary>
        /// The Categorisation dimension's ID (primary key)
        /// </summary>
        int DimensionID { get; }
    }
}
