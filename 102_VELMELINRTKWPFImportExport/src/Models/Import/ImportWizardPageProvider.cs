/*
 * Drives a three-page import wizard: choose a file and format, edit report settings, and
 * optionally choose tables. Leaving the first page runs a format-specific helper that reads
 * module, date, currency and entity identifier from the file into a new report. The same step
 * decides whether the table page joins the page sequence. The settings view model then holds that
 * report, which is handed to the table page when the wizard leaves the second page. Finish opens a
 * modal progress window that runs the import and then closes the wizard, and the provider listens
 * on the event bus for changes to the entity identifier list.
 */
using Autofac;
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DDS.MappingUtility;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.FilingIndicatorRepository;
using VELMELIN.RTK.ImportExport.Export;
using VELMELIN.RTK.ImportExport.Import;
using VELMELIN.RTK.ImportExport.Notifications.log4net;
using VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.ImportExport.Interfaces;
using VELMELIN.RTK.WPF.ImportExport.Models.Export;
using VELMELIN.RTK.WPF.ImportExport.Models.Import.Net6;
using VELMELIN.RTK.WPF.ImportExport.ViewModels;
using VELMELIN.RTK.WPF.ImportExport.ViewModels.Controls;
using VELMELIN.RTK.WPF.ImportExport.ViewModels.Pages;
using VELMELIN.RTK.WPF.ImportExport.Views;
using VELMELIN.RTK.WPF.ImportExport.Views.Pages;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.Settings.Models;
using VELMELIN.RTP.WPF.SharedEvents;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace VELMELIN.RTK.WPF.ImportExport.Models.Import
{
    public class ImportWizardPageProvider :
        WizardPageProvider,
        IEventHandler<EntityIdentifiersListUpdatedEvent>
    {
        #region Private fields

        private readonly IDatabase _database;

        private readonly IReportRepository _reportRepository;

        private readonly ITableRepository _tableRepository;

        private readonly ITableGroupRepository _tableGroupRepository;

        private readonly IFilingIndicatorRepository _filingIndicatorRepository;

        private readonly IDDSMappingUtility _ddsMappingUtility;

        private readonly IModuleRepository _moduleRepository;

        private readonly IEnumerable<IFileFormat> _fileFormats;

        private readonly string _defaultCurrency;

        private readonly IContainer _container;

        private readonly IEventBus _eventBus;

        /// <summary>
        /// Not readonly because Handle replaces it when the registered identifier list changes;
        /// GoNext passes the current value to each format helper.
        /// </summary>
        private IEnumerable<IEntityIdentifier> _entityIdentifiers;

        #endregion Private fields

        #region Public constructors

        public ImportWizardPageProvider(
            IDatabase database,
            IEnumerable<IFileFormat> fileFormats,
            IReportRepository reportRepository,
            ITableRepository tableRepository,
            ITableGroupRepository tableGroupRepository,
            IFilingIndicatorRepository filingIndicatorRepository,
            IDDSMappingUtility ddsMappingUtility,
            IModuleRepository moduleRepository,
            IContainer container,
            IEnumerable<IEntityIdentifier> entityIdentifiers,
            IEventBus eventBus,
            Window wizardWindow,
            IEnumerable<string> currencies,
            string defaultCurrency
            ) : base(wizardWindow)
        {
            _database = database;
            _reportRepository = reportRepository;
            _tableRepository = tableRepository;
            _tableGroupRepository = tableGroupRepository;
            _filingIndicatorRepository = filingIndicatorRepository;
            _ddsMappingUtility = ddsMappingUtility;
            _entityIdentifiers = entityIdentifiers;
            _fileFormats = fileFormats;
            _moduleRepository = moduleRepository;
            _container = container;
            _defaultCurrency = defaultCurrency;
            _eventBus = eventBus;
            // Registration makes Handle receive EntityIdentifiersListUpdatedEvent; Dispose removes
            // it again by handler type.
            _eventBus.RegisterEventHandler(this);

            // Pages are built last because their view models need the repositories and identifier
            // list assigned above.
            PreparePages(currencies, defaultCurrency);
        }

        #endregion Public constructors

        #region Public methods

        /// <summary>
        /// Stores the new identifier list and, if the wizard is still on the file page and Next is
        /// allowed, runs GoNext again so the chosen file is checked against the new list without
        /// another click.
        /// </summary>
        public void Handle(EntityIdentifiersListUpdatedEvent _event)
        {
            _entityIdentifiers = _event.EntityIdentifiers;
            if (currentIndex == 0 && CanGoNext)
            {
                GoNext();
            }
        }

        public override void Dispose()
        {
            // Unregistering first stops bus events from reaching a provider whose pages are being
            // torn down; only the report settings view model is disposed here.
            _eventBus.UnregisterEventHandler<ImportWizardPageProvider>();
            GetPageViewModel<ImportChooseReportViewModel>().Dispose();
            base.Dispose();
        }

        #endregion Public methods

        #region Public specified methods

        public override string TitleString => "Import Report Wizard";

        public override string FinishButtonString => "Import";

        public override string CancelButtonString => "Cancel";

        public override void Cancel() => CancelImport();

        public override void Finish() => Import();

        /// <summary>
        /// Index 0 is the file page and index 1 the report settings page; each branch prepares data
        /// for the following page before the final SetCurrentPage moves one step along
        /// _selectedPages.
        /// </summary>
        public override void GoNext()
        {
            ImportChooseFileFormatViewModel fileFormatVm = GetPageViewModel<ImportChooseFileFormatViewModel>();
            ImportChooseReportViewModel reportVm = GetPageViewModel<ImportChooseReportViewModel>();
            ChooseTablesViewModel chooseTablesVm = GetPageViewModel<ChooseTablesViewModel>();

            if (currentIndex == 0) //FileFormat Choose
            {
                // Get page Reference
                var chooseTablesPage = PageForViewModel(chooseTablesVm);
                // A new empty report is built on each pass, so going back and pressing Next again
                // discards earlier reads. For example, a file at C:\in\q1.xml gives a report named
                // q1.
                VELMELIN.RTK.WPF.Controls.ReportProperties.Models.Report report = VELMELIN.RTK.WPF.Controls.ReportProperties.Models.Report.EmptyReport();
                report.Name = Path.GetFileNameWithoutExtension(fileFormatVm.FileLocation);
                // The table page is removed up front and added back only for formats that use it,
                // so repeated Next presses never add it twice; for XBRL and XBRLCSV the sequence
                // ends at the settings page.
                _selectedPages.Remove(chooseTablesPage);
                switch (fileFormatVm.SelectedFormat.Type)
                {
                    case FormatType.XBRL:
                        XBRLImporterHelper xbrlImporterHelper = new();
                        // A false result means the helper has already told the user about the
                        // problem; returning keeps the wizard on the file page and leaves the
                        // report view model untouched.
                        if (!xbrlImporterHelper.HandleXBRLInstance(report, _defaultCurrency, _moduleRepository, _database, _entityIdentifiers, fileFormatVm.FileLocation, _eventBus)) return;
                        break;
                    case FormatType.DPL:
                        DPLImporterHelper dplImporterHelper = new();
                        if (!dplImporterHelper.HandleDPLInstance(report, _defaultCurrency, _moduleRepository, _entityIdentifiers, fileFormatVm.FileLocation, _eventBus)) return;
                        _selectedPages.Add(chooseTablesPage);
                        break;

                    case FormatType.VisualExcel:
                        VisualExcelImporterHelper visualExcelImporterHelper = new(_moduleRepository, _eventBus);
                        if (!visualExcelImporterHelper.HandleVisualExcelInstance(report, _defaultCurrency, _entityIdentifiers, fileFormatVm.FileLocation)) return;
                        _selectedPages.Add(chooseTablesPage);
                        break;

                    case FormatType.XBRLCSV:
                        XbrlCsvImporterHelper xbrlCsvImporterHelper = new();
                        // The lifetime scope spans only the helper call and is disposed even when
                        // the helper returns false.
                        using (var xbrlCsvLifetimeScope = xbrlCsvImporterHelper.CreateHelperLifetimeScope(_container))
                        {
                            if (!xbrlCsvImporterHelper.HandleXBRLInstance(report, _defaultCurrency, _moduleRepository, xbrlCsvLifetimeScope, _entityIdentifiers, fileFormatVm.FileLocation, _eventBus)) return;
                        }
                        break;

                    default:
                        // Other formats read nothing from the file, so the report keeps its empty
                        // defaults apart from its name, and table choice is offered.
                        _selectedPages.Add(chooseTablesPage);
                        break;
                }

                reportVm.SelectedReport = report;
                // The chosen format is passed to the settings page together with the report just
                // read.
                reportVm.ConfigureReportFields(fileFormatVm.SelectedFormat);
            }
            if (currentIndex == 1) //Report Settings
            {
                // The table page gets whatever report the settings page holds when the wizard
                // leaves it, so edits made there carry over.
                chooseTablesVm.Report = reportVm.SelectedReport;
            }

            // Moves along _selectedPages rather than _allPages, so a table page that was removed
            // is skipped.
            SetCurrentPage(_selectedPages.ElementAt(currentIndex + 1));
        }

        #endregion Public specified methods

        #region Private methods

        /// <summary>
        /// All three pages are created once and kept in _allPages. Only the first two start in
        /// _selectedPages, and GoNext later decides whether the table page follows.
        /// </summary>
        private void PreparePages(IEnumerable<string> currencies, string defaultCurrency)
        {
            // Import Choose File Format Page
            ImportChooseFileFormatViewModel importChooseFileFormatViewModel = new(_fileFormats);
            PageStructure importChooseFileFormatPage = new(importChooseFileFormatViewModel, typeof(ImportChooseFileFormatPage));

            // Choose Report Settings Page
            ImportChooseReportViewModel importReportSettingsViewModel = new(_moduleRepository.GetAll(), _entityIdentifiers, _eventBus, currencies, defaultCurrency);
            PageStructure importReportSettingsPage = new(importReportSettingsViewModel, typeof(ImportChooseReportPage));

            // Choose Tables Page
            ChooseTablesViewModel chooseTablesViewModel = new(null, _tableRepository, _tableGroupRepository, _ddsMappingUtility, false);
            PageStructure chooseTablesPage = new(chooseTablesViewModel, typeof(ChooseTablesPage));

            _allPages.Add(importChooseFileFormatPage);
            _allPages.Add(importReportSettingsPage);
            _allPages.Add(chooseTablesPage);

            _selectedPages.Add(importChooseFileFormatPage);
            _selectedPages.Add(importReportSettingsPage);


            SetCurrentPage(importChooseFileFormatPage);
        }

        private void CancelImport()
        {
        }

        /// <summary>
        /// Collects the report, format, file path and table choices from the three pages and hands
        /// them all to the progress view model.
        /// </summary>
        private void Import()
        {
            ImportChooseFileFormatViewModel fileFormatVm = GetPageViewModel<ImportChooseFileFormatViewModel>();
            ImportChooseReportViewModel reportVm = GetPageViewModel<ImportChooseReportViewModel>();
            ChooseTablesViewModel chooseTablesVm = GetPageViewModel<ChooseTablesViewModel>();

            var report = reportVm.SelectedReport;
            var fileFormat = fileFormatVm.SelectedFormat;
            var instanceLocation = fileFormatVm.FileLocation;
            ProcessProgressWindow progressWindow = new()
            {
                DataContext = new ImportProgressViewModel(_container, report, _reportRepository, fileFormat, instanceLocation, chooseTablesVm, _eventBus, _filingIndicatorRepository, _defaultCurrency)
            };
            // ShowDialog blocks until the progress window closes, so the wizard closes only after
            // that window is done; the dialog result is ignored.
            _ = progressWindow.ShowDialog();
            WizardWindow.Close();
        }

        #endregion Private methods
    }
}
