/*
 * Selects the context columns whose names match a sheet-oriented header element of the table
 * structure, using ColumnNameResolver to name each header.
 */
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure;

namespace VELMELIN.RTP.ViewStructure.DDSRepositoryToViewStructureMapper.Helper
{
    internal class ZColumnsResolver
    {
        public IEnumerable<IDDSContextColumn> ResolveZContextColumns(ITableStructure initialTableStructure, IDDSStructure ddsStructure)
        {
            var zHeaderElements = initialTableStructure.FlatHeaderList.Where(x => x.Orientation == HeaderOrientation.SHEETS).ToList();
            // The result keeps the order of ContextColumns, and a context column with no matching
            // sheet header is left out.
            return ddsStructure.ContextColumns.Where(x => zHeaderElements.Any(y => new ColumnNameResolver().ResolveColumnName(y) == x.ColumnName)).ToList();
        }
    }
}
