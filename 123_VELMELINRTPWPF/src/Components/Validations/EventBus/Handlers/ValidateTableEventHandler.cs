namespace VELMELIN.RTP.WPF.Components.Validations.EventBus.Handlers
{
    using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
    using VELMELIN.Particles.ReportRepository;
    using VELMELIN.Particles.Validation.Engine.Repositories;
    using VELMELIN.Particles.Validation.Engine.Validators;
    using VELMELIN.RTK.ViewStructure;
    using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
    using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
    using VELMELIN.RTP.WPF.Components.Validations.EventBus.Events;
    using VELMELIN.RTP.WPF.Components.Validations.EventBus.Handlers.Abstraction;
    using VELMELIN.RTP.WPF.Helpers;
    using VELMELIN.RTP.WPF.Helpers.Interfaces;
    using Microsoft.Extensions.Logging;
    using CommonServiceLocator;
    using System.Data;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using log4net;
    using ITableRepository = VELMELIN.DPM.DTO.Repository.ITableRepository;

    /// <summary>
    /// Runs the rules of one open table of a report, as ValidateReportEventHandler runs a report's,
    /// and publishes the results.
    /// </summary>
    public class ValidateTableEventHandler : ValidationEventHandler, IEventHandler<ValidateTableEvent>
    {
        public ValidateTableEventHandler(IEventBus eventBus) : base(eventBus) { }

        public void Handle(ValidateTableEvent _event)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                ClearPreviousValidationResultsPresentation(_event.DockingManager);
            });
            SetValidationTabActive(_event.DockingManager);

            var stopwatch = Stopwatch.StartNew();

            IValidationResultsRepository validationResultsRepository = ValidateTable(_event.TableManager);

            stopwatch.Stop();

            LogManager.GetLogger(typeof(ValidateTableEvent)).Info($"Table validation completed in {stopwatch.Elapsed}");

            eventBus.PublishEvent(new ValidationResultsUpdateEvent(validationResultsRepository, _event.DockingManager));
        }

        /// <summary>
        /// Validates the table of the table manager in its report.
        /// </summary>
        public IValidationResultsRepository ValidateTable(ITableManager tableManager)
        {
            ServiceLocatorHelper serviceLocatorHelper = new ServiceLocatorHelper();
            IDbConnection database = serviceLocatorHelper.GetInstance<IDbConnection>();

            IValidationRulesRepository rulesRepository = ServiceLocator.Current.GetInstance<IValidationRulesRepository>();
            IReport report = serviceLocatorHelper.GetInstance<IReportRepository>().GetAllReports().Single(x => x.InstanceId == tableManager.TableStructure.InstanceID);
            TableCode tableCode = GetTableCode(serviceLocatorHelper.GetInstance<ITableRepository>(), tableManager.TableCode);

            var logger = CreateLogger("TableValidator") as ILogger<TableValidator>;

            return new TableValidator(report, tableCode, database, logger).GetValidationResults(rulesRepository);
        }

        /// <summary>
        /// The rules name the table by the code of the Particles model. The view structure's code
        /// is that code with its spaces as underscores ("T 01.01" is "T_01.01").
        /// </summary>
        private TableCode GetTableCode(ITableRepository tableRepository, ICode code)
        {
            return tableRepository.GetAll()
                .Select(x => x.TableCode)
                .Single(x => x.BusinessCode.Replace(" ", "_") == code.TableCode
                    && x.TaxonomyCode.BusinessCode == code.TaxonomyCode
                    && x.TaxonomyCode.Version == code.TaxonomyVersion);
        }
    }
}
