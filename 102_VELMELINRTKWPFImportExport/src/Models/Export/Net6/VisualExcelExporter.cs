/*
 * Writes a report and its DDS structures to a Visual Excel workbook, then resaves the written file
 * when Excel is present on the machine. It follows the same four-step sequence as the other
 * exporters. A child scope with the Visual Excel export registrations supplies the exporter and
 * the mapped data, and that scope is disposed when Export returns.
 */
using System.IO;
using Autofac;
using VELMELIN.Particles.DDS.MappingUtility;
using VELMELIN.Particles.ImportExport.VisualExcel.Export;
using VELMELIN.Particles.ImportExport.VisualExcel.Export.Autofac;
using VELMELIN.Particles.ReportRepository;
using VELMELIN.RTK.DDS.MappingUtility;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.Export;
using VELMELIN.RTK.ImportExport.Notifications;
using VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments;
using VELMELIN.RTK.WPF.ImportExport.Models.Net6;
using VELMELIN.RTK.WPF.ImportExport.Helpers;
using VisualExcelAutofac = VELMELIN.Particles.ImportExport.VisualExcel.Export.Autofac.VisualExcelExporterAutofacExtension;
using IDdsStructureModel = VELMELIN.RTK.DDS.Structure.Model.IDDSStructure;
using IReportModel = VELMELIN.RTK.ReportRepository.IReport;

namespace VELMELIN.RTK.WPF.ImportExport.Models.Export.Net6;

internal class VisualExcelExporter : Net6ComponentIntegrator, IExporter
{
    public VisualExcelExporter(ILifetimeScope lifetimeScope) : base(lifetimeScope) { }

    public void Export(IReportModel report, IReadOnlyDictionary<IDdsStructureModel, IDDSRepository> ddsStructures, string outputPath)
    {
        // Registrations added here exist only in this child scope, which is disposed at the end of
        // Export.
        using var currentLifetimeScope = LifetimeScope.BeginLifetimeScope(builder => VisualExcelAutofac.AddVisualExcelExport(GetContainerBuilderWithLogger(builder)));
        RaiseOnNextStep(new OnNextStepEventArgument(null, PreparingExporterStep));
        var visualExcelExporter = currentLifetimeScope.Resolve<IVisualExcelExporter>();

        RaiseOnNextStep(new OnNextStepEventArgument(PreparingExporterStep, PreparingData));
        var mappedReport = MapReport(currentLifetimeScope, report);
        var mappedDds = MapDds(currentLifetimeScope, mappedReport, ddsStructures);

        RaiseOnNextStep(new OnNextStepEventArgument(PreparingData, Exporting));
        using (var outputStream = File.Open(outputPath, FileMode.Create))
            visualExcelExporter.Export(mappedReport, mappedDds, outputStream);


        // The resave runs only after the output stream has been closed, so the file is no longer
        // held open. If Excel is missing, the file is left as written.
        var excelResaver = new ExcelResaver();
        if (excelResaver.IsExcelInstalled())
        {
            excelResaver.ResaveXlsx(outputPath);
        }

        // Progress reaches the finishing step only after the optional resave has completed.
        RaiseOnNextStep(new OnNextStepEventArgument(Exporting, ExportFinished));
        RaiseOnNextStep(new OnNextStepEventArgument(ExportFinished, null));
    }

    /// <summary>
    /// Indexes 1 to 4 fix the order reported to listeners and returned by GetSteps.
    /// </summary>
    private static Step PreparingExporterStep { get; } = new(nameof(PreparingExporterStep), "The Visual Excel exporter is being prepared.", 1);
    private static Step PreparingData { get; } = new(nameof(PreparingData), "The data for the exporter is being prepared.", 2);
    private static Step Exporting { get; } = new(nameof(Exporting), "The Visual Excel is being produced.", 3);
    private static Step ExportFinished { get; } = new(nameof(ExportFinished), "The Visual Excel export has been finalized.", 4);

    public override IEnumerable<Step> GetSteps() => new[] { PreparingExporterStep, PreparingData, Exporting, ExportFinished };
}
