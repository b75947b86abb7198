using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class that implements the Module DPM concept.
    /// </summary>
    [System.Serializable]
    public class Module : Concept
    {
        /// <summary>
        /// Property containing the schema reference to the XML Schema Definition (.xsd) file for an Eurofiling defined DPM framework module.
        /// </summary>
        public string SchemaRef { get; set; }

        /// <summary>
        /// Property containing an enumeration of all the root tables of the module. For more info check the table.cs file.
        /// </summary>
        public IEnumerable<Table> RootTables { get; set; }

        /// <summary>
        /// Pseudo property that from the RootTables property and the tables in TablesGroups computes all tables in the module.
        /// </summary>
        public IEnumerable<Table> Tables
        {
            get
            {
                // Root tables come first, then tables from groups in depth-first order; a new list
                // is built on each call.
                List<Table> l = new List<Table>();
                l.AddRange(RootTables);
                l.AddRange(GetTables(TableGroups));
                return l;
            }
        }

        /// <summary>
        /// Property containing an enumeration of all the TableGroup of the module. For more info check the table.cs file.
        /// </summary>
        public IEnumerable<TableGroup> TableGroups { get; set; }

        /// <summary>
        /// Pseudo property that returns an enumeration of all TableGroups in the Module.
        /// </summary>
        public IEnumerable<TableGroup> TableGroupsFlat
        {
            // Returns a new flat list in pre-order: each group is listed before its nested groups.
            get { return GetGroups(TableGroups); }
        }

        /// <summary>
        /// Recursive walk; a group that contains itself, directly or indirectly, would recurse
        /// without end.
        /// </summary>
        private IEnumerable<TableGroup> GetGroups(IEnumerable<TableGroup> tableGroups)
        {
            List<TableGroup> l = new List<TableGroup>();
            foreach (TableGroup g in tableGroups)
            {
                l.Add(g);
                l.AddRange(GetGroups(g.TableGroups));
            }
            return l;
        }

        /// <summary>
        /// Collects each group's own tables before those of its nested groups; same recursion rule
        /// as GetGroups.
        /// </summary>
        private IEnumerable<Table> GetTables(IEnumerable<TableGroup> tableGroups)
        {
            List<Table> l = new List<Table>();
            foreach (TableGroup g in tableGroups)
            {
                if (g.Tables.Any()) l.AddRange(g.Tables);
                l.AddRange(GetTables(g.TableGroups));
            }
            return l;
        }

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public Module()
        {
            // Both collections start empty so Tables and TableGroupsFlat work on a new module.
            RootTables = new List<Table>();
            TableGroups = new List<TableGroup>();
        }
    }
}
