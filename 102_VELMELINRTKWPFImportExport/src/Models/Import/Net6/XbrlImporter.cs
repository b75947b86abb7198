/*
 * Imports an XBRL instance file into an existing report through the XBRL import integration,
 * raising four progress steps in order. The database connection comes from the outer scope and is
 * passed to the child scope's registration. The importer, the report repository and the DDS
 * mapping utility are all resolved from that child scope. The stored report is reloaded by
 * InstanceID, mapped to its DDS structures and then filled from the file stream.
 */
using Autofac;
using VELMELIN.Particles.DDS.MappingUtility;
using VELMELIN.Particles.ImportExport.XBRL.Import;
using VELMELIN.Particles.ImportExport.XBRL.Import.Autofac;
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

namespace VELMELIN.RTK.WPF.ImportExport.Models.Import.Net6;

internal class XbrlImporter : Net6ComponentIntegrator, IImporter
{
    /// <summary>
    /// Supplies only the InstanceID and is the object that Import returns.
    /// </summary>
    private readonly IReport _report;
    public XbrlImporter(IReport report, ILifetimeScope lifetimeScope) : base(lifetimeScope)
        => _report = report;
    private static Step PreparingImporterStep { get; } = new(nameof(PreparingImporterStep), "The XBRL importer is being prepared.", 1);
    private static Step PreparingData { get; } = new(nameof(PreparingData), "The data for the importer is being prepared.", 2);
    private static Step Importing { get; } = new(nameof(Importing), "The XBRL is being imported.", 3);
    private static Step ImportFinished { get; } = new(nameof(ImportFinished), "The XBRL import has been finalized.", 4);
    public override IEnumerable<Step> GetSteps() => new[] { PreparingImporterStep, PreparingData, Importing, ImportFinished };

    public IReport Import(string inputPath)
    {
        // Must be taken from the outer scope, because the child scope's registration needs it
        // while the scope is being built.
        var database = LifetimeScope.Resolve<IDbConnection>();

        using var currentLifetimeScope = LifetimeScope.BeginLifetimeScope(
            builder =>
            {
                // Unlike the XBRL-CSV importer, only the XBRL import integration is registered
                // here.
                _ = XbrlImportAutofac.AddXbrlImportIntegration(GetContainerBuilderWithLogger(builder), database);
            }
        );

        RaiseOnNextStep(new OnNextStepEventArgument(null, PreparingImporterStep));
        var xbrlImporter = currentLifetimeScope.Resolve<IXbrlImporter>();

        RaiseOnNextStep(new OnNextStepEventArgument(PreparingImporterStep, PreparingData));
        var reportRepository = currentLifetimeScope.Resolve<IReportRepository>();
        // The import targets this reloaded report, not _report.
        var report = reportRepository.GetReportById(_report.InstanceID);
        var ddsStructureRepositoryDictionary = currentLifetimeScope.Resolve<IDdsMappingUtility>().GetDdsMapping(report);

        RaiseOnNextStep(new OnNextStepEventArgument(PreparingData, Importing));
        // Read-only access with FileShare.ReadWrite lets the input be read while another process
        // holds it open.
        using (var inputStream = File.Open(inputPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            xbrlImporter.Import(report, ddsStructureRepositoryDictionary.Values, inputStream);

        RaiseOnNextStep(new OnNextStepEventArgument(Importing, ImportFinished));
        RaiseOnNextStep(new OnNextStepEventArgument(ImportFinished, null));

        // Returns the constructor's report rather than the reloaded one.
        return _report;
    }
}
