/*
 * Imports a Visual Excel workbook into an existing report, registering the Visual Excel import
 * components in a child Autofac scope. The report is looked up by instance ID in the Particles
 * report repository, and its DDS mapping and filing indicators are prepared. The workbook stream
 * is then passed to the resolved importer. Progress is signalled through four static steps raised
 * in order, and the report given to the constructor is the return value.
 */
using System.Collections.Generic;
using System.IO;
using Autofac;
using VELMELIN.Particles.FilingIndicatorRepository;
using VELMELIN.Particles.ImportExport.VisualExcel.Import;
using VELMELIN.Particles.ImportExport.VisualExcel.Import.Autofac;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.Import;
using VELMELIN.RTK.ImportExport.Notifications;
using VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.ImportExport.Models.Net6;

namespace VELMELIN.RTK.WPF.ImportExport.Models.Import.Net6
{
    internal class VisualExcelImporter : Net6ComponentIntegrator, IImporter, INotificationProvider
    {
        private readonly IReport _report;
        private readonly IReadOnlyDictionary<IDDSStructure, IDDSRepository> _ddsMapping;

        /// <summary>
        /// Steps are numbered 1 to 4 in the order GetSteps returns them.
        /// </summary>
        private static Step PreparingImporterStep { get; } =
            new("PreparingImporterStep", "The Visual Excel importer is being prepared.", 1);

        private static Step PreparingData { get; } =
            new("PreparingData", "The data for the importer is being prepared.", 2);

        private static Step Importing { get; } =
            new("Importing", "The Visual Excel is being imported.", 3);

        private static Step ImportFinished { get; } =
            new("ImportFinished", "The Visual Excel import has been finalized.", 4);

        public VisualExcelImporter(
            IReport report,
            IReadOnlyDictionary<IDDSStructure, IDDSRepository> ddsMapping,
            ILifetimeScope lifetimeScope)
            : base(lifetimeScope)
        {
            _report = report;
            _ddsMapping = ddsMapping;
        }

        public override IEnumerable<Step> GetSteps()
        {
            return new[] { PreparingImporterStep, PreparingData, Importing, ImportFinished };
        }

        public IReport Import(string inputPath)
        {
            // Registrations for the Visual Excel importer live only in this child scope, and
            // resolved services are disposed when the block exits, whether it returns or throws.
            using (var scope = LifetimeScope.BeginLifetimeScope(
                builder => VisualExcelImporterAutofacExtension.AddVisualExcelImport(
                    GetContainerBuilderWithLogger(builder))))
            {
                // The first event has no previous step; an exception part way through leaves the
                // later steps unannounced.
                RaiseOnNextStep(new OnNextStepEventArgument(null, PreparingImporterStep));
                var importer = scope.Resolve<IVisualExcelImporter>();

                RaiseOnNextStep(new OnNextStepEventArgument(PreparingImporterStep, PreparingData));
                VELMELIN.Particles.ReportRepository.IReport particlesReport = scope
                    .Resolve<VELMELIN.Particles.ReportRepository.IReportRepository>()
                    .GetReportById(_report.InstanceID);
                var ddsMapping = MapDds(scope, particlesReport, _ddsMapping);
                IEnumerable<IFilingIndicator> filingIndicators = scope.Resolve<IFilingIndicatorRepository>()
                    .GetFilingIndicatorsForReport(particlesReport);

                RaiseOnNextStep(new OnNextStepEventArgument(PreparingData, Importing));
                // The workbook is opened read-only but shared for read and write, so a copy held
                // open elsewhere for writing does not block the read.
                using (Stream inputStream = File.Open(inputPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    importer.Import(inputStream, ddsMapping.Values, filingIndicators);
                }

                // The finish step is entered and then left with a null next step to signal
                // completion.
                RaiseOnNextStep(new OnNextStepEventArgument(Importing, ImportFinished));

                RaiseOnNextStep(new OnNextStepEventArgument(ImportFinished, null));

                return _report;
            }
        }
    }
}
