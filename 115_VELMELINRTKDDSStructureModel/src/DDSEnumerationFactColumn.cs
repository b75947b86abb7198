/*
 * Fact column whose value is limited to a listed set of members. It forwards everything else to
 * the fact column constructor and always passes false for the multi-currency flag.
 */
using VELMELIN.RTK.Utilities.Enums;
using System.Collections.Generic;

namespace VELMELIN.RTK.DDS.Structure.Model {

    /// <summary>
    ///  Enumeration fact column
    /// </summary>
    [System.Serializable]
    public class DDSEnumerationFactColumn : DDSFactColumn, IDDSEnumerationFactColumn {

        public DDSEnumerationFactColumn(string columnName, IDDSRCCode rcCode, string tableName,
            DataType dataType, ConceptCode metricCode, IEnumerable<IDimensionMemberPair> dimCats,
            IEnumerable<ConceptCode> members) : base(columnName, rcCode, tableName, dataType, metricCode, dimCats, false) {
            // Stores the caller's sequence reference without copying.
            this.PossibleMembers = members;
        }

        public IEnumerable<ConceptCode> PossibleMembers { get; }
    }
}
