/*
 * Builds the steps that save a single table: a data-correctness check on that table only, followed
 * by the save itself. Both steps are appended to a given orchestration, or to a fresh one from the
 * event bus, so they can extend an orchestration that already has steps. The check step gets the
 * orchestration's aborter, letting its handler abort when the user declines to continue. The
 * finish callbacks are handed to the save step as given.
 */
using System.Collections.Generic;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Components.Saving.EventBus.Events;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;

namespace VELMELIN.RTP.WPF.Components.Saving.EventBus.Orchestrations
{
    /// <summary>
    /// Creates orchestration that saves one table
    /// </summary>
    public class SaveTableOrchestrationBuilder : OrchestrationBuilder.IOrchestrationBuilder
    {
        #region Data

        private readonly IEventBus _eventBus;
        private readonly ITableManager _tableManager;
        private readonly IControlManager _controlManager;
        private readonly List<Helpers.OnFinishEventCallback> _onFinishHandlers;

        #endregion Data

        #region Construction

        public SaveTableOrchestrationBuilder(
            IEventBus eventBus,
            ITableManager tableManager,
            IControlManager controlManager,
            List<Helpers.OnFinishEventCallback> onFinishHandlers)
        {
            _eventBus = eventBus;
            _tableManager = tableManager;
            _controlManager = controlManager;
            _onFinishHandlers = onFinishHandlers;
        }

        #endregion Construction

        public IOrchestration Build()
        {
            // Starts from an empty orchestration created by the bus.
            return Build(_eventBus.CreateOrchestration());
        }

        /// <summary>
        /// Main method to build orchestration
        /// </summary>
        /// <param name="orchestrationToAppend">The orchestration to be modified</param>
        /// <returns>Orchestration that saves one tables</returns>
        public IOrchestration Build(IOrchestration orchestrationToAppend)
        {
            // Each step number is read just before its AddEvent; for example, on an orchestration
            // whose highest step is 3, the check goes to step 4.
            orchestrationToAppend.AddEvent<CheckTablesDataCorrectnessEvent>(
                orchestrationToAppend.HighestUsedStep + 1,
                new CheckTablesDataCorrectnessEvent(orchestrationToAppend.GetAborter(), new[] { _tableManager }));

            // Added after the check, so it gets a later step than validation.
            orchestrationToAppend.AddEvent<SaveTableEvent>(
                orchestrationToAppend.HighestUsedStep + 1,
                new SaveTableEvent(_tableManager, _controlManager, _onFinishHandlers));

            // Returns the same instance that was passed in, so callers can keep adding steps.
            return orchestrationToAppend;
        }
    }
}
