/*
 * Holds a column and row, both counted from one, and renders them as a spreadsheet reference such
 * as "B3", turning the column into letters in base 26 with no zero digit.
 */
using System;

namespace VELMELIN.RTK.WPF.ImportExport.Helpers.QuickExcelReader
{
    internal readonly record struct CellAddress
    {
        public int Row { get; }

        public int Column { get; }

        public CellAddress(int column, int row)
        {
            Column = column;
            Row = row;
        }

        public string ExcelAddress
        {
            get
            {
                var columnAddress = string.Empty;

                var dividend = Column;

                // A column of zero or less skips the loop, so only the row number is returned.
                while (dividend > 0)
                {
                    // Example: column 28 gives remainder 1 ('B'), then dividend 1 gives 0 ('A'),
                    // so the result is "AB".
                    var columnNumber = (dividend - 1) % 26;

                    columnAddress = LetterFromNumber(columnNumber) + columnAddress;

                    dividend = (dividend - columnNumber) / 26;
                }

                return $"{columnAddress}{Row}";
            }
        }

        private char LetterFromNumber(int number)
        {
            if (number > 25)
                throw new ArgumentOutOfRangeException();

            return (char)(65 + number);
        }
    }

}
