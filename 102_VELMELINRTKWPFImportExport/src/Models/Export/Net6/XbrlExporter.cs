/*
 * Writes a report to an XBRL file for the filing indicators chosen by the caller. Each export
 * opens a child Autofac scope with the XBRL export services and a logger, and resolves the
 * exporter there. It maps the report, its DDS structures and the chosen indicators from the RTK
 * model into the Particles model, then writes to the output path. Progress runs through the same
 * four-step chain of transitions as the CSV exporter. Unlike that one, it passes only the DDS
 * repositories and the mapped indicators to the exporter.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autofac;
using VELMELIN.DAL.Connector;
using VELMELIN.DPM.DTO.Model;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.FilingIndicatorRepository;
using VELMELIN.Particles.ImportExport.XBRL.Export;
using VELMELIN.Particles.ImportExport.XBRL.Export.Autofac;
using VELMELIN.Particles.ReportRepository;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.FilingIndicatorRepository;
using VELMELIN.RTK.ImportExport.Export;
using VELMELIN.RTK.ImportExport.Notifications;
using VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.ImportExport.Models.Net6;
using Microsoft.Extensions.Logging;
using IReport = VELMELIN.RTK.ReportRepository.IReport;
using IFilingIndicator = VELMELIN.Particles.FilingIndicatorRepository.IFilingIndicator;


namespace VELMELIN.RTK.WPF.ImportExport.Models.Export.Net6;

internal class XbrlExporter : Net6ComponentIntegrator, IExporter, INotificationProvider
{
    /// <summary>
    /// Supplied at construction and mapped on each Export call, so they must belong to the report
    /// being exported.
    /// </summary>
    private readonly IEnumerable<RTK.FilingIndicatorRepository.IFilingIndicator> _selectedFilingIndicators;

    public XbrlExporter(ILifetimeScope lifetimeScope,
        IEnumerable<RTK.FilingIndicatorRepository.IFilingIndicator> selectedFilingIndicators) :
        base(lifetimeScope)
    {
        _selectedFilingIndicators = selectedFilingIndicators;
    }

    public override IEnumerable<Step> GetSteps()
    {
        return new[] { PreparingExporterStep, PreparingData, Exporting, ExportFinished };
    }

    public void Export(IReport report, IReadOnlyDictionary<IDDSStructure, IDDSRepository> ddsStructures,
        string outputPath)
    {
        // Transitions go from previous to next step, starting from null.
        RaiseOnNextStep(new OnNextStepEventArgument(null, PreparingExporterStep));
        using ILifetimeScope container =
            LifetimeScope.BeginLifetimeScope(builder => GetContainerBuilderWithLogger(builder).AddXbrlExport());

        // Lives only as long as the scope, which is disposed when Export returns.
        IXbrlExporter xbrlExporter = container.Resolve<IXbrlExporter>();

        RaiseOnNextStep(new OnNextStepEventArgument(PreparingExporterStep, PreparingData));

        Particles.ReportRepository.IReport reportMapped = MapReport(container, report);
        IReadOnlyDictionary<IDdsStructure, IDdsRepository> ddsStructuresMapped =
            MapDds(container, reportMapped, ddsStructures);
        // Indicator mapping needs the mapped report to look up its filing tables in the Particles
        // repository.
        IEnumerable<IFilingIndicator> filingIndicatorsMapped =
            MapFilingIndicators(container, reportMapped, _selectedFilingIndicators);

        RaiseOnNextStep(new OnNextStepEventArgument(PreparingData, Exporting));

        using FileStream fileStream = File.Open(outputPath, FileMode.Create);
        // Only the repository values are passed; the structure keys are used just in the mapping
        // step.
        xbrlExporter.Export(ddsStructuresMapped.Values, filingIndicatorsMapped, reportMapped, fileStream);

        RaiseOnNextStep(new OnNextStepEventArgument(Exporting, ExportFinished));
        // Moving from ExportFinished into null tells listeners the process is over.
        RaiseOnNextStep(new OnNextStepEventArgument(ExportFinished, null));
    }

    private IEnumerable<IFilingIndicator> MapFilingIndicators(ILifetimeScope container,
        Particles.ReportRepository.IReport report,
        IEnumerable<RTK.FilingIndicatorRepository.IFilingIndicator> selectedFilingIndicators)
    {
        // Keyed by table business code, in the RTK model's form of it (its spaces as underscores).
        // ToDictionary throws if two different tables share a code.
        Dictionary<string, ITable> filingTables = container
            .Resolve<Particles.FilingIndicatorRepository.IFilingIndicatorRepository>()
            .GetFilingIndicatorsForReport(report).Select(x => x.Table).Distinct()
            .ToDictionary(x => x.TableCode.BusinessCode.Replace(" ", "_"), x => x);

        List<IFilingIndicator> mappedIndicators = new();
        // Each selected indicator keeps its reported and filed flags and is bound to the Particles
        // table with the same code. A table code "A_1" matches business code "A 1". A code that is
        // not among the report's filing tables makes the indexer throw KeyNotFoundException.
        foreach (RTK.FilingIndicatorRepository.IFilingIndicator selectedIndicator in selectedFilingIndicators)
            mappedIndicators.Add(new Particles.FilingIndicatorRepository.FilingIndicator(selectedIndicator.IsReported,
                selectedIndicator.IsFiled, filingTables[selectedIndicator.Table.Code.ConceptCode], report));

        // Output keeps the order of the selected indicators.
        return mappedIndicators;
    }

    private static Step PreparingExporterStep { get; } =
        new("PreparingExporterStep", "The XBRL exporter is being prepared.", 1);

    private static Step PreparingData { get; } =
        new("PreparingData", "The data for the exporter is being prepared.", 2);

    private static Step Exporting { get; } =
        new("Exporting", "The XBRL is being produced.", 3);

    private static Step ExportFinished { get; } =
        new("ExportFinished", "The XBRL export has been finalized.", 4);
}
