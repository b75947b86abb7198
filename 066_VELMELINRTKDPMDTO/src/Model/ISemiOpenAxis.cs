using VELMELIN.RTK.DPM.DTO.Codes;

namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating a Semi Open Axis details
    /// </summary>
    public interface ISemiOpenAxis : IAxis, ICellPosition
    {
        /// <summary>
        /// Is the Semi Open Axis member included?
        /// </summary>
        bool IsMemberIncluded { get; }

           /// <summary>
        /// The details of this Semi Open Axis' semi open categorisation.
        /// </summary>
        ISemiOpenCategorisation DimensionalCategorisation { get; }
    }
}
