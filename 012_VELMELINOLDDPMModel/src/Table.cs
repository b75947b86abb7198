using VELMELIN.OLDDPM.Model.Interfaces;
using System.Collections.Generic;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class that implements the Table DPM concept.
    /// </summary>
    [System.Serializable]
    public class Table : Concept
    {
        /// <summary>
        /// Property containing a reference to the IEnumerable<Axis> containing all axes in the table.
        /// </summary>
        public IEnumerable<Axis> TableComponents { get; set; }

        /// <summary>
        /// Property containing a reference to the IEnumerable<TableShadedCell> containing all TableShadedCells related to the table.
        /// </summary>
        public IEnumerable<TableShadedCell> TableShadedCells { get; set; }

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public Table()
        {
            // TableComponents is not initialised and stays null until assigned.
            TableShadedCells = new List<TableShadedCell>();
        }

    }
}
