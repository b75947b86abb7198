using VELMELIN.RTK.DPM.DTO.Codes;

namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating an Open Axis details
    /// </summary>
    public interface IOpenAxis : IAxis, ICellPosition
    {
        /// <summary>
        /// The details of this Open Axis' typed categorisation.
        /// </summary>
        ITypedCategorisation DimensionalCategorisation { get; }
    }
}
