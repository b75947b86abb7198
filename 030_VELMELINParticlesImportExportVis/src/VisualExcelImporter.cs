/*
 * Imports a Visual Excel workbook stream into DDS repositories. The flow is: open the workbook,
 * extract table mappings from the "MAPPING" sheet, then import each repository's matching sheets
 * with its mapping and commit it. Finally the commit helper commits all repositories again and
 * writes their filing indicators. Progress and total elapsed time are logged along the way.
 */
using System.Diagnostics;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.FilingIndicatorRepository;
using VELMELIN.Particles.ImportExport.VisualExcel.Import.Helpers;
using VELMELIN.Particles.ImportExport.VisualExcel.Mapping;
using VELMELIN.Particles.ProgressReporting;
using ClosedXML.Excel;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Import
{
  public class VisualExcelImporter : IVisualExcelImporter
  {
    private readonly ILogger _logger;
    private readonly ITableImporter _tableImporter;
    private readonly IMappingExtractor _mappingExtractor;
    private readonly IDataCommitHelper _dataCommitHelper;

    public VisualExcelImporter(ITableImporter tableImporter, IMappingExtractor mappingExtractor, IDataCommitHelper dataCommitHelper, ILogger<VisualExcelImporter> logger)
    {
      _tableImporter = tableImporter;
      _mappingExtractor = mappingExtractor;
      _dataCommitHelper = dataCommitHelper;
      _logger = logger;
    }

    public void Import(Stream inputStream, IEnumerable<IDdsRepository> ddsRepositories, IEnumerable<IFilingIndicator> filingIndicators)
    {
      Stopwatch stopwatch = Stopwatch.StartNew();

      if (_logger.IsEnabled(LogLevel.Information))
      {
        _logger.LogInformation("Visual Excel file import started.");
      }

      ProgressLogging.LogProgressIfEnabled(_logger, () => new Progress(Status.Processing, "Opening excel file."));

      using XLWorkbook workbook = new XLWorkbook(inputStream);

      ProgressLogging.LogProgressIfEnabled(_logger, () => new Progress(Status.Processing, "Mapping extraction."));

      // ClosedXML throws when the workbook has no sheet named "MAPPING".
      IEnumerable<ITableExcelMapping> mappings = _mappingExtractor.Extract(workbook.Worksheet("MAPPING"));

      ProgressLogging.LogProgressIfEnabled(_logger, () => new Progress(Status.Processing, "Importing tables."));

      int currentDDS = 1;

      foreach (IDdsRepository ddsRepository in ddsRepositories)
      {
        // The counter advances only when the progress lambda is invoked; Count() re-enumerates the
        // repositories on every pass.
        ProgressLogging.LogProgressIfEnabled(_logger, () => new CountProgress(currentDDS++, ddsRepositories.Count(), Status.Processing, "Importing tables."));

        var ddsStructure = ddsRepository.DdsStructure;
        // A sheet matches when its name equals the table's business code or begins with that code
        // plus a space. For example, "T01" and "T01 2" match but "T010" does not.
        var sheets = workbook.Worksheets.Where(s => s.Name == ddsStructure.Table.TableCode.BusinessCode || s.Name.StartsWith(ddsStructure.Table.TableCode.BusinessCode + " "));

        if (sheets.Any())
        {
          // Single throws if the mapping sheet holds zero or several mappings for this table code.
          ITableExcelMapping mapping = mappings.Single(m => m.TableCode == ddsStructure.Table.TableCode.BusinessCode);

          _tableImporter.ImportTable(ddsStructure, ddsRepository, sheets, mapping);
          ddsRepository.CommitChanges();
        }
      }

      // Also covers tables with no sheets, whose indicators reflect the rows those repositories
      // already hold.
      _dataCommitHelper.Commit(ddsRepositories, filingIndicators);

      stopwatch.Stop();

      if (_logger.IsEnabled(LogLevel.Information))
      {
        _logger.LogInformation("Visual Excel file import finished in {elapsedTime}.", stopwatch.Elapsed);
      }
    }
  }
}
