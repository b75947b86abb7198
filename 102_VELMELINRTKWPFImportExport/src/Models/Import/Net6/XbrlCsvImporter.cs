/*
 * Imports an XBRL-CSV file into an existing report, raising four progress steps in order. Import
 * builds a child lifetime scope that adds the XBRL-CSV import registrations and the XBRL import
 * integration. That integration needs the database connection taken from the outer scope. The
 * report is reloaded by its InstanceID, its DDS mapping is resolved, and the file is streamed into
 * the importer.
 */
using Autofac;
using VELMELIN.Particles.DDS.MappingUtility;
using VELMELIN.Particles.ImportExport.XBRL.Import.Autofac;
using VELMELIN.Particles.ImportExport.XbrlCsv.Import;
using VELMELIN.Particles.ImportExport.XbrlCsv.Import.Autofac;
using VELMELIN.Particles.ReportRepository;
using VELMELIN.RTK.ImportExport.Import;
using VELMELIN.RTK.ImportExport.Notifications;
using VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.ImportExport.Models.Net6;
using System.Data;
using System.IO;
using XbrlImportAutofac = VELMELIN.Particles.ImportExport.XBRL.Import.Autofac.XbrlImportAutofacIntegration;
using IDdsRepository = VELMELIN.Particles.DDS.Repository.IDdsRepository;
using IDdsStructure = VELMELIN.Particles.DDS.Structure.IDdsStructure;
using IReport = VELMELIN.RTK.ReportRepository.IReport;
using IReportRepository = VELMELIN.Particles.ReportRepository.IReportRepository;
using XbrlCsvAutofac = VELMELIN.Particles.ImportExport.XbrlCsv.Import.Autofac.XbrlCsvImportAutofacExtension;

namespace VELMELIN.RTK.WPF.ImportExport.Models.Import.Net6;

public class XbrlCsvImporter : Net6ComponentIntegrator, IImporter
{
    /// <summary>
    /// Only its InstanceID is read during import, and this same object is what Import returns.
    /// </summary>
    private readonly IReport _report;
    public XbrlCsvImporter(IReport report, ILifetimeScope lifetimeScope) : base(lifetimeScope)
        => _report = report;
    private static Step PreparingImporterStep { get; } = new(nameof(PreparingImporterStep), "The XBRL-CSV importer is being prepared.", 1);
    private static Step PreparingData { get; } = new(nameof(PreparingData), "The data for the importer is being prepared.", 2);
    private static Step Importing { get; } = new(nameof(Importing), "The XBRL-CSV is being imported.", 3);
    private static Step ImportFinished { get; } = new(nameof(ImportFinished), "The XBRL-CSV import has been finalized.", 4);
    public override IEnumerable<Step> GetSteps() => new[] { PreparingImporterStep, PreparingData, Importing, ImportFinished };

    public IReport Import(string inputPath)
    {
        // Resolved from the outer scope before the child scope exists, because the XBRL
        // integration registration needs it as an argument.
        var database = LifetimeScope.Resolve<IDbConnection>();

        using var currentLifetimeScope = LifetimeScope.BeginLifetimeScope(
            builder =>
            {
                var xbrlCsvImportIntegration = XbrlCsvAutofac.AddXbrlCsvImport(GetContainerBuilderWithLogger(builder));
                // Both registration sets go onto the same builder, and the return value of the
                // second call is discarded.
                _ = XbrlImportAutofac.AddXbrlImportIntegration(xbrlCsvImportIntegration, database);
            }
        );

        RaiseOnNextStep(new OnNextStepEventArgument(null, PreparingImporterStep));
        var xbrlCsvImporter = currentLifetimeScope.Resolve<IXbrlCsvImporter>();

        RaiseOnNextStep(new OnNextStepEventArgument(PreparingImporterStep, PreparingData));
        var reportRepository = currentLifetimeScope.Resolve<IReportRepository>();
        // The importer writes into this freshly loaded report, not into _report.
        var report = reportRepository.GetReportById(_report.InstanceID);
        var ddsStructureRepositoryDictionary = currentLifetimeScope.Resolve<IDdsMappingUtility>().GetDdsMapping(report);

        RaiseOnNextStep(new OnNextStepEventArgument(PreparingData, Importing));
        // FileShare.ReadWrite lets the file be read while another process still has it open for
        // writing.
        using (var inputStream = File.Open(inputPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            xbrlCsvImporter.Import(report, ddsStructureRepositoryDictionary, inputStream);

        RaiseOnNextStep(new OnNextStepEventArgument(Importing, ImportFinished));
        RaiseOnNextStep(new OnNextStepEventArgument(ImportFinished, null));

        // The caller receives the constructor's report object, not the one loaded and filled
        // above.
        return _report;
    }
}
