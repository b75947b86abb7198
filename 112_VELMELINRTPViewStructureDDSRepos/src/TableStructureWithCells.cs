/*
 * Pairs a table structure with the cells built for it. Both are set once in the constructor and
 * exposed through read-only properties.
 */
using VELMELIN.RTK.ViewStructure;
using System.Collections.Generic;

namespace VELMELIN.RTP.ViewStructure.DDSRepositoryToViewStructureMapper
{
    public class TableStructureWithCells
    {
        public TableStructureWithCells(ITableStructure tableStructure, IEnumerable<ICell> cells)
        {
            TableStructure = tableStructure;
            Cells = cells;
        }

        public ITableStructure TableStructure { get; }

        public IEnumerable<ICell> Cells { get; }
    }
}
