using System;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import.Readers.Helpers;

/// <summary>
/// Holds a cell address to access a value in a spreadsheet cell
/// </summary>
public struct CellAddress {
    /// <summary>
    /// <see cref="CellAddress"/> class constructor
    /// </summary>
    /// <param name="column">The column number</param>
    /// <param name="row">The row number</param>
    public CellAddress(int column, int row) {
        Column = column;
        Row = row;
    }

    /// <summary>
    /// Gets the row
    /// </summary>
    public int Row { get; }

    /// <summary>
    /// Gets the column
    /// </summary>
    public int Column { get; }

    /// <summary>
    /// Gets the cell address
    /// </summary>
    public string ExcelAddress {
        // Columns use bijective base 26 with no zero digit: 1 gives "A", 26 gives "Z", 27 gives
        // "AA", 28 gives "AB".
        get {
            string excelAddress = string.Empty;
            int dividend = Column;

            while (dividend > 0) {
                // Subtracting one first maps each digit to 0..25, so 26 stays "Z" instead of
                // becoming "A" followed by a zero.
                int modulo = (dividend - 1) % 26;
                excelAddress = LetterFromNumber(modulo) + excelAddress;
                dividend = (dividend - modulo) / 26;
            }

            // A column of zero or less gives no letters, so only the row number is returned.
            return excelAddress + Row;
        }
    }

    private char LetterFromNumber(int number) {
        if (number > 25) throw new ArgumentOutOfRangeException();
        int charSource = 65; // the letter A
        return (char)(charSource + number);
    }
}
