/*
 * Creates a report utility bound to a single report file path.
 */
namespace VELMELIN.Particles.ImportExport.XbrlCsv.Import.ReportUtility
{
    public interface IXbrlCsvReportUtilityFactory
    {
        IXbrlCsvReportUtility CreateUtilityForReport(string reportFilePath);
    }

}
