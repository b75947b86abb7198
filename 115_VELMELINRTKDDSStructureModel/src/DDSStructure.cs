/*
 * Describes one table as a table code, a context table name and a single list of columns. Fact
 * columns are added first, then context columns, and the typed views filter that list by runtime
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.DDS.Structure.Model {

    [System.Serializable]
    public class DDSStructure : IDDSStructure {

        private List<IDDSColumn> columns;

        public DDSStructure(ConceptCode tableCode, string contextTableName, IEnumerable<IDDSFactColumn> factColumns,
                            IEnumerable<IDDSContextColumn> contextColumns) {

            this.TableCode = tableCode;
            this.ContextTableName = contextTableName;
            this.columns = new List<IDDSColumn>();
            // All fact columns precede all context columns in Columns. A null argument makes
            // AddRange throw.
            columns.AddRange(factColumns);
            columns.AddRange(contextColumns);
        }

        public string ContextTableName { get; }

        public ConceptCode TableCode { get; }

        public IEnumerable<IDDSFactColumn> FactColumns =>
            from col in Columns where col is IDDSFactColumn select (IDDSFactColumn)col;

        public IEnumerable<IDDSContextColumn> ContextColumns =>
            from col in Columns where col is IDDSContextColumn select (IDDSContextColumn)col;

        /// <summary>
        /// Exposes the internal list itself.
        /// </summary>
        public IEnumerable<IDDSColumn> Columns => columns;

    }
}
