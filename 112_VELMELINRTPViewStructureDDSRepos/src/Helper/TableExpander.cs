/*
 * Grows a copied table so its open headers fit the DDS rows of one Z context, and binds every
 * header element it touches. Openness is judged by the kind of the first row header and the first
 * column header. With one open orientation, it adds one row or column per DDS row after the first,
 * and binds that element's non-closed flat headers to its row. With both open, it groups rows by
 * distinct values in the open row columns and, separately, in the open column columns. It then
 * sizes the table to one row per row group and one column per column group. Each intersection is
 * bound to the single DDS row shared by both groups. With both closed, nothing happens.
 */
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTK.ViewStructure.Builder.TableBuilder;
using VELMELIN.RTK.ViewStructure.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTP.ViewStructure.DDSRepositoryToViewStructureMapper.Helper
{
    class TableExpander
    {
        internal void ExpandAndSetDDS(ITableStructure tableStructure, IEnumerable<IDDSRow> rowsForExpansion, IDDSStructure ddsStructure)
        {
            bool isOpenRow = !(tableStructure.Rows.First() is IClosedHeaderElement);
            bool isOpenColumn = !(tableStructure.Columns.First() is IClosedHeaderElement);

            if (isOpenColumn && isOpenRow)
            {
                HandleTwoOpenOrientations(tableStructure, rowsForExpansion, ddsStructure);
            }
            else if (isOpenRow || isOpenColumn)
            {
                // Skip(1) because RowMapper has already bound the first DDS row to the existing
                // header.
                HandleOneOpenOrientation(tableStructure, rowsForExpansion.Skip(1), ddsStructure,
                    isOpenRow ? HeaderOrientation.ROWS : HeaderOrientation.COLUMNS);
            }
        }

        private void HandleOneOpenOrientation(ITableStructure tableStructure, IEnumerable<IDDSRow> rowsForExpansion, IDDSStructure ddsStructure, HeaderOrientation orientation)
        {
            var tableController = new OpenTableController();
            var tableHelper = new TableStructureHelper();

            foreach (var row in rowsForExpansion)
            {
                IHeaderElement newElement;

                if (orientation == HeaderOrientation.COLUMNS)
                {
                    tableController.AddColumn(tableStructure);
                    // The newly added column is taken to be the last one in Columns.
                    newElement = tableStructure.Columns.Last();
                }
                else
                {
                    tableController.AddRow(tableStructure);
                    newElement = tableStructure.Rows.Last();
                }

                // Closed elements are left out because they map to no DDS column value.
                var newElementFlat = tableHelper.GetFlatHeadersList(newElement).Where(e => !(e is IClosedHeaderElement));

                SetDDSRows(newElementFlat, row, ddsStructure);
            }
        }

        private void HandleTwoOpenOrientations(ITableStructure tableStructure, IEnumerable<IDDSRow> rowsForExpansion, IDDSStructure ddsStructure)
        {
            var tableController = new OpenTableController();
            var tableHelper = new TableStructureHelper();

            // The database IDs as text serve as DDS column names, which are the keys for reading
            // values from a DDS row.
            var openRowIds = tableHelper.GetFlatHeadersList(tableStructure.Rows.First())
                .Where(e => !(e is IClosedHeaderElement))
                .Select(e => e.DatabaseID.ToString());

            var openColumnIds = tableHelper.GetFlatHeadersList(tableStructure.Columns.First())
                .Where(e => !(e is IClosedHeaderElement))
                .Select(e => e.DatabaseID.ToString());

            var rowHeaderElementAndDDSes = GetDistinctValuesCombinations(openRowIds, rowsForExpansion);
            var columnHeaderElementAndDDSes = GetDistinctValuesCombinations(openColumnIds, rowsForExpansion);

            // The table already holds one row, so Count - 1 rows are added. For example, 3
            // distinct row combinations give 2 additions and 3 rows in total.
            for (int i = 0; i < rowHeaderElementAndDDSes.Count - 1; i++)
            {
                tableController.AddRow(tableStructure);
            }

            for (int i = 0; i < columnHeaderElementAndDDSes.Count - 1; i++)
            {
                tableController.AddColumn(tableStructure);
            }

            // The i-th table row is paired with the i-th row group, in the order groups were first
            // seen.
            for (int rowIndex = 0; rowIndex < tableStructure.Rows.Count; rowIndex++)
            {          
                var rowHeaderFlat = tableHelper.GetFlatHeadersList(tableStructure.Rows.ElementAt(rowIndex));

                var currentRowDDSes = rowHeaderElementAndDDSes.ElementAt(rowIndex).Value;

                for (int columnIndex = 0; columnIndex < tableStructure.Columns.Count; columnIndex++)
                {
                    var columnHeaderFlat = tableHelper.GetFlatHeadersList(tableStructure.Columns.ElementAt(columnIndex));

                    var currentColumnDDSes = columnHeaderElementAndDDSes.ElementAt(columnIndex).Value;

                    // Exactly one DDS row, matched by ID, must belong to both groups; zero or
                    // several matches throw InvalidOperationException. Example: A(r1,cx),
                    // B(r1,cy), C(r2,cx), D(r2,cy) give row groups {A,B},{C,D} and column groups
                    // {A,C},{B,D}, so cell (0,0) gets A.
                    var currentDDS = currentRowDDSes.Single(rowDDS => currentColumnDDSes.Any(columnDDS => columnDDS.ID == rowDDS.ID));

                    SetDDSRows(rowHeaderFlat, currentDDS, ddsStructure);
                    SetDDSRows(columnHeaderFlat, currentDDS, ddsStructure);
                }
            }
        }

        /// <summary>
        /// List&lt;object&gt; keys compare by reference, so groups are found by scanning with
        /// SequenceEqual instead of by dictionary lookup. Each row therefore costs one pass over
        /// the existing groups.
        /// </summary>
        private Dictionary<List<object>, List<IDDSRow>> GetDistinctValuesCombinations(IEnumerable<string> columnNames, IEnumerable<IDDSRow> rows)
        {
            var combinations = new Dictionary<List<object>, List<IDDSRow>>();

            foreach (var row in rows)
            {
                var sublist = new List<object>();

                foreach (var columnName in columnNames)
                {
                    sublist.Add(row[columnName]);
                }

                // A new group is created the first time a value combination appears, so groups
                // keep the order of first appearance.
                if (!combinations.Any(pair => pair.Key.SequenceEqual(sublist)))
                {
                    combinations.Add(sublist, new List<IDDSRow>());
                }

                combinations.Single(pair => pair.Key.SequenceEqual(sublist)).Value.Add(row);
            }

            return combinations;
        }

        /// <summary>
        /// Each element goes through HeaderElementMapper, so a kind that is not open, semi-open or
        /// closed throws there.
        /// </summary>
        private void SetDDSRows(IEnumerable<IHeaderElement> newElementsFlat, IDDSRow ddsrow, IDDSStructure ddsStructure)
        {
            var elementMapper = new HeaderElementMapper();

            foreach (var element in newElementsFlat)
            {
                elementMapper.MapHeaderElement(element, ddsrow, ddsStructure);
            }
        }
    }
}
