/*
 * Splits DDS rows into groups by their Z (sheet) context and builds one filled copy of the initial
 * table structure per group, keyed by that copy's Z address. The Z context columns are resolved
 * first from the table and DDS structure, then used to split the rows. Each group then goes to
 * RowMapper, which copies the table, binds its headers and builds its cells. Groups are processed
 * in the order the splitter returns them.
 */
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTP.ViewStructure.DDSRepositoryToViewStructureMapper.Helper;
using System.Collections.Generic;

namespace VELMELIN.RTP.ViewStructure.DDSRepositoryToViewStructureMapper
{
    public class DDSRepositoryToViewStructureMapper
    {
        /// <summary>
        /// Takes every row in the repository through its Rows property and hands them to the
        /// row-based overload.
        /// </summary>
        public Dictionary<IAddress, TableStructureWithCells> Map(ITableStructure initialTableStructure, IDDSRepository ddsRepository,
            IDDSStructure ddsStructure)
        {
            return Map(initialTableStructure, ddsRepository.Rows, ddsStructure);
        }

        public Dictionary<IAddress, TableStructureWithCells> Map(ITableStructure initialTableStructure, IEnumerable<IDDSRow> ddsRows,
            IDDSStructure ddsStructure)
        {
            var zColumns = GetZColumns(initialTableStructure, ddsStructure);
            var ddsRowsPerZContext = GetRowsPerZContext(zColumns, ddsRows);

            var result = new Dictionary<IAddress, TableStructureWithCells>();

            foreach (var zContextRows in ddsRowsPerZContext)
            {
                var nextItem = MapRows(zContextRows, initialTableStructure, ddsStructure);

                // Add throws ArgumentException if two groups produce Z addresses the dictionary
                // treats as equal, so each group must have its own sheet address.
                result.Add(nextItem.Key, nextItem.Value);
            }

            return result;
        }

        private IEnumerable<IDDSContextColumn> GetZColumns(ITableStructure initialTableStructure,
            IDDSStructure ddsStructure)
        {
            return new ZColumnsResolver().ResolveZContextColumns(initialTableStructure, ddsStructure);
        }

        private IEnumerable<IEnumerable<IDDSRow>> GetRowsPerZContext(IEnumerable<IDDSContextColumn> zColumns, IEnumerable<IDDSRow> ddsRows)
        {
            return new RowsPerZContextSplitter().GetRowsPerZContext(zColumns, ddsRows);
        }

        private KeyValuePair<IAddress, TableStructureWithCells> MapRows(IEnumerable<IDDSRow> zContextRows, ITableStructure initialTableStructure,
            IDDSStructure ddsStructure)
        {
            return new RowMapper().MapRows(zContextRows, initialTableStructure, ddsStructure);
        }
    }
}
