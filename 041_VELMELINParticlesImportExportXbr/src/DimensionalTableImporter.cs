/*
 * Imports a dimensional CSV table into DDS repositories. Each CSV row names a datapoint, and the
 * datapoint mapping gives its DDS structure, fact columns and context columns. Rows with the same
 * values in every context column (every header except unit, factValue and datapoint) share one
 * repository row, so several datapoints fill different fact columns of that row. Multi-currency
 * fact columns also take a currency from the unit column. Repositories are committed only after
 * all rows are written.
 */
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.ImportExport.XbrlCsv.CsvModel;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;
using VELMELIN.Particles.ImportExport.XBRL.Import.Helpers;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Import;

public class DimensionalTableImporter : ITableImporter {
	public DimensionalTableImporter(IDatapointsMapper ebaDatapointsMapper, ICsvModelConverter csvModelConverter, 
		ICurrencyDtoQnameMapper currencyDtoQnameMapper, IDtoQnameMapper<ICurrencyMember> currencyMemberDtoQnameMapper, 
		IDdsColumnValueHelper ddsColumnValueHelper)
	{
		_datapointsMapper = ebaDatapointsMapper;
		_csvModelConverter = csvModelConverter;
		_currencyDtoQnameMapper = currencyDtoQnameMapper;
		_currencyMemberDtoQnameMapper = currencyMemberDtoQnameMapper;

		_ddsColumnValueHelper = ddsColumnValueHelper;
	}

	#region Csv/Special columns

	/// <summary>
	/// Headers kept out of the row key; every other header counts as context.
	/// </summary>
	static readonly IEnumerable<string> NonContextColumns = new[] { "unit", "factValue", "datapoint" };

	#endregion

	private readonly IDatapointsMapper _datapointsMapper;
	private readonly ICsvModelConverter _csvModelConverter;
	private readonly ICurrencyDtoQnameMapper _currencyDtoQnameMapper;
	private readonly IDtoQnameMapper<ICurrencyMember> _currencyMemberDtoQnameMapper;
	private readonly IDdsColumnValueHelper _ddsColumnValueHelper;

	public void Import(CsvModel.CsvModel csvModel, Helpers.JsonModels.EBA.TableJson tableJson,
		IEnumerable<DDS.Structure.IDdsStructure> ddsStructures, IReadOnlyDictionary<DDS.Structure.IDdsStructure, IDdsRepository> ddsMapping,
		IReadOnlyDictionary<string, string> namespaces) {
		IReadOnlyList<IReadOnlyDictionary<string, string>> rows = _csvModelConverter.TransformCsvRows(csvModel);
		Dictionary<IDdsRepository, Dictionary<IEnumerable<object>, IDdsRepositoryRow>> rowRepositoryMap = [];

		IReadOnlyDictionary<string, DatapointMapping> datapointMapping = _datapointsMapper.Map(tableJson, ddsStructures);

		// Sorted by name so the key built from each row's values lists the same columns in the
		// same order.
		IOrderedEnumerable<string> orderedContext = csvModel.Header.Columns.Select(x => (x as ICsvColumn<string>)!.Value)
			.Where(value => !NonContextColumns.Any(colName => colName.Equals(value)))
			.OrderBy(x => x);

		foreach (IReadOnlyDictionary<string, string> csvColumns in rows) {
			// Throws KeyNotFoundException when the row's datapoint is not in the mapping.
			DatapointMapping mapping = datapointMapping[csvColumns["datapoint"]];
			IDdsRepository ddsRepository = ddsMapping[mapping.DdsStructure];
			IDdsRepositoryRow ddsRow = GetRepositoryRow(ddsRepository, rowRepositoryMap, orderedContext, csvColumns);
			string factValue = csvColumns["factValue"];
			foreach (var ddsColumn in mapping.FactColumns) {
				ddsRow[ddsColumn] = _ddsColumnValueHelper.ConvertToTypedValue(ddsColumn, factValue);
				// The unit is applied only when the CSV has a unit column and only to fact columns
				// whose cell is multi-currency.
				if (csvColumns.ContainsKey("unit") && ddsColumn.Cell.IsMultiCurrency) {
					QName valueQname = GetCurrencyQname(csvColumns["unit"], namespaces);
					ICurrencyMember currencyMemberDto = _currencyMemberDtoQnameMapper.Resolve(valueQname);
					ddsRow.SetCurrency(ddsColumn, currencyMemberDto);
				}
			}

			foreach (KeyValuePair<string, DDS.Structure.IDdsContextColumn> column in mapping.ContextColumns) {
				ddsRow[column.Value] = _ddsColumnValueHelper.ConvertToTypedValue(column.Value, csvColumns[column.Key]);
			}
		}

		foreach (IDdsRepository repositoryToCommit in ddsStructures.Select(x => ddsMapping[x])) repositoryToCommit.CommitChanges();
	}

	/// <summary>
	/// Keeps one context-to-row dictionary per repository, compared by sequence so equal value
	/// lists find the same row. With context columns, values ["A","X"] seen twice make the second
	/// call return the row created by the first. Without context columns, each repository holds a
	/// single row under the empty key.
	/// </summary>
	private IDdsRepositoryRow GetRepositoryRow(IDdsRepository ddsRepository, Dictionary<IDdsRepository, Dictionary<IEnumerable<object>, IDdsRepositoryRow>> rowRepositoryMap,
		IOrderedEnumerable<string> orderedContext, IReadOnlyDictionary<string, string> csvColumns) {
		if (!rowRepositoryMap.ContainsKey(ddsRepository))
			rowRepositoryMap.Add(ddsRepository, new Dictionary<IEnumerable<object>, IDdsRepositoryRow>(new EnumerableSequenceEqualityComparer()));

		Dictionary<IEnumerable<object>, IDdsRepositoryRow> contextToRowMap = rowRepositoryMap[ddsRepository];

		if (orderedContext.Any()) {
			IEnumerable<string> rowContext = orderedContext.Select(index => csvColumns[index]);
			if (!contextToRowMap.TryGetValue(rowContext, out var ddsRow)) {
				IDdsRepositoryRow newRow = ddsRepository.CreateNewRow();
				contextToRowMap.Add(rowContext, newRow);

				return newRow;
			}

			return ddsRow;
		}

		if (contextToRowMap.Count == 0)
			contextToRowMap.Add(Enumerable.Empty<object>(), ddsRepository.CreateNewRow());

		return contextToRowMap.Values.Single();
	}

	/// <summary>
	/// Splits a unit such as "pre:EUR" into code "EUR" and prefix "pre", swaps the prefix for its
	/// namespace when the namespaces table has it and otherwise keeps it, then lets the currency
	/// mapper transform the QName. With no colon the prefix is empty.
	/// </summary>
	private QName GetCurrencyQname(string value, IReadOnlyDictionary<string, string> namespaces) {
		var split = value.Split(':');
		var code = split.Last();
		var prefix = string.Join(':', split[..^1]);
		var convertedNamespace = namespaces.TryGetValue(prefix, out var n) ? n : prefix;

		return _currencyDtoQnameMapper.Transform(new QName(convertedNamespace, string.Empty, code));
	}
}
