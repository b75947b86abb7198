/*
 * Immutable pair of column and row numbers that renders itself as an A1-style address.
 */
using System;

namespace VELMELIN.RTK.ImportExport.DatapointList.Import.Readers.Helpers
{
    public struct CellAddress
    {
        public CellAddress(int column, int row)
        {
            Column = column;
            Row = row;
        }

        public int Row { get; }
        public int Column { get; }
        public string ExcelAddress
        {
            get
            {
                var name = string.Empty;
                var col = this.Column;

                while (col > 0)
                {
                    // Bijective base 26: column 28 gives mod 1, so 'B', and col becomes 1, which
                    // gives 'A', for "AB". Column 26 gives 'Z' and ends. A column of zero or less
                    // leaves only the row number.
                    var mod = (col - 1) % 26;
                    name = LetterFromNumber(mod) + name;
                    col = (col - mod) / 26;
                }

                return $"{name}{Row}";
            }
        }

        private char LetterFromNumber(int number)
        {
            if (number > 25) throw new ArgumentOutOfRangeException();
            return (char)(65 + number);
        }
    }
}
