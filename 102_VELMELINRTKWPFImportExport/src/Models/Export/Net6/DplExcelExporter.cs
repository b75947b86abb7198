/*
 * Writes a report and its DDS structures to a Datapoint List file, raising four progress steps in
 * order. A child lifetime scope is built from the Datapoint List exporter registrations plus the
 * base class's logger builder. That scope supplies the exporter and the mapped report and DDS
 * data, and it is disposed when Export returns.
 */
using System.IO; 
using Autofac;
using VELMELIN.Particles.DDS.MappingUtility;
using VELMELIN.Particles.ImportExport.DatapointList.Export;
using VELMELIN.Particles.ImportExport.DatapointList.Export.Autofac;
using VELMELIN.Particles.ReportRepository;
using VELMELIN.RTK.DDS.MappingUtility;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.ImportExport.Export;
using VELMELIN.RTK.ImportExport.Notifications;
using VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments;
using VELMELIN.RTK.WPF.ImportExport.Models.Net6;
using DplAutofac = VELMELIN.Particles.ImportExport.DatapointList.Export.Autofac.DatapointListExporterAutofacIntegration;
using IDdsStructureModel = VELMELIN.RTK.DDS.Structure.Model.IDDSStructure;
using IReportModel = VELMELIN.RTK.ReportRepository.IReport;

namespace VELMELIN.RTK.WPF.ImportExport.Models.Export.Net6;

internal class DplExcelExporter : Net6ComponentIntegrator, IExporter
{
    public DplExcelExporter(ILifetimeScope lifetimeScope) : base(lifetimeScope) { }

    public void Export(IReportModel report, IReadOnlyDictionary<IDdsStructureModel, IDDSRepository> ddsStructures, string outputPath)
    {
        // The child scope lives until the end of Export, so nothing resolved from it should be
        // kept after the call.
        using var currentLifetimeScope = LifetimeScope.BeginLifetimeScope(builder => DplAutofac.AddDatapointListExporterIntegration(GetContainerBuilderWithLogger(builder)));
        RaiseOnNextStep(new OnNextStepEventArgument(null, PreparingExporterStep));
        var dplExporter = currentLifetimeScope.Resolve<IDatapointListExporter>();

        RaiseOnNextStep(new OnNextStepEventArgument(PreparingExporterStep, PreparingData));
        // The report is mapped first because MapDds takes the mapped report as an input.
        var mappedReport = MapReport(currentLifetimeScope, report);
        var mappedDds = MapDds(currentLifetimeScope, mappedReport, ddsStructures);

        RaiseOnNextStep(new OnNextStepEventArgument(PreparingData, Exporting));
        // FileMode.Create overwrites any existing file at outputPath, and the stream is closed
        // before the finishing steps are raised.
        using (var outputStream = File.Open(outputPath, FileMode.Create))
            dplExporter.Export(mappedReport, mappedDds.Values, outputStream);

        RaiseOnNextStep(new OnNextStepEventArgument(Exporting, ExportFinished));
        // A transition to null tells listeners that no step follows.
        RaiseOnNextStep(new OnNextStepEventArgument(ExportFinished, null));
    }

    /// <summary>
    /// Indexes 1 to 4 give the order in which the steps are raised and listed by GetSteps.
    /// </summary>
    private static Step PreparingExporterStep { get; } = new(nameof(PreparingExporterStep), "The Datapoint List exporter is being prepared.", 1);
    private static Step PreparingData { get; } = new(nameof(PreparingData), "The data for the exporter is being prepared.", 2);
    private static Step Exporting { get; } = new(nameof(Exporting), "The Datapoint List is being produced.", 3);
    private static Step ExportFinished { get; } = new(nameof(ExportFinished), "The Datapoint List export has been finalized.", 4);

    public override IEnumerable<Step> GetSteps() => new[] { PreparingExporterStep, PreparingData, Exporting, ExportFinished };
}
