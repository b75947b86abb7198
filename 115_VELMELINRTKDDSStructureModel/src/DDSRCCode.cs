/*
 * Holds row, column and sheet codes and builds one space-joined combined code from them once, at
 * construction.
 */
using System.Collections.Generic;

namespace VELMELIN.RTK.DDS.Structure.Model {

    /// <summary>
    ///  RCCode
    /// </summary>
    public class DDSRCCode : IDDSRCCode {

        public DDSRCCode(string rowCode, string columnCode, string sheetCode) {
            this.RowCode = rowCode;
            this.ColumnCode = columnCode;
            this.SheetCode = sheetCode;

            // Trim removes only outer spaces. With row "" and sheet "" and column "c010", the
            // result is "c010". With column "" between "r1" and "s1", the result is "r1  s1", with
            // a double space inside.
            this.CombinedCode = (this.RowCode + " " + this.ColumnCode + " " + this.SheetCode).Trim();
        }

        public DDSRCCode(IEnumerable<string> rowCodes, IEnumerable<string> columnCodes,
            IEnumerable<string> sheetCodes) : this(string.Join(" ", rowCodes), string.Join(" ", columnCodes), string.Join(" ", sheetCodes)) { }

        public string RowCode { get; }

        public string ColumnCode { get; }

        public string SheetCode { get; }

        public string CombinedCode { get; }
    }
}
