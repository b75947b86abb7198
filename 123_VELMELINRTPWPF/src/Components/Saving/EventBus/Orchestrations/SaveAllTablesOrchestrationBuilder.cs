using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Components.Saving.EventBus.Events;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using CommonServiceLocator;

namespace VELMELIN.RTP.WPF.Components.Saving.EventBus.Orchestrations
{
    /// <summary>
    /// Creates orchestration that saves all tables
    /// </summary>
    internal class SaveAllTablesOrchestrationBuilder : OrchestrationBuilder.IOrchestrationBuilder
    {
        /// <summary>
        /// Set by each Build call; the completion callbacks fire only when the saved count reaches
        /// this value.
        /// </summary>
        private int tablesToSaveCount;
        private int savedTablesCount;
        private readonly IEventBus _eventBus;
        private readonly IEnumerable<Helpers.OnFinishEventCallback> _callbacks;
        private readonly IEnumerable<ITableManager> _tableManagers;

        public SaveAllTablesOrchestrationBuilder(IEventBus eventBus, IEnumerable<Helpers.OnFinishEventCallback> callbacks, IEnumerable<ITableManager> tableManagers = null)
        {
            _eventBus = eventBus;
            _callbacks = callbacks;
            _tableManagers = tableManagers;
        }

        /// <summary>
        /// Main method to build orchestration
        /// </summary>
        /// <returns>Orchestration that saves all tables</returns>
        public IOrchestration Build()
        {
            return Build(_eventBus.CreateOrchestration());
        }

        /// <summary>
        /// Appends the events that save all tables to the given orchestration
        /// </summary>
        /// <param name="orchestrationToAppend">The orchestration to be modified</param>
        /// <returns>Orchestration that saves all tables</returns>
        public IOrchestration Build(IOrchestration orchestrationToAppend)
        {
            var tableManagers = GetCurrentTableManagers();
            var controlManagers = ServiceLocator.Current.GetAllInstances<IControlManager>();

            // Counters reset on every Build, so a builder reused for a second orchestration starts
            // from zero. With three tables the callbacks fire on the third completed save.
            tablesToSaveCount = tableManagers.Count();
            savedTablesCount = 0;

            // The check goes in before any save step, so an abort from the user's answer happens
            // before any table is written.
            orchestrationToAppend.AddEvent<CheckTablesDataCorrectnessEvent>(
                orchestrationToAppend.HighestUsedStep + 1,
                new CheckTablesDataCorrectnessEvent(orchestrationToAppend.GetAborter(), tableManagers));

            foreach (var tableManager in tableManagers)
            {
                // Single throws if no control manager, or more than one, shares the table's key,
                // so each table needs exactly one matching control manager.
                var controlManagerForProviderTable = controlManagers.Single(cm => cm.Key == tableManager.Key);

                // Each table gets its own callback that only counts; the caller's callbacks are
                // held back until the last table is done.
                var callbacks = new List<Helpers.OnFinishEventCallback>
                {
                    (t, c) => IncreaseSavedTablesAndFireOnFinish(_callbacks, tableManager, controlManagerForProviderTable)
                };

                var eventData = new SaveTableEvent(tableManager, controlManagerForProviderTable, callbacks);

                orchestrationToAppend.AddEvent<SaveTableEvent>(
                    orchestrationToAppend.HighestUsedStep + 1,
                    eventData);
            }

            return orchestrationToAppend;
        }

        private IEnumerable<ITableManager> GetCurrentTableManagers()
        {
            // An empty or missing list means all registered table managers are saved, not none.
            if (_tableManagers == null || !_tableManagers.Any())
            {
                return ServiceLocator.Current.GetAllInstances<ITableManager>();
            }

            return _tableManagers;
        }

        /// <summary>
        /// Counts the saved table and fires the OnFinish callbacks once all tables are saved
        /// </summary>
        /// <param name="onFinishEventHandlers">OnFinish callbacks collection</param>
        /// <param name="tableManager">Element corresponding to currently saved table</param>
        /// <param name="controlManager">Control manager of the currently saved table</param>
        private void IncreaseSavedTablesAndFireOnFinish(IEnumerable<Helpers.OnFinishEventCallback> onFinishEventHandlers, ITableManager tableManager, IControlManager controlManager)
        {
            // Not synchronized, so the count is only reliable while save callbacks run one at a
            // time.
            savedTablesCount++;
            if (savedTablesCount == tablesToSaveCount)
            {
                // The callbacks receive the table and control manager of whichever save finished
                // last, not a summary of all tables.
                foreach (var onFinishEventHandler in onFinishEventHandlers)
                {
                    onFinishEventHandler(tableManager, controlManager);
                }
            }
        }
    }
}
