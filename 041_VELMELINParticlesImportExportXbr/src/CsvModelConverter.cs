/*
 * Turns a parsed CSV model into one dictionary per data row, mapping each header name to that
 * row's cell text or null. IndexMap fixes each header's position, and TransformCsvRows reads every
 * row's cells by those positions.
 */
namespace VELMELIN.Particles.ImportExport.XbrlCsv.Import;

public class CsvModelConverter : ICsvModelConverter {
	public IReadOnlyList<IReadOnlyDictionary<string, string>> TransformCsvRows(CsvModel.CsvModel csvModel) {
		IDictionary<string, int> indexMap = IndexMap(csvModel);

		return csvModel.Rows.Select(row => indexMap.ToDictionary(
			x => x.Key,
			x => GetColumnValue(row.Columns.ElementAt(x.Value)))
		).ToList();
	}

	/// <summary>
	/// Positions are zero-based in header order; a repeated header name makes Dictionary.Add throw.
	/// </summary>
	private IDictionary<string, int> IndexMap(CsvModel.CsvModel csvModel) {
		Dictionary<string, int> dictionary = [];
		int index = 0;

		foreach (CsvModel.ICsvColumn<string> column in csvModel.Header.Columns.Select(col => col as CsvModel.ICsvColumn<string>)!) {
			dictionary.Add(column.Value, index);
			index++;
		}

		return dictionary;
	}

	private string? GetColumnValue(CsvModel.ICsvColumn csvColumn) {
		if (csvColumn.Value is null)
			return null;

		if (csvColumn is CsvModel.ICsvColumn<string> c)
			return c.Value;

		throw new ArgumentException("Value of the imported csv column is neither null nor a string.");
	}
}
