/*
 * Imports a file into a fresh report as soon as the view model is built, on a background task, and
 * sets ProcessFinished only when the static Import reports success. Import creates a new local
 * report. For formats other than XBRL and XBRL-CSV, it also collects the chosen tables and, when
 * Excel is installed, resaves the workbook. It then imports and commits through an importer and a
 * helper inside a lifetime scope, and publishes ImportedReportEvent. If the import or commit
 * throws, the work goes to ImportFailed, which stops progress, shows a dialog and deletes the
 * report created for the import.
 */
extern alias Particles;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.Utilities;
using VELMELIN.RTK.ImportExport.Import;
using VELMELIN.RTK.ImportExport.Notifications;
using VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments;
using VELMELIN.RTK.WPF.ImportExport.Interfaces;
using VELMELIN.RTK.WPF.ImportExport.Helpers;
using VELMELIN.RTK.WPF.ImportExport.Models.Import;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using Autofac;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using log4net;
using VELMELIN.RTK.FilingIndicatorRepository;
using System.IO;

namespace VELMELIN.RTK.WPF.ImportExport.ViewModels.Controls
{
    public class ImportProgressViewModel : ProcessProgressControlViewModel
    {
        private readonly IContainer _container;
        ILog _logger;
        private string _defaultCurrency;

        public string WindowTitle => "Import Status";

        public string ProcessTitle => "Importing a report";

        public string ProcessFinishedLabel => "Import has finished";

        public string OpenLocationButtonLabel => string.Empty;

        public Visibility OpenLocationButtonVisibility => Visibility.Collapsed;

        public Visibility OpenArelleButtonVisibility => Visibility.Collapsed;

        public ImportProgressViewModel(
            IContainer container,
            IReport report,
            IReportRepository reportRepository,
            IFileFormat fileFormat,
            string fileLocation,
            ChooseTablesViewModel chooseTablesViewModel,
            IEventBus eventBus,
            IFilingIndicatorRepository filingIndicatorRepository,
            string defaultCurrency
        ) : base(new[] { chooseTablesViewModel }, true)
        {
            _container = container;
            _defaultCurrency = defaultCurrency;
            _logger = LogManager.GetLogger(typeof(ImportProgressViewModel));

            // _container and _logger are set before this call because the background work and the
            // failure path use them.
            RunImport(report, reportRepository, fileFormat, chooseTablesViewModel, fileLocation, eventBus, filingIndicatorRepository);
        }

        private async void RunImport(
            IReport report,
            IReportRepository reportRepository,
            IFileFormat fileFormat,
            ChooseTablesViewModel chooseTablesViewModel,
            string fileLocation,
            IEventBus eventBus,
            IFilingIndicatorRepository filingIndicatorRepository
        )
        {
            await Task.Run(() =>
            {
                // Passing DDSStructure as a delegate lets Import compute the tables against the
                // new local report instead of the original.
                if (Import(_container, report, reportRepository, fileFormat, chooseTablesViewModel.DDSStructure, fileLocation, eventBus, filingIndicatorRepository, AppendNotificationProviders,
                    (exception, newLocalReport) => ImportFailed(exception, newLocalReport, reportRepository)))
                    ProcessFinished = true;
            }
        );
        }

        /// <summary>
        /// RunImport's work off the UI thread: the new report, the chosen tables, the format's
        /// importer, the import and its commit, then ImportedReportEvent. A failed import or commit
        /// goes to importFailed with the new report, and false is returned.
        /// </summary>
        internal static bool Import(
            IContainer container,
            IReport report,
            IReportRepository reportRepository,
            IFileFormat fileFormat,
            Func<IReport, IReadOnlyDictionary<IDDSStructure, IDDSRepository>> chosenTables,
            string fileLocation,
            IEventBus eventBus,
            IFilingIndicatorRepository filingIndicatorRepository,
            Action<IEnumerable<INotificationProvider>> appendNotificationProviders,
            Action<Exception, IReport> importFailed
        )
        {
            IReport newLocalReport = reportRepository.CreateNewReport(report);
            // An empty map is the default for XBRL and XBRL-CSV, whose importers receive no table
            // selection.
            IReadOnlyDictionary<IDDSStructure, IDDSRepository> DDSs = new Dictionary<IDDSStructure, IDDSRepository>();

            if (fileFormat.Type != FormatType.XBRL && fileFormat.Type != FormatType.XBRLCSV)
            {
                DDSs = chosenTables(newLocalReport);

                ExcelResaver excelResaver = new ExcelResaver();
                // Without Excel installed, the file is imported exactly as it is.
                if (excelResaver.IsExcelInstalled())
                    excelResaver.ResaveXlsx(fileLocation);
            }


            using (var lifetimeScope = ImporterProvider.ImporterLifetimeScope(container))
            {
                var importCreator = new ImporterProvider();
                IImporter importer = importCreator.ImporterForType(fileFormat, newLocalReport, DDSs, lifetimeScope);

                var reportHelper = new ImportedReportHelper();
                // Both are registered before the import runs, so their notifications reach the
                // progress control from the start.
                appendNotificationProviders([importer, reportHelper]);

                IReport internalReport;
                try
                {
                    internalReport = importer.Import(fileLocation);

                    // The commit receives both the original report and the imported one, and its
                    // result is what the event carries.
                    internalReport = reportHelper.CommitImportedReport(report, reportRepository, fileFormat, DDSs, internalReport, filingIndicatorRepository);
                }
                catch (Exception exception)
                {
                    // newLocalReport is handed over so the failure handler can delete it; no event
                    // is published on this path.
                    importFailed(exception, newLocalReport);
                    return false;
                }

                eventBus.PublishEvent(new VELMELIN.RTP.WPF.SharedEvents.ImportedReportEvent(internalReport));
                return true;
            }
        }

        private void ImportFailed(Exception exception, IReport newLocalReport, IReportRepository reportRepository)
        {
            // An IOException, or any subclass of it, gets the file-in-use dialog and is not
            // written to the logger.
            if (exception is IOException)
            {
                HandleException(() =>
                {
                    MessageBox.Show($@"Make sure that the file you are trying to import/export is not opened in any other application and try again.",
                        "Problem accessing the file", MessageBoxButton.OK, MessageBoxImage.Information);
                }, newLocalReport, reportRepository);
            }
            else
            {
                _logger.Error(exception);
                Provider_OnLog(this, new OnLoggingEventArgument(exception.Message), LogSeverity.Fatal);
                HandleException(() =>
                {
                    MessageBox.Show($"Error during import.\n\nDetails: {exception.Message}",
                        "Import Unsuccessful", MessageBoxButton.OK, MessageBoxImage.Warning);
                }, newLocalReport, reportRepository);
            }
        }

        private void HandleException(Action userInterfaceAction, IReport report, IReportRepository reportRepository)
        {
            // Progress stops before the modal dialog, and the report is deleted only after the
            // dialog is dismissed.
            StopProgress();
            // If the action is null, the dialog is skipped but the report is still deleted.
            userInterfaceAction?.Invoke();
            reportRepository.DeleteReport(report);
        }
    }
}
