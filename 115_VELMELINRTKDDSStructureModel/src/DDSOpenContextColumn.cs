/*
 * Context column with no data of its own. It forwards all six constructor arguments unchanged and
 * differs from its base only by type and interface.
 */
using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.DDS.Structure.Model {

    /// <summary>
    /// Open context column
    /// </summary>
    [System.Serializable]
    public class DDSOpenContextColumn : DDSContextColumn, IDDSOpenContextColumn {

        public DDSOpenContextColumn(string columnName, IDDSRCCode rcCode, DataType dataType, ConceptCode domainCode,
            ConceptCode dimensionCode, HeaderOrientation orientation) : base(columnName, rcCode, dataType, domainCode, dimensionCode, orientation) {
        }
    }
}
