using VELMELIN.OLDDPM.Model.Interfaces;
using System.Collections.Generic;

namespace VELMELIN.OLDDPM.Model
{
    //used to aggregate other groups or tables
    /// <summary>
    /// Class that implements the TableGroup DPM concept.
    /// </summary>
    [System.Serializable]
    public class TableGroup : Concept, ITableGroup
    {
        /// <summary>
        /// Property that points to all tables withing the TableGroup represented by an IEnumerable<Table> object.
        /// </summary>
        public IEnumerable<Table> Tables { get; set; }

        /// <summary>
        /// Property that points to all child TableGroups within the table represented by an IEnumerable<TableGroup> object.
        /// </summary>
        public IEnumerable<TableGroup> TableGroups { get; set; }

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public TableGroup()
        {
            // Both start empty so the recursive walks in Module and Taxonomy can enumerate a new
            // group safely.
            Tables = new List<Table>();
            TableGroups = new List<TableGroup>();
        }

    }
}
