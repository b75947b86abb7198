using System.Collections.Generic;
using VELMELIN.RTK.DPM.DTO.Codes;

namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating Table details.
    /// </summary>
    public interface ITable : IConcept<FraTaxCode>
    {
        /// <summary>
        /// Shaded cells of this table, each given as a set of cell positions.
        /// </summary>
        IEnumerable<ITableShadedCell> TableShadedCells { get; }
    }

}
