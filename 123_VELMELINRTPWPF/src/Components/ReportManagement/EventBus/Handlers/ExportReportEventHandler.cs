/*
 * Opens the export wizard for a report. It first decides which output formats the current license
 * package allows, then runs the wizard as a modal dialog on the UI thread. The page provider gets
 * the repositories, the mapping utility, the container and all reports from the table view model.
 * It is disposed as soon as the dialog closes, and a full garbage collection follows.
 */
using VELMELIN.RTK.FilingIndicatorRepository;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Controls.ViewModels;
using VELMELIN.RTP.WPF.Helpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VELMELIN.RTK.DDS.MappingUtility;
using VELMELIN.RTK.WPF.ImportExport.Models;
using VELMELIN.RTK.WPF.ImportExport.Interfaces;
using VELMELIN.RTK.WPF.ImportExport.ViewModels;
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.WPF.ImportExport.Views;
using VELMELIN.RTP.WPF.SharedEvents;

namespace VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Handlers
{
    public class ExportReportEventHandler : EventHandlerBase, IEventHandler<ExportReportEvent>
    {
        public ExportReportEventHandler(IEventBus eventBus) : base(eventBus)
        {
        }

        public void Handle(ExportReportEvent _event)
        {
            var serviceLocatorHelper = new ServiceLocatorHelper();
            var filingRepository = serviceLocatorHelper.GetInstance<IFilingIndicatorRepository>();
            var reportsTableVM = serviceLocatorHelper.GetInstance<IReportsTableViewModel>();
            var tableGroupRepository = serviceLocatorHelper.GetInstance<ITableGroupRepository>();
            var tableRepository = serviceLocatorHelper.GetInstance<ITableRepository>();
            var ddsMappingUtility = serviceLocatorHelper.GetInstance<IDDSMappingUtility>();
            var moduleRepository = serviceLocatorHelper.GetInstance<VELMELIN.DPM.DTO.Repository.IModuleRepository>();
            var container = serviceLocatorHelper.Container;
            var messageProvider  = serviceLocatorHelper.MessageProvider;
            var licenseHelper = serviceLocatorHelper.LicenseHelper;
            // The trial flag comes from the package chosen in settings, while the rights checks
            // below ask about the current package.
            bool isTrialPackageActive = licenseHelper.GetPackage(serviceLocatorHelper.SettingsProvider.SelectedPackageGUID).IsTrial;

            // Each format carries its own enabled flag. XBRL needs the export right and a
            // non-trial package, PDF and CSV need only their rights, and XBRL-CSV needs the XBRL
            // right plus CSV JSON data on every module.
            var availableFormats = new List<FileFormat>
            {
                new FileFormat(FormatType.Xbrl, messageProvider, !isTrialPackageActive && licenseHelper.CurrentPackageHasRight(Right.ExportToXBRL)),
                new FileFormat(FormatType.Pdf, messageProvider, licenseHelper.CurrentPackageHasRight(Right.ExportToPDF)),
                new FileFormat(FormatType.Csv, messageProvider, licenseHelper.CurrentPackageHasRight(Right.IntegratedCsvExport)),
                new FileFormat(FormatType.XbrlCsv, messageProvider, licenseHelper.CurrentPackageHasRight(Right.ExportToXBRL) && CanBeExportedToXbrlCsv(moduleRepository.GetAll()))
            };

            Application.Current.Dispatcher.Invoke(() =>
            {
                var wizardWindow = new WizardWindow();
                // The using block disposes the page provider once ShowDialog returns, whether the
                // wizard finished or was cancelled.
                using (var exportPageProvider = new ExportWizardPageProvider(_event.Report, availableFormats, reportsTableVM.Reports, tableRepository, tableGroupRepository, filingRepository, ddsMappingUtility, container, wizardWindow, messageProvider))
                {
                    wizardWindow.DataContext = new WizardViewModel(exportPageProvider);
                    wizardWindow.ShowDialog();
                }

                // Collect, wait for finalizers, collect again: objects freed by finalizers run
                // after the first pass are reclaimed by the second.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            });
        }

        /// <summary>
        /// True only when every module has a "CsvJson" external code with a non-null value. All
        /// returns true for an empty module list.
        /// </summary>
        bool CanBeExportedToXbrlCsv(IEnumerable<VELMELIN.DPM.DTO.Model.Reporting.IModule> modules)
        {
            return modules.All(m => m.ExternalCodes.TryGetValue("CsvJson", out object csvJson) && csvJson != null);
        }
    }
}
