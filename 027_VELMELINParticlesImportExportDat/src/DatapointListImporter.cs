/*
 * Runs a datapoint-list import from an Excel stream in three ordered stages: open the workbook,
 * read the "Datapoint" worksheet into the given repositories, then commit them and update the
 * filing indicators. Each stage reports progress through the logger, and the final message
 * includes the elapsed time. The same repository sequence is passed to both the reader and the
 * commit helper, so rows created during reading are the ones committed.
 */
using VELMELIN.Particles.ImportExport.DatapointList.Import.ExcelHelpers;
using VELMELIN.Particles.ImportExport.DatapointList.Import.Readers;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.FilingIndicatorRepository;
using VELMELIN.Particles.ProgressReporting;
using Microsoft.Extensions.Logging;
using System.Diagnostics;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import
{
    public sealed class DatapointListImporter : IDatapointListImporter
    {
        private readonly IWorkbookHelper _workbookHelper;
        private readonly IDatapointReader _datapointReader;
        private readonly IDataCommitHelper _dataCommitHelper;
        private readonly ILogger _logger;

        public DatapointListImporter(IWorkbookHelper workbookHelper,
                                     IDatapointReader datapointReader,
                                     IDataCommitHelper dataCommitHelper,
                                     ILogger<DatapointListImporter> logger)
        {
            _workbookHelper = workbookHelper;
            _datapointReader = datapointReader;
            _dataCommitHelper = dataCommitHelper;
            _logger = logger;
        }

        public void Import(Stream stream, IEnumerable<IDdsRepository> repositories, IEnumerable<IFilingIndicator> filingIndicators)
        {
            _logger.LogProgressIfEnabled(() => new Progress(Status.RUNNING, "Datapoint list import started."));
            var stopwatch = Stopwatch.StartNew();

            _logger.LogProgressIfEnabled(() => new Progress(Status.RUNNING, "Loading Excel file."));
            // The using declaration keeps the workbook open until the method ends and disposes it
            // even if reading or committing throws.
            using var workbook = _workbookHelper.GetWorkbook(stream);

            _logger.LogProgressIfEnabled(() => new Progress(Status.RUNNING, "Importing datapoints."));
            // Only the worksheet named "Datapoint" is read. If reading throws, the commit below
            // never runs and the filing indicators are left unchanged.
            _datapointReader.ReadDatapoints(workbook.Worksheet("Datapoint"), repositories);

            _logger.LogProgressIfEnabled(() => new Progress(Status.RUNNING, "Saving changes."));
            // Commit runs only after every table has been read, so all rows are committed in one
            // pass.
            _dataCommitHelper.Commit(repositories, filingIndicators);

            _logger.LogProgressIfEnabled(() => new Progress(Status.FINISHED, $"Datapoint list import finished in {stopwatch.Elapsed}."));
        }
    }
}
