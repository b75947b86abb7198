/*
 * Extends the base column with a domain code, a dimension code and a header orientation. Name,
 * code and data type go to the base constructor first, and then this constructor stores its own
 * three values.
 */
using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.DDS.Structure.Model {

    /// <summary>
    ///  Context column
    /// </summary>
    [System.Serializable]
    public class DDSContextColumn : DDSColumn, IDDSContextColumn {

        public DDSContextColumn(string columnName, IDDSRCCode rcCode, DataType dataType, ConceptCode domainCode,
            ConceptCode dimensionCode, HeaderOrientation orientation) : base(columnName, rcCode, dataType) {
            this.DomainCode = domainCode;
            this.DimensionCode = dimensionCode;
            this.Orientation = orientation;
        }

        public ConceptCode DomainCode { get; }

        public ConceptCode DimensionCode { get; }

        public HeaderOrientation Orientation { get; }
    }
}
