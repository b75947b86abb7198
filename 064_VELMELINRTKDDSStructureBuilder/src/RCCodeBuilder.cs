namespace VELMELIN.RTK.DDS.Structure.Builder
{
    using VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models;
    using RTK.DDS.Structure.Model;
    using System.Collections.Generic;
    using Utilities.Enums;

    /// <summary>
    /// Backs the generation of IDDSRCCodes
    /// </summary>
    internal class RCCodeBuilder
    {
        /// <summary>
        /// Builds a RCCode for a given orientated header
        /// </summary>
        /// <param name="headerElement">the header used to generate the code</param>
        /// <returns>the resulting code</returns>
        public IDDSRCCode BuildRCCode(HeaderElement headerElement)
        {
            // The code goes in the slot for its orientation and the other two stay empty.
            // DDSRCCode takes its arguments in row, column, sheet order.
            switch (headerElement.Orientation)
            {
                case HeaderOrientation.COLUMNS: return new DDSRCCode(string.Empty, headerElement.Code, string.Empty);
                case HeaderOrientation.ROWS: return new DDSRCCode(headerElement.Code, string.Empty, string.Empty);
                case HeaderOrientation.SHEETS: return new DDSRCCode(string.Empty, string.Empty, headerElement.Code);
                // Any orientation other than column, row or sheet throws.
                default: throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Builds a RCCode for a sets of given orientated headers
        /// </summary>
        /// <param name="mapping">the headers used to generate the code</param>
        /// <returns>the resulting code</returns>
        public IDDSRCCode BuildRCCode(Dictionary<HeaderOrientation, List<string>> mapping)
        {
            // An orientation missing from the mapping becomes an empty list instead of failing the
            // lookup. The three lists are passed in row, column, sheet order, the same as the
            // single-header overload.
            List<string> colCodes = mapping.ContainsKey(HeaderOrientation.COLUMNS) ? mapping[HeaderOrientation.COLUMNS] : new List<string>();
            List<string> rowCodes = mapping.ContainsKey(HeaderOrientation.ROWS) ? mapping[HeaderOrientation.ROWS] : new List<string>();
            List<string> sheetCodes = mapping.ContainsKey(HeaderOrientation.SHEETS) ? mapping[HeaderOrientation.SHEETS] : new List<string>();
            return new DDSRCCode(rowCodes, colCodes, sheetCodes);
        }
    }
}
