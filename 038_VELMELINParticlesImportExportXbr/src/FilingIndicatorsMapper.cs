/*
 * Turns a report's filing indicators into a two-column CSV model: a fixed header row, then one row
 * per filing indicator code that has at least one reported indicator, holding the code and whether
 * any indicator under that code is filed.
 */
using VELMELIN.Particles.FilingIndicatorRepository;
using VELMELIN.Particles.ImportExport.XbrlCsv.CsvModel;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Export;

public class FilingIndicatorsMapper : IFilingIndicatorsMapper
{
    private readonly IFilingIndicatorRepository _filingIndicatorRepository;

    public FilingIndicatorsMapper(IFilingIndicatorRepository filingIndicatorRepository)
    {
        _filingIndicatorRepository = filingIndicatorRepository;
    }

    public CsvModel.CsvModel Map(IReport report)
    {
        var headerRow = new CsvRow(new ICsvColumn[]
        {
            new CsvColumn<string>("templateID"),
            new CsvColumn<string>("reported")
        });

        // Unreported indicators are dropped before grouping, so a code with none reported gets no
        // row; two reported indicators sharing a code, one filed and one not, give one row (code,
        // true).
        IEnumerable<CsvRow> rows = _filingIndicatorRepository.GetFilingIndicatorsForReport(report)
            .Where(fi => fi.IsReported)
            .GroupBy(fi => fi.Table.FilingIndicatorCode)
            .Select(group =>
            {
                var codeColumn = new CsvColumn<string>(group.Key);
                var filedColumn = new CsvColumn<bool>(group.Any(fi => fi.IsFiled));

                return new CsvRow(new ICsvColumn[] { codeColumn, filedColumn });
            });

        return new CsvModel.CsvModel(headerRow, rows);
    }
}
