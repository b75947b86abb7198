using Autofac;
using Microsoft.Extensions.Logging;
using VELMELIN.Particles.DDS.MappingUtility;
using VELMELIN.Particles.ProgressReporting;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.Notifications;
using VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments;
using IDdsRepository = VELMELIN.Particles.DDS.Repository.IDdsRepository;
using IDdsStructure = VELMELIN.Particles.DDS.Structure.IDdsStructure;
using IParticlesReport = VELMELIN.Particles.ReportRepository.IReport;
using IParticlesReportRepository = VELMELIN.Particles.ReportRepository.IReportRepository;
using IReport = VELMELIN.RTK.ReportRepository.IReport;

namespace VELMELIN.RTK.WPF.ImportExport.Models.Net6;

/// <summary>
/// Base of the importers and exporters that run the Particles (.NET 6) libraries for the program's
/// RTK reports: it maps the RTK report and tables to the Particles ones, and passes what the
/// libraries log on as the notification events.
/// </summary>
public abstract class Net6ComponentIntegrator : INotificationProvider
{
    protected Net6ComponentIntegrator(ILifetimeScope lifetimeScope) => LifetimeScope = lifetimeScope;

    /// <summary>
    /// The program's scope; each job opens its own child scope on it.
    /// </summary>
    protected ILifetimeScope LifetimeScope { get; }

    public event EventHandler<OnLoggingEventArgument> OnInfo;
    public event EventHandler<OnLoggingEventArgument> OnWarning;
    public event EventHandler<OnLoggingEventArgument> OnError;
    public event EventHandler<OnLoggingEventArgument> OnFatal;
    public event EventHandler<OnNextStepEventArgument> OnNextStep;
    public event EventHandler<OnStepProgressEventArgument> OnStepProgress;

    public abstract IEnumerable<Step> GetSteps();

    protected void RaiseOnNextStep(OnNextStepEventArgument argument) => OnNextStep?.Invoke(this, argument);

    /// <summary>
    /// Registers, in the child scope being built, the loggers the libraries take: their progress
    /// entries (Particles.ProgressReporting) become OnStepProgress (a count or a percentage) or
    /// OnInfo, their warnings, errors and critical entries OnWarning, OnError and OnFatal.
    /// </summary>
    protected ContainerBuilder GetContainerBuilderWithLogger(ContainerBuilder builder)
    {
        builder.RegisterInstance(new LoggerFactory(new[] { new NotificationLoggerProvider(this) })).As<ILoggerFactory>();
        builder.RegisterGeneric(typeof(Logger<>)).As(typeof(ILogger<>)).InstancePerLifetimeScope();
        return builder;
    }

    /// <summary>
    /// The Particles report stored under the RTK report's InstanceID.
    /// </summary>
    protected IParticlesReport MapReport(ILifetimeScope lifetimeScope, IReport report) =>
        lifetimeScope.Resolve<IParticlesReportRepository>().GetReportById(report.InstanceID);

    /// <summary>
    /// The Particles structures and repositories of the report's tables that are among the given
    /// RTK ones (the tables chosen in the wizard), matched by the table's database ID, which also
    /// names its data tables (T__ID__C).
    /// </summary>
    protected IReadOnlyDictionary<IDdsStructure, IDdsRepository> MapDds(ILifetimeScope lifetimeScope, IParticlesReport report,
        IReadOnlyDictionary<IDDSStructure, IDDSRepository> ddsStructures)
    {
        var tableIds = ddsStructures.Keys.Select(structure => structure.TableCode.ID).ToHashSet();

        return lifetimeScope.Resolve<IDdsMappingUtility>().GetDdsMapping(report)
            .Where(mapping => tableIds.Contains(Convert.ToInt32(mapping.Key.Table.ExternalCodes["DatabaseID"])))
            .ToDictionary(mapping => mapping.Key, mapping => mapping.Value);
    }

    private sealed class NotificationLoggerProvider(Net6ComponentIntegrator integrator) : ILoggerProvider
    {
        public ILogger CreateLogger(string categoryName) => new NotificationLogger(integrator);

        public void Dispose()
        {
        }
    }

    private sealed class NotificationLogger(Net6ComponentIntegrator integrator) : ILogger
    {
        public IDisposable BeginScope<TState>(TState state) where TState : notnull => null;

        /// <summary>
        /// Progress logged for debugging only (one entry per fact) is not passed on.
        /// </summary>
        public bool IsEnabled(LogLevel logLevel) => logLevel >= LogLevel.Information && logLevel != LogLevel.None;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            if (!IsEnabled(logLevel))
                return;

            var argument = new OnLoggingEventArgument(formatter(state, exception), exception);
            switch (state)
            {
                case CountProgress countProgress:
                    integrator.OnStepProgress?.Invoke(integrator, new OnStepProgressEventArgument(countProgress.Current, countProgress.Total));
                    break;
                case PercentageProgress percentageProgress:
                    integrator.OnStepProgress?.Invoke(integrator, new OnStepProgressEventArgument((int)percentageProgress.Percentage, 100));
                    break;
                case Progress:
                    integrator.OnInfo?.Invoke(integrator, argument);
                    break;
                default:
                    if (logLevel == LogLevel.Warning)
                        integrator.OnWarning?.Invoke(integrator, argument);
                    else if (logLevel == LogLevel.Error)
                        integrator.OnError?.Invoke(integrator, argument);
                    else if (logLevel == LogLevel.Critical)
                        integrator.OnFatal?.Invoke(integrator, argument);
                    break;
            }
        }
    }
}
