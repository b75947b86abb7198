/*
 * Writes a report to an XBRL-CSV file. Each export builds a child Autofac scope holding XBRL-CSV
 * and XBRL export services and a logger. It resolves the report builder from that scope and maps
 * the report and its DDS structures into the Particles model. It then streams the result to the
 * output path. Progress is announced by raising step transitions in a fixed four-step chain.
 */
using System.Collections.Generic;
using System.IO;
using Autofac;
using VELMELIN.DAL.Connector;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XBRL.Export.Autofac;
using VELMELIN.Particles.ImportExport.XbrlCsv.Export;
using VELMELIN.Particles.ImportExport.XbrlCsv.Export.Autofac;
using VELMELIN.Particles.ReportRepository;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.Export;
using VELMELIN.RTK.ImportExport.Notifications;
using VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.ImportExport.Models.Net6;
using Microsoft.Extensions.Logging;
using IReport = VELMELIN.RTK.ReportRepository.IReport;


namespace VELMELIN.RTK.WPF.ImportExport.Models.Export.Net6;

public class XbrlCsvExporter
    : Net6ComponentIntegrator, IExporter, INotificationProvider
{
    public XbrlCsvExporter(ILifetimeScope lifetimeScope) : base(lifetimeScope)
    {
    }

    public override IEnumerable<Step> GetSteps()
    {
        return new[] { PreparingExporterStep, PreparingData, Exporting, ExportFinished };
    }

    public void Export(IReport report, IReadOnlyDictionary<IDDSStructure, IDDSRepository> ddsStructures,
        string outputPath)
    {
        // Each notification names the step being left and the step being entered; null marks the
        // start, or the end in the final call.
        RaiseOnNextStep(new OnNextStepEventArgument(null, PreparingExporterStep));
        using ILifetimeScope container =
            LifetimeScope.BeginLifetimeScope(builder =>
                GetContainerBuilderWithLogger(builder).AddXbrlCsvExport().AddXbrlExport());
        // Resolved from the child scope, so the builder and its dependencies are released when the
        // scope is disposed at method end.
        IReportBuilder xbrlCsvExporter = container.Resolve<IReportBuilder>();

        RaiseOnNextStep(new OnNextStepEventArgument(PreparingExporterStep, PreparingData));

        // The report is mapped first because the DDS mapping takes the mapped report.
        Particles.ReportRepository.IReport reportMapped = MapReport(container, report);
        IReadOnlyDictionary<IDdsStructure, IDdsRepository> ddsStructuresMapped =
            MapDds(container, reportMapped, ddsStructures);

        RaiseOnNextStep(new OnNextStepEventArgument(PreparingData, Exporting));

        using FileStream fileStream = File.Open(outputPath, FileMode.Create);
        // FileMode.Create replaces any existing file. If export throws, no further step
        // notifications are raised.
        xbrlCsvExporter.Export(reportMapped, ddsStructuresMapped, fileStream);

        RaiseOnNextStep(new OnNextStepEventArgument(Exporting, ExportFinished));
        // The last transition, into null, signals that the whole process has ended.
        RaiseOnNextStep(new OnNextStepEventArgument(ExportFinished, null));
    }

    /// <summary>
    /// Third constructor argument numbers the steps 1 to 4 in the order Export raises them.
    /// </summary>
    private static Step PreparingExporterStep { get; } =
        new("PreparingExporterStep", "The XBRL-CSV exporter is being prepared.", 1);

    private static Step PreparingData { get; } =
        new("PreparingData", "The data for the exporter is being prepared.", 2);

    private static Step Exporting { get; } =
        new("Exporting", "The XBRL-CSV is being produced.", 3);

    private static Step ExportFinished { get; } =
        new("ExportFinished", "The XBRL-CSV export has been finalized.", 4);
}
