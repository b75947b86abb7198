/*
 * Builds the table for one Z context. It copies the initial structure so each context gets its own
 * instance. It reads the Z address from the sheet-orientation headers and binds those headers to
 * the group's first DDS row. When the leading row or column header is closed, it also binds the
 * other headers to that first row. TableExpander then grows the table for the remaining rows, and
 * CellMapper binds the cells. The result is returned paired with the Z address.
 */
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTK.ViewStructure.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTP.ViewStructure.DDSRepositoryToViewStructureMapper.Helper
{
    class RowMapper
    {
        public KeyValuePair<IAddress, TableStructureWithCells> MapRows(IEnumerable<IDDSRow> rows, ITableStructure tableStructure, IDDSStructure ddsStructure)
        {
            var newTableStructure = CopyTableStructure(tableStructure);

            var zAddress = GetZAddress(newTableStructure);

            // First throws on an empty group, so each group must hold at least one row.
            var firstRow = rows.First();

            // Sheet headers are bound only to the first row, so every row in the group is expected
            // to share the same Z values.
            MapZContext(zAddress, firstRow, ddsStructure);

            // With one orientation closed, the first row fills the existing headers, and
            // TableExpander skips it and adds headers for the rest. With both open, this step is
            // skipped and TableExpander places every row itself. With both closed, only the first
            // row is ever mapped.
            if (tableStructure.Rows.First() is IClosedHeaderElement
                || tableStructure.Columns.First() is IClosedHeaderElement)
            {
                MapFirstRow(newTableStructure, firstRow, ddsStructure);
            }

            MapRemainingRows(newTableStructure, rows, ddsStructure);

            var cells = new CellMapper().MapCells(newTableStructure, ddsStructure);
            
            var newTableStructureWithCells = new TableStructureWithCells(newTableStructure, cells);

            return new KeyValuePair<IAddress, TableStructureWithCells>(zAddress, newTableStructureWithCells);
        }
   
        private ITableStructure CopyTableStructure(ITableStructure initialTableStructure)
        {
            return initialTableStructure.Copy();
        }

        private IAddress GetZAddress(ITableStructure newTableStructure)
        {
            // The sheet headers are taken from the copy, so the bindings land on the new structure
            // and not on the initial one.
            var zHeaderElements = newTableStructure.FlatHeaderList
                .Where(x => x.Orientation == HeaderOrientation.SHEETS);

            return new AddressHelper().GetAddress(zHeaderElements.ToList());
        }

        private void MapZContext(IAddress zAddress, IDDSRow firstRow, IDDSStructure ddsStructure)
        {
            foreach (var zHeaderElement in zAddress)
            {
                MapHeaderElement(zHeaderElement, firstRow, ddsStructure);
            }
        }

        private void MapFirstRow(ITableStructure newTableStructure, IDDSRow firstRow, IDDSStructure ddsStructure)
        {
            // Every row and column header is bound, including nested ones in the flat list;
            // HeaderElementMapper leaves closed elements with only the row binding.
            var firstRowHeaderElements = newTableStructure.FlatHeaderList
                .Where(x => x.Orientation != HeaderOrientation.SHEETS)
                .ToList();

            foreach (var headerElement in firstRowHeaderElements)
            {
                MapHeaderElement(headerElement, firstRow, ddsStructure);
            }
        }

        private void MapRemainingRows(ITableStructure newTableStructure, IEnumerable<IDDSRow> rows, IDDSStructure ddsStructure)
        {
            var tableExpander = new TableExpander();

            tableExpander.ExpandAndSetDDS(newTableStructure, rows, ddsStructure);
        }

        private void MapHeaderElement(IHeaderElement headerElement, IDDSRow ddsRow, IDDSStructure ddsStructure)
        {
            new HeaderElementMapper().MapHeaderElement(headerElement, ddsRow, ddsStructure);
        }
    }
}
