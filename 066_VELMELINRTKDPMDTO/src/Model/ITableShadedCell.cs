using System.Collections.Generic;

namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating Table Shaded Cell details.
    /// </summary>
    public interface ITableShadedCell
    {
        /// <summary>
        /// One shaded cell may span several positions across the table axes.
        /// </summary>
        IEnumerable<ICellPosition> CellPositions { get; }
    }
}
