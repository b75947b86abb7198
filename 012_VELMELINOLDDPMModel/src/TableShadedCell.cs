using VELMELIN.OLDDPM.Model.Interfaces;
using System.Collections.Generic;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class that implements the TableShadedCell concept.
    /// </summary>
    [System.Serializable]
    public class TableShadedCell : Concept
    {
        /// <summary>
        /// Property containing an IEnumerable object of all Positions to be shaded.
        /// </summary>
        public IEnumerable<ICellPosition> Positions { get; set; }

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public TableShadedCell()
        {
            // Starts with no shaded positions.
            Positions = new List<ICellPosition>();
        }
    }
}
