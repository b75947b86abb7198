/*
 * Validates one report and announces the results. Handle clears the previous results display on
 * the UI thread and activates the validation tab. It then times ValidateReport, logs the elapsed
 * time through log4net, and publishes a ValidationResultsUpdateEvent carrying the results
 * repository and docking manager. ValidateReport resolves the connection, rules repository and
 * report from service locators, then hands them to a new ReportValidator.
 */
namespace VELMELIN.RTP.WPF.Components.Validations.EventBus.Handlers
{
    using VELMELIN.Particles.ReportRepository;
    using VELMELIN.Particles.Validation.Engine;
    using VELMELIN.Particles.Validation.Engine.Repositories;
    using VELMELIN.Particles.Validation.Engine.Validators;
    using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
    using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
    using VELMELIN.RTP.WPF.Components.Validations.EventBus.Events;
    using VELMELIN.RTP.WPF.Components.Validations.EventBus.Handlers.Abstraction;
    using VELMELIN.RTP.WPF.Helpers;
    using Microsoft.Extensions.Logging;
    using CommonServiceLocator;
    using System;
    using System.Data;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using log4net;

    public class ValidateReportEventHandler : ValidationEventHandler, IEventHandler<ValidateReportEvent>
    {
        public ValidateReportEventHandler(IEventBus eventBus) : base(eventBus) { }

        public void Handle(ValidateReportEvent _event)
        {
            // Invoke waits for the clearing to finish, so old results are gone before validation
            // starts.
            Application.Current.Dispatcher.Invoke(() =>
            {
                ClearPreviousValidationResultsPresentation(_event.DockingManager);
            });
            SetValidationTabActive(_event.DockingManager);

            // The stopwatch times only ValidateReport, which runs on the calling thread.
            var stopwatch = Stopwatch.StartNew();

            IValidationResultsRepository validationResultsRepository = ValidateReport(_event.InstanceID);

            stopwatch.Stop();

            LogManager.GetLogger(typeof(ValidateReportEvent)).Info($"Report validation completed in {stopwatch.Elapsed}");

            // Publish event to indicate that validation is complete
            eventBus.PublishEvent(new ValidationResultsUpdateEvent(validationResultsRepository, _event.DockingManager));
        }

        /// <summary>
        /// Runs every enabled rule of the report with this instance id.
        /// </summary>
        internal IValidationResultsRepository ValidateReport(int instanceID)
        {
            ServiceLocatorHelper serviceLocatorHelper = new ServiceLocatorHelper();
            IDbConnection database = serviceLocatorHelper.GetInstance<IDbConnection>();

            IValidationRulesRepository rulesRepository = ServiceLocator.Current.GetInstance<IValidationRulesRepository>();
            // Single throws when no report, or more than one, has this instance id. In that case
            // Handle publishes no event.
            IReport report = serviceLocatorHelper.GetInstance<IReportRepository>().GetAllReports().Single(x => x.InstanceId == instanceID);

            // The as cast gives null when the created logger is not an ILogger<ReportValidator>.
            var logger = CreateLogger("ReportValidator") as ILogger<ReportValidator>;
            return ResolveIReportValidator(report, database, logger)
                .GetValidationResults(rulesRepository);
        }

        /// <summary>
        /// A new validator is built on each call, so no state carries over between validations.
        /// </summary>
        private IReportValidator ResolveIReportValidator(IReport report, IDbConnection database, ILogger<ReportValidator> logger)
            => new ReportValidator(report, database, logger);
    }
}
