/*
 * Narrows a repository's rows by a set of Filter conditions. GetFilteredRows applies the equality
 * filters first and then applies the remaining range filters to that result, each of which must
 * hold. Range comparisons are bound at run time through dynamic, so a row value and its filter
 * value need types that support the operator.
 */
using VELMELIN.RTK.DDS.Repository;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTP.DDS.Helpers
{
    public class FilteringHelpers
    {
        /// <summary>
        /// With no filters the repository's rows come back as given; otherwise each stage is copied
        /// into a list, which also runs the deferred range predicates.
        /// </summary>
        public IEnumerable<IDDSRow> GetFilteredRows(IEnumerable<Filter> filters, IDDSRepository repo)
        {
            var filteredRows = repo.Rows;
            if (filters.Any(x => x.Comparator == Filter.ComparatorEnum.Equal))
                filteredRows = GetFilteredRowForEqualFilters(filters.Where(x => x.Comparator == Filter.ComparatorEnum.Equal), filteredRows).ToList();
            if (filters.Any(x => x.Comparator != Filter.ComparatorEnum.Equal))
                filteredRows = GetFilteredRowForNotEqualFilters(filters.Where(x => x.Comparator != Filter.ComparatorEnum.Equal), filteredRows).ToList();

            return filteredRows;
        }

        private IEnumerable<IDDSRow> GetFilteredRowForNotEqualFilters(IEnumerable<Filter> filters, IEnumerable<IDDSRow> rowsToBeFiltered)
        {
            var notEqualFilters = filters.Where(x => x.Comparator != Filter.ComparatorEnum.Equal);
            // Returns an empty list when no range filter is present, though GetFilteredRows only
            // calls this when at least one exists.
            if (notEqualFilters.Count() == 0)
                return new List<IDDSRow>();

            var filtersPerColumn = SplitFiltersByColumn(notEqualFilters);

            var filteredRows = rowsToBeFiltered;
            // Each column's group is chained onto the previous result, so a row must pass every
            // range filter across all columns.
            foreach (var columnFilters in filtersPerColumn)
            {
                filteredRows = ApplyFiltersGroup(filteredRows, columnFilters.Value);
            }

            return filteredRows;
        }

        private IEnumerable<IDDSRow> ApplyFiltersGroup(IEnumerable<IDDSRow> rowsToFilter, IEnumerable<Filter> filtersGroupToApply)
        {
            // Every filter in the group narrows the same lazy sequence; for integer ages, Greater
            // 18 then Less 65 keeps ages 19 through 64.
            foreach (var filter in filtersGroupToApply)
            {
                if (filter.Comparator == Filter.ComparatorEnum.Greater)
                {
                    // Operators are resolved at run time on the boxed values, so mismatched types
                    // such as a string against an int throw when the query is enumerated, not
                    // here.
                    rowsToFilter = rowsToFilter.Where(x => (dynamic)x[filter.ColumnCode] > (dynamic)filter.Value);
                }
                else if (filter.Comparator == Filter.ComparatorEnum.Less)
                {
                    rowsToFilter = rowsToFilter.Where(x => (dynamic)x[filter.ColumnCode] < (dynamic)filter.Value);
                }
                else if (filter.Comparator == Filter.ComparatorEnum.GreaterThanOrEqual)
                {
                    rowsToFilter = rowsToFilter.Where(x => (dynamic)x[filter.ColumnCode] >= (dynamic)filter.Value);
                }
                else if (filter.Comparator == Filter.ComparatorEnum.LowerThanOrEqual)
                {
                    rowsToFilter = rowsToFilter.Where(x => (dynamic)x[filter.ColumnCode] <= (dynamic)filter.Value);
                }
            }
            return rowsToFilter;
        }

        private Dictionary<string, IEnumerable<Filter>> SplitFiltersByColumn(IEnumerable<Filter> applicableFilters)
        {
           var filtersPerColumn = new Dictionary<string, IEnumerable<Filter>>();
            foreach (var filter in applicableFilters)
            {
                // The cast succeeds because every value added below is a List<Filter>.
                if (filtersPerColumn.ContainsKey(filter.ColumnCode))
                {
                    (filtersPerColumn[filter.ColumnCode] as List<Filter>).Add(filter);
                }
                else
                {
                    filtersPerColumn.Add(filter.ColumnCode, new List<Filter>() { filter });
                }
            }
            return filtersPerColumn;
        }

        public IEnumerable<IDDSRow> GetFilteredRowForEqualFilters(IEnumerable<Filter> filters, IEnumerable<IDDSRow> filteredRows)
        {
            var equalFilters = filters.Where(x => x.Comparator == Filter.ComparatorEnum.Equal);
            // Given no Equal filter this returns an empty list rather than the input rows, so a
            // caller must check first as GetFilteredRows does.
            if (equalFilters.Count() == 0)
                return new List<IDDSRow>();

            var valuesPerColumn = GetValuesPerColumnsFromFilters(equalFilters);


            var filteredRowsListed = filteredRows.ToList();
            // For example, filters Status=A, Status=B and Region=1 keep rows whose Status is A or
            // B and whose Region is 1.
            foreach (var columnFilters in valuesPerColumn)
            {
                // Within one column any listed value matches, while separate columns must all
                // match. Values are compared by value: a filter holds its own copy of the value.
                filteredRowsListed = filteredRowsListed.Where(x => columnFilters.Value.Any(y => SameValue(y, x[columnFilters.Key]))).ToList();
            }
            return filteredRowsListed;
        }

        // Integers are equal by number whatever their type: a member ID given as Int32 matches the
        // Int64 a stored row holds.
        private static bool SameValue(object a, object b) =>
            Equals(a, b) || ((a is byte or short or int or long) && (b is byte or short or int or long) && Convert.ToInt64(a) == Convert.ToInt64(b));

        private Dictionary<string, List<object>> GetValuesPerColumnsFromFilters(IEnumerable<Filter> filters)
        {
            var valuesPerColumn = new Dictionary<string, List<object>>();
            foreach (var filter in filters)
            {
                // A repeated value for a column is skipped by object equality, so Int32 5 and
                // Int64 5 are both kept, which SameValue then treats alike.
                if (valuesPerColumn.ContainsKey(filter.ColumnCode) && (!valuesPerColumn[filter.ColumnCode].Contains(filter.Value)))
                {
                    valuesPerColumn[filter.ColumnCode].Add(filter.Value);
                }
                else if (!valuesPerColumn.ContainsKey(filter.ColumnCode))
                {
                    valuesPerColumn.Add(filter.ColumnCode, new List<object>(){filter.Value});
                }
            }
            return valuesPerColumn;
        }
    }
}
