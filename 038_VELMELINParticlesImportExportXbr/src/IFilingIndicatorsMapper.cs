/*
 * Contract for building the filing-indicators CSV model of a report.
 */
using VELMELIN.Particles.FilingIndicatorRepository;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Export;

public interface IFilingIndicatorsMapper
{
    CsvModel.CsvModel Map(IReport report);
}
