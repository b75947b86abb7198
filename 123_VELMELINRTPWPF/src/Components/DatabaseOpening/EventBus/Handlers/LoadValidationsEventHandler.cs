/*
 * Replaces any registered validation rules repository with a new one. The new repository is built
 * over the Sqlite connection and the validation schema name stored by the container-loading step.
 * The rules are then read once, straight away.
 */
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.ReportRepository;
using VELMELIN.Particles.Validation.Engine.Helpers;
using VELMELIN.Particles.Validation.Engine.Repositories;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Handlers
{
    public class LoadValidationsEventHandler : EventHandlerBase,
        IEventHandler<LoadValidationsEvent>
    {
        public LoadValidationsEventHandler(IEventBus eventBus)
            :base(eventBus)
        {}

        public void Handle(LoadValidationsEvent _event)
        {
            RegisterValidationRuleProvider(_event.DatabaseInput);
        }

        private void RegisterValidationRuleProvider(Events.Outputs.DatabaseOutput databases)
        {
            var srlHelper = new ServiceLocatorHelper();

            // Unregistering first means that reopening a container replaces the previous
            // repository instead of keeping it.
            if (srlHelper.IsRegistered<IValidationRulesRepository>())
            {
                srlHelper.Unregister<IValidationRulesRepository>();
            }

            // Both dependencies are resolved now, outside the factory, so the factory closure
            // captures these exact instances.
            ITableRepository rep = srlHelper.GetInstance<ITableRepository>();
            IReportRepository reportRepository = srlHelper.GetInstance<IReportRepository>();

            srlHelper.Register<IValidationRulesRepository>(() =>
            {
                return new ValidationRulesRepository(databases.Net6Database, databases.ValidationDatabaseName, rep, reportRepository, new MissingTableHelper());
            });

            // Resolving it runs the factory above. The rules are then read during opening, and the
            // returned value is not kept here.
            var validationRulesRepository = srlHelper.GetInstance<IValidationRulesRepository>();

            validationRulesRepository.GetValidationRules();
        }
    }
}
