/*
 * Builds a two-sheet Excel workbook for a report and writes it to a caller-supplied stream. A
 * "Properties" sheet is filled from the report first, then a "Datapoint" sheet from the DDS
 * repositories, and only after both are printed is the workbook saved to the output. Progress is
 * logged at the start, before each step and at the end.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.ProgressReporting;
using VELMELIN.Particles.ReportRepository;
using ClosedXML.Excel;
using Microsoft.Extensions.Logging;
using System.Diagnostics;

namespace VELMELIN.Particles.ImportExport.DatapointList.Export
{
	public sealed class DatapointListExporter : IDatapointListExporter
	{
		private readonly IReportPropertiesPrinter _reportPropertiesPrinter;
		private readonly IDatapointListPrinter _datapointListPrinter;
		private readonly IExcelHelper _excelHelper;
		private readonly ILogger _logger;

		public DatapointListExporter(
			IReportPropertiesPrinter reportPropertiesPrinter,
			IDatapointListPrinter datapointListPrinter,
			IExcelHelper excelHelper,
			ILogger<DatapointListExporter> logger)
		{
			_reportPropertiesPrinter = reportPropertiesPrinter;
			_datapointListPrinter = datapointListPrinter;
			_excelHelper = excelHelper;
			_logger = logger;
		}

		/// <summary>
		/// Any exception from printing or saving propagates to the caller after the finally block
		/// logs the Finished status with the elapsed time. The output stream is written only by
		/// SaveAs, so a failure while printing leaves it untouched.
		/// </summary>
		public void Export(IReport report, IEnumerable<IDdsRepository> ddsRepositories, Stream output)
		{
			_logger.LogProgressIfEnabled(() => new Progress(Status.Started, "Datapoint list export started."));

			var sw = Stopwatch.StartNew();
			try
			{
				using (var workbook = _excelHelper.GetWorkbook())
				{
					_logger.LogProgressIfEnabled(() => new Progress(Status.Working, "Printing report properties."));

					_reportPropertiesPrinter.PrintReportPropertesWorksheet(workbook.AddWorksheet("Properties"), report);

					_logger.LogProgressIfEnabled(() => new Progress(Status.Working, "Printing datapoint list."));

					_datapointListPrinter.PrintDatapoints(workbook.AddWorksheet("Datapoint"), ddsRepositories);

					_logger.LogProgressIfEnabled(() => new Progress(Status.Working, "Saving datapoint list workbook."));

					workbook.SaveAs(output);
				}
			}
			finally
			{
				sw.Stop();

				_logger.LogProgressIfEnabled(() => new Progress(Status.Finished, $"Datapoint list export finished in {sw.Elapsed}."));
			}
		}
	}
}
