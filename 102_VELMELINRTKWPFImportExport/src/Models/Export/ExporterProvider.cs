/*
 * Picks the exporter for a chosen file format and asks the user where to save the output,
 * reporting progress through the same step events the exporters use. ExporterForType wraps
 * exporter construction in a single PrepareExportStep. LocationForType shows a Windows Forms save
 * dialog. Both accept only VisualExcel, DPL, XBRL and XBRLCSV.
 */
using Autofac;
using VELMELIN.RTK.ImportExport.Export;
using VELMELIN.RTK.ImportExport.Notifications;
using VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments;
using VELMELIN.RTK.WPF.ImportExport.Interfaces;
using VELMELIN.RTK.WPF.ImportExport.Models.Export.Net6;
using VELMELIN.RTK.FilingIndicatorRepository;
using VELMELIN.RTK.ReportRepository;
using System.Windows.Forms;

namespace VELMELIN.RTK.WPF.ImportExport.Models.Export;

public class ExporterProvider : INotificationProvider
{
    public ExporterProvider() { }
    
    /// <summary>
    /// Begins a plain child scope of the container; the report argument is not used, and the caller
    /// owns disposing the returned scope.
    /// </summary>
    public static ILifetimeScope ExporterLifetimeScope(IContainer container, IReport report) =>
        container.BeginLifetimeScope();

    public IExporter ExporterForType(IFileFormat fileFormat, IEnumerable<IFilingIndicator> selectedIndicators, ILifetimeScope lifetimeScope)
    {
        OnNextStep?.Invoke(this, new OnNextStepEventArgument(null, new PrepareExportStep()));
        // An unsupported format yields null, yet both step events are still raised, so callers
        // must check the result.
        var exporter = fileFormat.Type switch
        {
            FormatType.VisualExcel => (IExporter)new VisualExcelExporter(lifetimeScope),
            FormatType.DPL => new DplExcelExporter(lifetimeScope),
            FormatType.XBRL => new XbrlExporter(lifetimeScope, selectedIndicators),
            FormatType.XBRLCSV => new XbrlCsvExporter(lifetimeScope),
            _ => null,
        };
        // Closes the preparation step by moving to an unnamed step with index 1.
        OnNextStep?.Invoke(this, new OnNextStepEventArgument(new PrepareExportStep(), new Step(string.Empty, string.Empty, 1)));
        return exporter;
    }

    public static string LocationForType(IFileFormat fileFormat, IReport report)
    {
        if (fileFormat.Type is not (FormatType.VisualExcel or FormatType.DPL or FormatType.XBRL or FormatType.XBRLCSV))
            return null;

        // The filter uses the dialog's "description|pattern" form; for example, FullName "Excel"
        // with extensions "*.xlsx" gives "Excel|*.xlsx".
        var dialogFilter = fileFormat.FullName + "|" + fileFormat.FileExtensions;

        var saveDialog = new SaveFileDialog()
        {
            Filter = dialogFilter,
            FileName = report.Name
        };
        // Cancelling returns null, the same result as an unsupported format.
        if (saveDialog.ShowDialog() == DialogResult.OK)
            return saveDialog.FileName;
        return null;
    }

    public IEnumerable<Step> GetSteps() => new[] { new PrepareExportStep() };

    /// <summary>
    /// The four logging events have empty accessors, so subscriptions are dropped and these events
    /// can never reach a handler.
    /// </summary>
    public event EventHandler<OnLoggingEventArgument> OnInfo
    {
        add { }
        remove { }
    }
    public event EventHandler<OnLoggingEventArgument> OnWarning
    {
        add { }
        remove { }
    }
    public event EventHandler<OnLoggingEventArgument> OnError
    {
        add { }
        remove { }
    }
    public event EventHandler<OnLoggingEventArgument> OnFatal
    {
        add { }
        remove { }
    }

    public event EventHandler<OnNextStepEventArgument> OnNextStep;
    public event EventHandler<OnStepProgressEventArgument> OnStepProgress;

    public class PrepareExportStep : Step
    {
        public PrepareExportStep() : base("ExporterProvider", "Preparing export.", 0) { }
    }
}
