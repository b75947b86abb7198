/*
 * Pairs one repository row with the row, column and sheet context combinations it falls under,
 * together with its row and column ordinate indices.
 */
using VELMELIN.RTK.DDS.Repository;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Export.Helpers
{

    class DdsRowContext
    {
        /// <summary>
        /// With many orientations the indices copy the Index stamped on the row and column
        /// combinations; with a single orientation they come from per-row counters.
        /// </summary>
        internal DdsRowContext(IDDSRow row, ContextCombination rows, int rowIndex, ContextCombination columns, int colIndex, ContextCombination sheets)
        {
            Row = row;
            RowContext = rows;
            RowContextIndex = rowIndex;
            ColumnContext = columns;
            ColumnContextIndex = colIndex;
            SheetContext = sheets;
        }

        internal IDDSRow Row { get; }
        internal ContextCombination RowContext { get; }
        internal int RowContextIndex { get; }
        internal ContextCombination ColumnContext { get; }
        internal int ColumnContextIndex { get; }
        internal ContextCombination SheetContext { get; }
    }
}
