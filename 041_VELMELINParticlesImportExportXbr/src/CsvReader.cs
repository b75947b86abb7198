/*
 * Reads a CSV stream with CsvHelper under the invariant culture. The first record becomes a header
 * row of string columns, and each later record becomes a row whose cells follow the header order.
 */
using System.Globalization;
using CsvHelper;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Import;

public class CsvReader : ICsvReader {
	public CsvModel.CsvModel Read(Stream inputStream) {
		using StreamReader inputStreamReader = new(inputStream);
		using CsvHelper.CsvReader csvReader = new(inputStreamReader, CultureInfo.InvariantCulture, false);

		csvReader.Read();
		csvReader.ReadHeader();

		List<CsvModel.CsvRow> rows = [];

		while (csvReader.Read())
			rows.Add(new CsvModel.CsvRow(csvReader.HeaderRecord!.Select(header => ConvertColumn(csvReader.GetField<string>(header))).ToList()));

		return new CsvModel.CsvModel(
			new CsvModel.CsvRow(csvReader.HeaderRecord!.Select(header => new CsvModel.CsvColumn<string>(header))),
			rows
		);
	}

	/// <summary>
	/// Empty or missing fields become null-valued object columns, which the model converter later
	/// turns back into null.
	/// </summary>
	private CsvModel.ICsvColumn ConvertColumn(string? value) {
		return string.IsNullOrEmpty(value)
			? new CsvModel.CsvColumn<object?>(null)
			: new CsvModel.CsvColumn<string>(value);
	}
}
