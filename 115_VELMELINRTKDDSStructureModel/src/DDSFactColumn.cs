/*
 * Fact column that adds, beyond name, code and data type, its fact table name, a metric code,
 * dimension/member pairs categorising the fact, and a multi-currency flag.
 */
using VELMELIN.RTK.Utilities.Enums;
using System.Collections.Generic;

namespace VELMELIN.RTK.DDS.Structure.Model {

    /// <summary>
    /// Fact column
    /// </summary>
    [System.Serializable]
    public class DDSFactColumn : DDSColumn, IDDSFactColumn {

        public DDSFactColumn(string columnName, IDDSRCCode rcCode, string tableName,
            DataType dataType, ConceptCode metricCode, 
            IEnumerable<IDimensionMemberPair> dimCats,
            bool isMultiCurrency) : base(columnName, rcCode, dataType) {

            this.Metric = metricCode;
            // Keeps the caller's sequence reference, so a lazy query passed here runs again on
            // each enumeration.
            this.DimensionalCategorisation = dimCats;
            this.FactTableName = tableName;
            this.IsMultiCurrency = isMultiCurrency;
        }

        public string FactTableName { get; }

        public ConceptCode Metric { get; }

        public IEnumerable<IDimensionMemberPair> DimensionalCategorisation { get; }

        public bool IsMultiCurrency { get; }
    }
}
