/*
 * Immutable base column holding a name, a data type and a row/column/sheet code object, all set
 * once by the constructor.
 */
using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.DDS.Structure.Model {
    /// <summary>
    ///  DDS column class
    /// </summary>
    [System.Serializable]
    public class DDSColumn : IDDSColumn {

        public DDSColumn(string columnName, IDDSRCCode rcCode, DataType dataType) {
            this.ColumnName = columnName;
            this.DataType = dataType;
            this.DDSRCCode = rcCode;
        }

        public string ColumnName { get; }

        /// <summary>
        /// Reads CombinedCode from the stored code object on each access, so a column built with a
        /// null code throws here.
        /// </summary>
        public string RcCode => DDSRCCode.CombinedCode;

        public DataType DataType { get; }
        
        [System.Obsolete()]
        public IDDSRCCode DDDRCCode => this.DDSRCCode;

        public IDDSRCCode DDSRCCode { get; }
    }
}
