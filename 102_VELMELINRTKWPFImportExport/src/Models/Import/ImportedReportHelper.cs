/*
 * Runs the last stage of an import and reports it through the notification events.
 * CommitImportedReport announces its one step, then branches on the file format. For every format
 * except visual Excel, it commits each DDS repository and marks the filing indicators of tables
 * that now hold rows as reported and filed, raising progress after each repository. For visual
 * Excel it instead saves the imported report under the dummy report's name through the report
 * repository. Handlers added to the logging events are discarded.
 */
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.FilingIndicatorRepository;
using VELMELIN.RTK.ImportExport.Notifications;
using VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.ImportExport.Interfaces;
using System;

namespace VELMELIN.RTK.WPF.ImportExport.Models.Import
{
    public class ImportedReportHelper : INotificationProvider
    {
        /// <summary>
        /// Wraps a report and forwards every property to it except Name, so the report can carry a
        /// new name without the wrapped object changing.
        /// </summary>
        private class Report : IReport
        {
            private IReport _report;
            
            public Report(IReport report, string reportName) 
            { 
                _report = report;
                Name = reportName;
            }

            public int InstanceID => _report.InstanceID;

            public IModule Module => _report.Module;

            public string Name { get; }

            public string Scheme => _report.Scheme;

            public string Identifier => _report.Identifier;

            public DateTime Date => _report.Date;

            public string Currency => _report.Currency;
        }


        public class ImportedReportStep : Step
        {
            public ImportedReportStep() : base("ImportedReportStep", "Adding report to container", 100) { }
        }

        /// <summary>
        /// The add and remove accessors are empty, so handlers are neither stored nor ever raised.
        /// The same holds for OnWarning, OnError and OnFatal.
        /// </summary>
        public event EventHandler<OnLoggingEventArgument> OnInfo
        {
            add
            {
            }

            remove
            {
            }
        }

        public event EventHandler<OnLoggingEventArgument> OnWarning
        {
            add
            {
            }

            remove
            {
            }
        }

        public event EventHandler<OnLoggingEventArgument> OnError
        {
            add
            {
            }

            remove
            {
            }
        }

        public event EventHandler<OnLoggingEventArgument> OnFatal
        {
            add
            {
            }

            remove
            {
            }
        }

        public event EventHandler<OnNextStepEventArgument> OnNextStep;
        public event EventHandler<OnStepProgressEventArgument> OnStepProgress;

        public IReport CommitImportedReport(IReport dummyReport, IReportRepository reportRepository, IFileFormat fileFormat, IReadOnlyDictionary<IDDSStructure, IDDSRepository> ddsStructure, IReport importedReport, IFilingIndicatorRepository filingIndicatorRepository)
        {
            // A (null, step) argument marks the step being entered, and the (step, null) pair
            // raised before returning marks it being left.
            OnNextStep?.Invoke(this, new OnNextStepEventArgument(null, new ImportedReportStep()));

            if(fileFormat.Type != Interfaces.FormatType.VisualExcel) 
            {
                // Select is deferred, so each Where in the loop below queries the filing indicator
                // repository again and builds new FilingIndicator objects for every DDS
                // repository.
                IEnumerable<FilingIndicator> filingIndicators = filingIndicatorRepository.GetFilingIndicatorsForReport(importedReport).Select(indicator => new FilingIndicator(indicator));
                // Progress counts repositories. For example, three repositories raise 1/3, 2/3 and
                // 3/3.
                int totalCount = ddsStructure.Values.Count();
                int count = 0;
                foreach(IDDSRepository repository in ddsStructure.Values)
                {
                    // Changes are committed before Rows is checked, so the check sees the
                    // committed rows.
                    repository.CommitChanges();
                    if(repository.Rows.Any())
                    {
                        // An indicator belongs to this repository when its table's concept code
                        // equals the repository's table code.
                        foreach(FilingIndicator indicator in filingIndicators.Where(indicator => indicator.Table.Code.ConceptCode == repository.Code.TableCode))
                        {
                            indicator.IsReported = true;
                            indicator.IsFiled = true;
                            filingIndicatorRepository.SetFilingIndicator(importedReport, indicator);
                        }
                    }
                    OnStepProgress?.Invoke(this, new OnStepProgressEventArgument(++count, totalCount));
                }
            }
            else
            {
                // In this branch no DDS repository is committed and no filing indicator is set.
                // The returned report is whatever UpdateReport gives back.
                importedReport = reportRepository.UpdateReport(RenamedReport(importedReport, dummyReport.Name));
            }

            OnNextStep?.Invoke(this, new OnNextStepEventArgument(new ImportedReportStep(), null));

            return importedReport;
        }

        /// <summary>
        /// Builds the renamed wrapper only and does not save it.
        /// </summary>
        public IReport RenamedReport(IReport report, string reportName)
        {
            return new Report(report, reportName);
        }

        public IEnumerable<Step> GetSteps() => new Step[]{ new ImportedReportStep() };
    }
}
