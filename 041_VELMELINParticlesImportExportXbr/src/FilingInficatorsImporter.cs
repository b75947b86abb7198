/*
 * Reads filing-indicator CSV rows and saves to the repository one filing indicator for each table
 * whose code matches, attached to the given report.
 */
using System.Collections.Generic;
using System.Linq;

using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.Particles.FilingIndicatorRepository;
using VELMELIN.Particles.ImportExport.XbrlCsv.CsvModel;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Import;

public class FilingInficatorsImporter : IFilingInficatorsImporter
{
	public FilingInficatorsImporter(IFilingIndicatorRepository filingIndicatorRepository, ICsvModelConverter csvModelConverter)
	{
		_filingIndicatorRepository = filingIndicatorRepository;
		_csvModelConverter = csvModelConverter;
	}

	private readonly IFilingIndicatorRepository _filingIndicatorRepository;
	private readonly ICsvModelConverter _csvModelConverter;

	public void ImportFilingIndicators(CsvModel.CsvModel filingIndicatorsModel, IReport report, IEnumerable<ITable> tables) {
		IReadOnlyList<IReadOnlyDictionary<string, string>> rows = _csvModelConverter.TransformCsvRows(filingIndicatorsModel);
		// A lookup rather than a dictionary, so several tables can share one filing indicator
		// code, and an unknown code yields no tables instead of throwing.
		ILookup<string, ITable> tableCodeToTablesLookup = tables.ToLookup(t => t.FilingIndicatorCode, t => t);

		foreach (IReadOnlyDictionary<string, string> indicator in rows) {
			// The reported column must hold text that bool.Parse accepts, such as "true" or
			// "False"; anything else, a null cell included, throws.
			bool isFilled = bool.Parse(indicator["reported"]);

			IEnumerable<ITable> filteredTables = tableCodeToTablesLookup[indicator["templateID"]];
			IEnumerable<FilingIndicator> filingIndicators = filteredTables.Select(table => new FilingIndicator(true, isFilled, table, report));

			foreach (FilingIndicator filingIndicator in filingIndicators)
				_filingIndicatorRepository.SetFilingIndicator(filingIndicator);
		}
	}
}
