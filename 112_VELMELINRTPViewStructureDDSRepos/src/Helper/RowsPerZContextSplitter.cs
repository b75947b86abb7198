/*
 * Groups rows by their values in the given z columns, so each returned sequence holds the rows
 * that share one combination of those values. An empty row input gives no groups, and with no z
 * columns every row falls into a single group.
 */
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTP.ViewStructure.DDSRepositoryToViewStructureMapper.Helper
{
    internal class RowsPerZContextSplitter
    {
        public IEnumerable<IEnumerable<IDDSRow>> GetRowsPerZContext(IEnumerable<IDDSContextColumn> zColumns, IEnumerable<IDDSRow> rows)
        {
            // The keys are lists, which the dictionary compares by reference, so matching is done
            // below with SequenceEqual rather than by key lookup.
            Dictionary<IEnumerable<object>, IEnumerable<IDDSRow>> rowsPerZContext = new Dictionary<IEnumerable<object>, IEnumerable<IDDSRow>>();
            foreach (IDDSRow row in rows)
            {
                List<object> zContext = new List<object>();
                foreach (var column in zColumns)
                {
                    zContext.Add(row[column.ColumnName]);
                }

                if (rowsPerZContext.Keys.Any(x => x.SequenceEqual(zContext)))
                {
                    ((rowsPerZContext.Single(x => x.Key.SequenceEqual(zContext)).Value) as List<IDDSRow>).Add(row);
                }
                else
                {
                    var rowList = new List<IDDSRow>();
                    rowList.Add(row);
                    rowsPerZContext.Add(zContext, rowList);
                }
            }

            return rowsPerZContext.Values;
        }
    }
}
