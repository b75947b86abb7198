/*
 * Finds the single structure column that a table code identifies together with row, column and
 * sheet codes and a dimension ID. A per-table cache is built on first use and holds one lookup per
 * ordinate, each mapping an ordinate value to the columns that carry it. Resolving intersects the
 * column sets for the ordinates given, until a single column is left.
 */
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.DatapointList.Import.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.ImportExport.DatapointList.Import.ModelHelpers
{
    public sealed class DDSColumnResolver : IDDSColumnResolver
    {
        private readonly Lazy<IReadOnlyDictionary<string, DDSCache>> _cache;

        public DDSColumnResolver(IEnumerable<IDDSStructure> ddsStructures)
        {
            // The dictionary is built on the first resolve. An unknown table code then throws
            // KeyNotFoundException from the indexer, and duplicate table codes throw while the
            // dictionary is built.
            _cache = new Lazy<IReadOnlyDictionary<string, DDSCache>>(() => ddsStructures.ToDictionary(x => x.TableCode.Code, x => new DDSCache(x)));
        }

        public IDDSColumn ResolveDDSColumn(string tableCode, string rowCode, string columnCode, string sheetCode, int? dimensionID)
            => _cache.Value[tableCode].ResolveColumn(rowCode, columnCode, sheetCode, dimensionID);

        private sealed class DDSCache
        {
            private readonly Lazy<ILookup<string, IDDSColumn>> _rowCache;
            private readonly Lazy<ILookup<string, IDDSColumn>> _columnCache;
            private readonly Lazy<ILookup<string, IDDSColumn>> _sheetCache;
            private readonly Lazy<ILookup<int, IDDSColumn>> _dimensionCache;

            private readonly string _tableCode;

            public DDSCache(IDDSStructure ddsStructure)
            {
                _tableCode = ddsStructure.TableCode.Code;
                _rowCache = GetLookup(ddsStructure.Columns, x => x.DDSRCCode.RowCode);
                _columnCache = GetLookup(ddsStructure.Columns, x => x.DDSRCCode.ColumnCode);
                _sheetCache = GetLookup(ddsStructure.Columns, x => x.DDSRCCode.SheetCode);
                // The dimension lookup covers only context columns, keyed by their dimension ID.
                _dimensionCache = GetLookup(ddsStructure.ContextColumns, x => x.DimensionCode.ID);
            }

            private Lazy<ILookup<T, IDDSColumn>> GetLookup<T, S>(IEnumerable<S> columns, Func<S, T> selector)
                where S : IDDSColumn
                => new Lazy<ILookup<T, IDDSColumn>>(() => columns.ToLookup(x => selector(x), x => (IDDSColumn)x));

            public IDDSColumn ResolveColumn(string rowCode, string columnCode, string sheetCode, int? dimensionID)
            {
                var lookupSetCollection = new List<IEnumerable<IDDSColumn>>();

                // Empty codes, and codes absent from a lookup, add no set, so they do not narrow
                // the result.
                if (!string.IsNullOrEmpty(rowCode) && _rowCache.Value.Contains(rowCode)) lookupSetCollection.Add(_rowCache.Value[rowCode]);
                if (!string.IsNullOrEmpty(columnCode) && _columnCache.Value.Contains(columnCode)) lookupSetCollection.Add(_columnCache.Value[columnCode]);
                if (!string.IsNullOrEmpty(sheetCode) && _sheetCache.Value.Contains(sheetCode)) lookupSetCollection.Add(_sheetCache.Value[sheetCode]);
                if (dimensionID.HasValue && _dimensionCache.Value.Contains(dimensionID.Value)) lookupSetCollection.Add(_dimensionCache.Value[dimensionID.Value]);

                // First throws InvalidOperationException when no ordinate matched any set.
                var resultSet = lookupSetCollection.First();

                foreach (var item in lookupSetCollection.Skip(1))
                {
                    // Intersect is lazy, and the loop stops once one column is left, so later
                    // ordinates go unchecked. Example: row 010 matches columns A and B, column 020
                    // matches B and C; B is left and the loop stops.
                    resultSet = resultSet.Intersect(item);

                    if (resultSet.Count() == 1)
                    {
                        break;
                    }
                }

                // More than one survivor means the codes do not pin down a single column; zero
                // survivors make the method return null.
                if (resultSet.Count() > 1) throw new OverlapingOrdinatesException(_tableCode, rowCode, columnCode, sheetCode);

                return resultSet.SingleOrDefault();
            }
        }
    }
}
