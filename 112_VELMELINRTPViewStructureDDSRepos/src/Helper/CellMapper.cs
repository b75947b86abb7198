/*
 * Builds the cells of a table structure and binds each unshaded cell to the DDS fact column named
 * after its address. The name comes from ColumnNameResolver, so it is the sorted database IDs of
 * the closed header elements in the address.
 */
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTK.ViewStructure.Builder.CellBuilder;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTP.ViewStructure.DDSRepositoryToViewStructureMapper.Helper
{
    public class CellMapper
    {
        public IEnumerable<ICell> MapCells(ITableStructure tableStructure, IDDSStructure ddsStructure)
        {
            var columnNameToDDSColumnMapping = GetColumnNameToDDSColumnMapping(ddsStructure);
            var cells = GetCells(tableStructure);

            MapCells(cells, columnNameToDDSColumnMapping);

            return cells;
        }

        private IReadOnlyDictionary<string, IDDSFactColumn> GetColumnNameToDDSColumnMapping(IDDSStructure ddsStructure)
        {
            // ToDictionary throws if two fact columns share a ColumnName.
            return ddsStructure.FactColumns.ToDictionary(x => x.ColumnName, x => x);
        }

        private IEnumerable<ICell> GetCells(ITableStructure tableStructure)
        {
            return new CellBuilder().GetCells(tableStructure);
        }

        private void MapCells(IEnumerable<ICell> cells, IReadOnlyDictionary<string, IDDSFactColumn> columnNameToDDSColumnMapping)
        {
            var cellController = new DDSCellController();
            var columnNameResolver = new ColumnNameResolver();

            foreach (var cell in cells)
            {
                // Shaded cells get no DDS column binding.
                if (cell.isShaded) continue;

                var columnName = columnNameResolver.ResolveColumnName(cell.address);

                // The indexer throws KeyNotFoundException when no fact column carries the resolved
                // name.
                cellController.SetDDSColumnBinding(cell, columnNameToDDSColumnMapping[columnName]);
            }
        }
    }
}
