/*
 * Builds the three export wizard pages up front and keeps them in _allPages, while _selectedPages
 * lists the pages the wizard actually steps through. Leaving the first page copies the chosen
 * report into the later view models and adds the filing indicators page only for XBRL. Finish
 * reads every page's choices, opens the export progress window as a modal dialog and closes the
 * wizard after it.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Autofac;
using VELMELIN.Particles.Arelle;
using VELMELIN.RTK.DDS.MappingUtility;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.FilingIndicatorRepository;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.ImportExport.Interfaces;
using VELMELIN.RTK.WPF.ImportExport.Models.Export;
using VELMELIN.RTK.WPF.ImportExport.ViewModels;
using VELMELIN.RTK.WPF.ImportExport.ViewModels.Controls;
using VELMELIN.RTK.WPF.ImportExport.Views;
using VELMELIN.RTK.WPF.Messages;

namespace VELMELIN.RTK.WPF.ImportExport.Models
{
    /// <summary>
    /// Wizard for exporting a report. Page 0 picks the report, the format and the XBRL validation,
    /// page 1 the tables, and an XBRL export adds the filing indicators page.
    /// </summary>
    public class ExportWizardPageProvider : WizardPageProvider
    {
        /// <summary>
        /// Handed to the export progress view model, which runs the export with it.
        /// </summary>
        private readonly IContainer _container;

        private readonly MessageProvider _messageProvider;

        public ExportWizardPageProvider(
            IReport report,
            IEnumerable<IFileFormat> fileFormats,
            IEnumerable<IReport> reports,
            ITableRepository tableRepository,
            ITableGroupRepository tableGroupRepository,
            IFilingIndicatorRepository filingIndicatorRepository,
            IDDSMappingUtility ddsMappingUtility,
            IContainer container,
            Window wizardWindow,
            MessageProvider messageProvider
            ) : base(wizardWindow)
        {
            _container = container;
            _messageProvider = messageProvider;

            // Each page pairs its view model with its view type; every view model starts on the
            // report the wizard was opened with.
            PageStructure chooseReportPage = new(new ExportChooseReportViewModel(reports, report, fileFormats), typeof(ExportChooseReportPage));
            PageStructure chooseTablesPage = new(new ChooseTablesViewModel(report, tableRepository, tableGroupRepository, ddsMappingUtility, true), typeof(ChooseTablesPage));
            PageStructure chooseFilingIndicatorsPage = new(new ExportChooseFilingIndicatorViewModel(report, filingIndicatorRepository), typeof(ExportChooseFilingIndicatorsPage));

            _allPages.Add(chooseReportPage);
            _allPages.Add(chooseTablesPage);
            _allPages.Add(chooseFilingIndicatorsPage);

            // The filing indicators page starts out of the sequence; GoNext adds it back for XBRL.
            _selectedPages.Add(chooseReportPage);
            _selectedPages.Add(chooseTablesPage);

            SetCurrentPage(chooseReportPage);
        }

        public override string TitleString => "Export Report Wizard";

        public override string FinishButtonString => "Export";

        public override string CancelButtonString => "Cancel";

        /// <summary>
        /// Nothing needs undoing, because no export has started before Finish.
        /// </summary>
        public override void Cancel()
        {
        }

        public override void GoNext()
        {
            // Index 0 is the choose report page, the only page whose choices change which pages
            // follow.
            if (currentIndex == 0)
            {
                ExportChooseReportViewModel reportVm = GetPageViewModel<ExportChooseReportViewModel>();
                ExportChooseFilingIndicatorViewModel filingIndicatorVm = GetPageViewModel<ExportChooseFilingIndicatorViewModel>();

                // The report chosen here is the one the next pages show; only XBRL writes the
                // filing indicators chosen on the last page.
                GetPageViewModel<ChooseTablesViewModel>().Report = reportVm.SelectedReport;
                filingIndicatorVm.Report = reportVm.SelectedReport;

                IPageStructure filingIndicatorsPage = PageForViewModel(filingIndicatorVm);
                // It is removed before it may be added again, so going back and changing the
                // format neither duplicates the page nor keeps it. For example: pick XBRL, go
                // next, go back, pick another format, go next, and the page is gone.
                _selectedPages.Remove(filingIndicatorsPage);
                if (reportVm.SelectedFormat.Type == FormatType.XBRL)
                {
                    _selectedPages.Add(filingIndicatorsPage);
                }
            }

            // The base step runs after the page list has been changed.
            base.GoNext();
        }

        /// <summary>
        /// Asks where to write the file; without an answer the wizard stays open. Otherwise the
        /// export runs in the progress window and the wizard closes after it.
        /// </summary>
        public override void Finish()
        {
            ExportChooseReportViewModel reportVm = GetPageViewModel<ExportChooseReportViewModel>();

            string outputPath = ExporterProvider.LocationForType(reportVm.SelectedFormat, reportVm.SelectedReport);
            // A null path means no location was given, so the wizard stays open.
            if (outputPath is null)
            {
                return;
            }

            // Taxonomies are only passed when both the validation options and Arelle validation
            // are enabled; otherwise null is passed.
            IEnumerable<FileInfo> taxonomies = reportVm.EnableValidationOptions && reportVm.EnableArelleValidation ? reportVm.Taxonomies : null;
            IDisclosureSystem disclosureSystem = reportVm.EnableDisclosureSystem ? reportVm.SelectedDisclosureSystem : null;

            ProcessProgressWindow progressWindow = new()
            {
                DataContext = new ExportProgressViewModel(
                    reportVm.SelectedReport,
                    GetPageViewModel<ExportChooseFilingIndicatorViewModel>().SelectedIndicators,
                    reportVm.SelectedFormat,
                    GetPageViewModel<ChooseTablesViewModel>(),
                    outputPath,
                    _container,
                    taxonomies,
                    disclosureSystem,
                    _messageProvider)
            };
            // ShowDialog blocks until the progress window closes; its result is discarded, and the
            // wizard closes whatever the outcome.
            _ = progressWindow.ShowDialog();
            WizardWindow.Close();
        }
    }
}
