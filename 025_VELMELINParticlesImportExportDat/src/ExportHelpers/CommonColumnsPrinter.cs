/*
 * Fills the shared cells of one datapoint sheet row: the table code, the row, column and sheet
 * ordinate codes for fact columns, the index and the cell value. Enumerated member values are
 * turned into English labels through hierarchy nodes. These labels are cached per DDS column for
 * the life of the instance, and a member without one falls back to its own label. Ordinate codes
 * are chosen by matching the cell's candidate codes against the ordinates of the table's closed
 * axes.
 */
using VELMELIN.Commons;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.DPM.DTO.Repository.Repositories;
using VELMELIN.DPM.Model.Enums;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.DatapointList.Export.ExportHelpers
{
	public sealed class CommonColumnsPrinter : ICommonColumnsPrinter
	{
		private readonly ILabelRepository _labelRepository;
		private readonly IAxisRepository _axisRepository;
		private readonly IOrdinateRepository _ordinateRepository;
		private readonly IHierarchyNodeRepository _hierarchyNodeRepository;
		private readonly IMemberRepository _memberRepository;

		/// <summary>
		/// Maps each DDS column to a member-to-label map. A column's map is filled once, on the
		/// first member value seen for that column, and is never cleared.
		/// </summary>
		private readonly Dictionary<IDdsColumn, IReadOnlyDictionary<IMember, string>> _labelCache;

		public CommonColumnsPrinter(
			ILabelRepository labelRepository,
			IAxisRepository axisRepository,
			IOrdinateRepository ordinateRepository,
			IHierarchyNodeRepository hierarchyNodeRepository,
			IMemberRepository memberRepository)
		{
			_labelRepository = labelRepository;
			_axisRepository = axisRepository;
			_ordinateRepository = ordinateRepository;
			_hierarchyNodeRepository = hierarchyNodeRepository;
			_memberRepository = memberRepository;

			_labelCache = new Dictionary<IDdsColumn, IReadOnlyDictionary<IMember, string>>();
		}

		public void PopulateCommonColumns(IXLWorksheet worksheet, int? rowIndex, int rowID, IDdsRepository repository, IDdsRepositoryRow ddsRow, IDdsColumn column)
		{
			worksheet.Cell(rowID, 1).SetValue(repository.DdsStructure.Table.TableCode.BusinessCode);

			var factColumn = column as IDdsFactColumn;
			if (factColumn != null)
			{
				worksheet.Cell(rowID, 2).SetValue(GetCode(factColumn.Cell.TableCellCode, Orientation.Y, factColumn.Cell.CellCode.RowCodes));
				worksheet.Cell(rowID, 3).SetValue(GetCode(factColumn.Cell.TableCellCode, Orientation.X, factColumn.Cell.CellCode.ColumnCodes));
				worksheet.Cell(rowID, 4).SetValue(GetCode(factColumn.Cell.TableCellCode, Orientation.Z, factColumn.Cell.CellCode.SheetCodes));
			}

			// Column 5 is left to the caller, which writes dimension labels there for context
			// columns.
			worksheet.Cell(rowID, 6).SetValue(rowIndex);

			var value = ddsRow[column];

			var member = value as IMember;
			if (member != null)
				value = Resolve(member, column);

			DateOnly date;
			// A DateOnly on a Date column becomes a DateTime at midnight, so the cell receives a
			// DateTime value.
			if (column.DataType == DataType.Date && value is DateOnly)
			{
				date = (DateOnly)value;
				value = date.ToDateTime(TimeOnly.MinValue);
			}

			worksheet.Cell(rowID, 7).Value = XLCellValue.FromObject(value);
		}

		private string GetCode(TableCellCode tableCellCode, Orientation orientation, IEnumerable<string> potentialCodes)
		{
			if (potentialCodes.Any())
			{
				// Only closed axes are considered. If one has the requested orientation, its
				// ordinates are used, and Single throws if several do. If none has it, the
				// ordinates of all closed axes are pooled.
				var axes = _axisRepository.GetByParent(tableCellCode.TableCode).OfType<IClosedAxis>();
				var searchedAxes = axes.Where(x => x.AxisCode.Orientation == orientation);

				var ordinates = new HashSet<string>();
				if (searchedAxes.Any())
					ordinates = _ordinateRepository.GetByParent(searchedAxes.Single().AxisCode).Select(x => x.OrdinateCode.BusinessCode).ToHashSet();
				else
				{
					foreach (var axis in axes)
					{
						var results = _ordinateRepository.GetByParent(axis.AxisCode).Select(x => x.OrdinateCode.BusinessCode).ToHashSet();

						foreach (var result in results)
							ordinates.Add(result);
					}
				}

				// SingleOrDefault throws if more than one candidate is an ordinate. Example:
				// candidates 0010 and 0020 checked against ordinates 0010 and 0030 give 0010, and
				// no match gives an empty string.
				var ordinate = potentialCodes.SingleOrDefault(x => ordinates.Contains(x));
				if (!string.IsNullOrEmpty(ordinate))
					return ordinate;
			}

			return string.Empty;
		}

		private string Resolve(IMember member, IDdsColumn column)
		{
			// Once a column is cached, a member missing from its map is looked up directly on
			// every call and is not added to the cache.
			if (_labelCache.ContainsKey(column))
			{
				if (_labelCache[column].ContainsKey(member))
					return _labelCache[column][member];
				else
					return _labelRepository.GetLabel(member.MemberCode, "en", "label");
			}
			else
			{
				// Columns that are neither semi-open context columns nor enumerated fact columns
				// get an empty map, so all their members use the direct label.
				var hierarchyNodes = Enumerable.Empty<IHierarchyNode>();

				var contextColumn = column as IDdsContextColumn;
				if (contextColumn != null && contextColumn.Axis is ISemiOpenAxis semiOpenAxis)
					hierarchyNodes = _hierarchyNodeRepository.GetFlatHierarchyNodes(semiOpenAxis.SemiOpenCategorisation);
				else
				{
					var factColumn = column as IDdsFactColumn;
					if (factColumn != null && factColumn.DataType == DataType.Enumerated)
						hierarchyNodes = _hierarchyNodeRepository.GetFlatHierarchyNodes(factColumn.Cell.MetricCode!.Value);
				}

				// Add throws if two hierarchy nodes resolve to the same member; a node without a
				// label is skipped, so its member falls back to the member's own label.
				var dic = new Dictionary<IMember, string>();
				foreach (var node in hierarchyNodes)
				{
					string label;
					try
					{
						label = _labelRepository.GetLabel(node.Code, "en", "label");
					}
					catch (KeyNotFoundException)
					{
						continue;
					}
					dic.Add(_memberRepository.GetByCode(node.MemberCode), label);
				}
				_labelCache.Add(column, dic);

				if (dic.ContainsKey(member))
					return dic[member];
				else
					return _labelRepository.GetLabel(member.MemberCode, "en", "label");
			}
		}
	}
}
