using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class that implements the Taxonomy DPM concept.
    /// </summary>
    [System.Serializable]
    public class Taxonomy : Concept
    {
        /// <summary>
        /// Property that contains the version of the Taxonomy.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Property that contains the reference to the Technical Standard for which the taxonomy is specified.
        /// </summary>
        public string TechnicalStandard { get; set; }

        /// <summary>
        /// Property that contains the DateTime at which the XLS file hosting the concepts related to the Taxonomy was released.
        /// </summary>
        public DateTime? PublicationDate { get; set; }

        /// <summary>
        /// Property that contains the root Tables (i.e. those with no TableGroup) in the Taxonomy.
        /// </summary>
        public IEnumerable<Table> RootTables { get; set; }

        /// <summary>
        /// Pseudo-property that retrieves the full collection of Tables by combining the RootTables in this.RootTables Table property and the Tables within the TableGroup of this.TableGroups.
        /// </summary>
        public IEnumerable<Table> Tables
        {
            get
            {
                // Root tables first, then tables from groups depth-first; a new list is built on
                // each call.
                List<Table> l = new List<Table>();
                l.AddRange(RootTables);
                l.AddRange(GetTables(TableGroups));
                return l;
            }
        }

        /// <summary>
        /// Proeprty that returns containing all root TableGroups (i.e. those independent groups containing no Tables or other TableGroups) in the taxonomy.
        /// </summary>
        public IEnumerable<TableGroup> TableGroups { get; set; }

        /// <summary>
        /// Pseudo-property that computes a flat collection of TableGroups by combining the TableGroups in those in this.TableGroups and all child TableGroup elements.
        /// </summary>
        public IEnumerable<TableGroup> TableGroupsFlat
        {
            // Pre-order flat list: each group appears before its nested groups.
            get { return GetGroups(TableGroups); }
        }

        /// <summary>
        /// Property that contains all Modules.
        /// </summary>
        public IEnumerable<Module> Modules { get; set; }

        /// <summary>
        /// Recursive walk; a cycle among groups would recurse without end.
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

        private IEnumerable<Table> GetTables(IEnumerable<TableGroup> tableGroups)
        {
            // Each group's tables are added before those of its nested groups.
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
        public Taxonomy()
        {
            // All collections start empty so Tables and TableGroupsFlat work on a new taxonomy.
            RootTables = new List<Table>();
            TableGroups = new List<TableGroup>();
            Modules = new List<Module>();
            ValidationRules = new List<ValidationRule>();
        }

        /// <summary>
        /// Property containing a reference to all Validation Rules related to the Taxonomy.
        /// </summary>
        public IEnumerable<ValidationRule> ValidationRules { get; set; }
    }
}
