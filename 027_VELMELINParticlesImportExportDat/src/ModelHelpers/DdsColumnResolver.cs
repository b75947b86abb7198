/*
 * Resolves which column of a DDS table structure a value belongs to, from any mix of row code,
 * column code, sheet code and dimension. One DdsCache is kept per table business code and created
 * on the first request for that table. Each cache holds lazy lookups from row, column and sheet
 * codes and from dimension codes to candidate columns. ResolveColumn intersects the candidate sets
 * of the keys that match and returns the single column that remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.DPM.Model.Enums;
using VELMELIN.Particles.DDS.Structure;


namespace VELMELIN.Particles.ImportExport.DatapointList.Import.ModelHelpers;

/// <summary>
/// Class that allows to resolve a <see cref="IDdsColumn"/> based on a optional row key, optional column key, optional sheet key and optional dimension
/// </summary>
public sealed class DdsColumnResolver : IDdsColumnResolver {
	private readonly Dictionary<string, DdsCache> _cache;
	private readonly IOrdinateRepository _ordinateRepository;
	private readonly IAxisRepository _axisRepository;

	/// <summary>
	/// <see cref="DdsColumnResolver"/> class constructor
	/// </summary>
	/// <param name="ordinateRepository">The ordinate repository</param>
	/// <param name="axisRepository">The axis repository</param>
	public DdsColumnResolver(IOrdinateRepository ordinateRepository, IAxisRepository axisRepository) {
		_cache = new();
		_ordinateRepository = ordinateRepository;
		_axisRepository = axisRepository;
	}

	/// <summary>
	/// Resolves the <see cref="IDdsColumn"/> based on a optional row key, optional column key, optional sheet key and optional dimension
	/// </summary>
	/// <param name="rowCode">The optional row key</param>
	/// <param name="columnCode">The optional column key</param>
	/// <param name="sheetCode">The optional sheet key</param>
	/// <param name="dimension">The optional dimension</param>
	/// <param name="ddsStructure">The DDS structure</param>
	/// <returns>Returns the <see cref="IDdsColumn"/></returns>
	public IDdsColumn ResolveDdsColumn(string rowCode, string columnCode, string sheetCode, IDimension dimension, IDdsStructure ddsStructure) {
		// The cache key is only the table business code, so a later structure with the same code
		// reuses the lookups built from the first one.
		if (!_cache.ContainsKey(ddsStructure.Table.TableCode.BusinessCode)) _cache.Add(ddsStructure.Table.TableCode.BusinessCode, new DdsCache(ddsStructure, _ordinateRepository, _axisRepository));
		return _cache[ddsStructure.Table.TableCode.BusinessCode].ResolveColumn(rowCode, columnCode, sheetCode, dimension);
	}

	private sealed class DdsCache {
		private readonly Lazy<ILookup<string, IDdsColumn>> _rowCache;
		private readonly Lazy<ILookup<string, IDdsColumn>> _columnCache;
		private readonly Lazy<ILookup<string, IDdsColumn>> _sheetCache;
		private readonly Lazy<ILookup<DimensionCode, IDdsColumn>> _dimensionCache;
		private readonly IOrdinateRepository _ordinateRepository;
		private readonly IAxisRepository _axisRepository;

		public DdsCache(IDdsStructure ddsStructure, IOrdinateRepository ordinateRepository, IAxisRepository axisRepository) {
			_ordinateRepository = ordinateRepository;
			_axisRepository = axisRepository;
			// Fact columns are keyed by the code of their cell's Y-axis ordinates (rows), then X
			// (columns) and Z (sheets); a column whose cell has no usable ordinate on an axis gets
			// the empty-string key.
			_rowCache = GetLookup(ddsStructure.FactColumns, x => GetCode(x.Cell.OrdinateCodes.Where(c => c.AxisCode.Orientation == Orientation.Y)));
			_columnCache = GetLookup(ddsStructure.FactColumns, x => GetCode(x.Cell.OrdinateCodes.Where(c => c.AxisCode.Orientation == Orientation.X)));
			_sheetCache = GetLookup(ddsStructure.FactColumns, x => GetCode(x.Cell.OrdinateCodes.Where(c => c.AxisCode.Orientation == Orientation.Z)));

			var columnDimensionDictionary = new Dictionary<IDdsColumn, DimensionCode>();
			// Only context columns on open or semi-open axes take part in dimension lookup,
			// through the typed or explicit dimension of their axis categorisation.
			foreach (var openAxisColumn in ddsStructure.ContextColumns.Where(x => x.Axis is IOpenAxis)) columnDimensionDictionary.Add(openAxisColumn, (openAxisColumn.Axis as IOpenAxis).TypedCategorisation.TypedDimensionCode);
			foreach (var semiOpenAxisColumn in ddsStructure.ContextColumns.Where(x => x.Axis is ISemiOpenAxis)) columnDimensionDictionary.Add(semiOpenAxisColumn, (semiOpenAxisColumn.Axis as ISemiOpenAxis).SemiOpenCategorisation.ExplicitDimensionCode);
			_dimensionCache = GetLookup(columnDimensionDictionary.Keys, x => columnDimensionDictionary[x]);
		}

		/// <summary>
		/// The lookup is built on the first Value access, so ordinate and axis repository calls
		/// happen only when that kind of key is first queried.
		/// </summary>
		private Lazy<ILookup<T, IDdsColumn>> GetLookup<T, S>(IEnumerable<S> columns, Func<S, T> selector) where S : IDdsColumn =>
			new(() => columns.ToLookup(x => selector.Invoke(x), x => (IDdsColumn)x));

		/// <summary>
		/// With exactly one ordinate, its cell code must carry exactly one non-empty list of
		/// exactly one code, or Single throws. With several, the one on a closed axis is used, and
		/// Single throws if more than one is closed; none closed gives the empty string, which
		/// ResolveColumn never looks up.
		/// </summary>
		private string GetCode(IEnumerable<OrdinateCode> ordinateCodes) {
			if (ordinateCodes.Count() == 1) {
				var ordinate = _ordinateRepository.GetByCode(ordinateCodes.Single());
				return new IEnumerable<string>[] { ordinate.CellCode.ColumnCodes, ordinate.CellCode.RowCodes, ordinate.CellCode.SheetCodes }.Where(x => x.Any()).Single().Single();
			} else {
				var ordinates = ordinateCodes.Select(x => _ordinateRepository.GetByCode(x)).ToDictionary(x => x, x => _axisRepository.GetByCode(x.OrdinateCode.AxisCode));
				if (ordinates.Values.OfType<IClosedAxis>().Any()) {
					var ordinate = ordinates.Single(x => (x.Value is IClosedAxis)).Key;
					return new IEnumerable<string>[] { ordinate.CellCode.ColumnCodes, ordinate.CellCode.RowCodes, ordinate.CellCode.SheetCodes }.Where(x => x.Any()).Single().Single();
				} else {
					return string.Empty;
				}
			}

		}

		/// <summary>
		/// Null or empty codes and keys missing from their lookup are skipped rather than treated
		/// as mismatches.
		/// </summary>
		public IDdsColumn ResolveColumn(string rowCode, string columnCode, string sheetCode, IDimension dimension) {
			var columns = new List<IEnumerable<IDdsColumn>>();

			if (!string.IsNullOrEmpty(rowCode) && _rowCache.Value.Contains(rowCode)) columns.Add(_rowCache.Value[rowCode]);
			if (!string.IsNullOrEmpty(columnCode) && _columnCache.Value.Contains(columnCode)) columns.Add(_columnCache.Value[columnCode]);
			if (!string.IsNullOrEmpty(sheetCode) && _sheetCache.Value.Contains(sheetCode)) columns.Add(_sheetCache.Value[sheetCode]);
			if (dimension is not null && _dimensionCache.Value.Contains(dimension.DimensionCode)) columns.Add(_dimensionCache.Value[dimension.DimensionCode]);

			// If no key matched, First throws because the list is empty. For example, row codes
			// matching columns A and B and a column code matching B and C intersect to B, and the
			// loop stops there.
			var result = columns.First();
			foreach (var column in columns.Skip(1)) {
				result = result.Intersect(column);
				if (result.Count() == 1) {
					break;
				}
			}

			// Returns null when the intersection is empty and throws when more than one column
			// still remains.
			return result.SingleOrDefault();
		}
	}
}
