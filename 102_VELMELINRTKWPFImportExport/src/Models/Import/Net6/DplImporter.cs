/*
 * Imports a Data Point List file into an existing report through a child Autofac lifetime scope
 * that registers the Data Point List importer. Import resolves the importer and loads the matching
 * report from the Particles report repository by instance ID. It then maps that report's DDS
 * structures, fetches its filing indicators and streams the file into the importer. Four static
 * steps are announced in order through RaiseOnNextStep so a listener can follow progress, and the
 * same report object passed to the constructor is returned.
 */
using Autofac;
using VELMELIN.Particles.FilingIndicatorRepository;
using VELMELIN.Particles.ImportExport.DatapointList.Import;
using VELMELIN.Particles.ImportExport.DatapointList.Import.Autofac;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.Import;
using VELMELIN.RTK.ImportExport.Notifications;
using VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.ImportExport.Models.Net6;
using System.Collections.Generic;
using System.IO;

namespace VELMELIN.RTK.WPF.ImportExport.Models.Import.Net6
{
    internal class DplImporter : Net6ComponentIntegrator, IImporter, INotificationProvider
    {
        private readonly IReport _report;
        private readonly IReadOnlyDictionary<IDDSStructure, IDDSRepository> _ddsMapping;

        /// <summary>
        /// The numbers 1 to 4 give the step order, and GetSteps returns all four in that order.
        /// </summary>
        private static Step PreparingImporterStep { get; } =
            new("PreparingImporterStep", "The Data Point List importer is being prepared.", 1);

        private static Step PreparingData { get; } =
            new("PreparingData", "The data for the importer is being prepared.", 2);

        private static Step Importing { get; } =
            new("Importing", "The Data Point List is being imported.", 3);

        private static Step ImportFinished { get; } =
            new("ImportFinished", "The Data Point List import has been finalized.", 4);

        public DplImporter(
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
            // The child scope adds the importer registrations on top of the injected scope.
            // Everything resolved from it is disposed when the using block ends, also when an
            // exception is thrown.
            using (var scope = LifetimeScope.BeginLifetimeScope(
                builder => DatapointListImporterAutofacIntegration.AddDatapointListImporterIntegration(
                    GetContainerBuilderWithLogger(builder))))
            {
                // A null previous step marks the start, and the last event, with a null next step,
                // marks the end. If any call throws, no later step event is raised.
                RaiseOnNextStep(new OnNextStepEventArgument(null, PreparingImporterStep));
                var importer = scope.Resolve<IDatapointListImporter>();

                RaiseOnNextStep(new OnNextStepEventArgument(PreparingImporterStep, PreparingData));
                VELMELIN.Particles.ReportRepository.IReport particlesReport = scope
                    .Resolve<VELMELIN.Particles.ReportRepository.IReportRepository>()
                    .GetReportById(_report.InstanceID);
                var ddsMapping = MapDds(scope, particlesReport, _ddsMapping);
                IEnumerable<IFilingIndicator> filingIndicators = scope.Resolve<IFilingIndicatorRepository>()
                    .GetFilingIndicatorsForReport(particlesReport);

                RaiseOnNextStep(new OnNextStepEventArgument(PreparingData, Importing));
                // Read-only access with FileShare.ReadWrite lets the file be read even while
                // another process has it open for writing.
                using (Stream inputStream = File.Open(inputPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    importer.Import(inputStream, ddsMapping.Values, filingIndicators);
                }

                // Two events follow each other directly: one enters ImportFinished, the next
                // leaves it with no following step.
                RaiseOnNextStep(new OnNextStepEventArgument(Importing, ImportFinished));

                RaiseOnNextStep(new OnNextStepEventArgument(ImportFinished, null));

                return _report;
            }
        }
    }
}
