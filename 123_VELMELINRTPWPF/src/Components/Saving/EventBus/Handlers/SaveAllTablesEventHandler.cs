/*
 * Saves every table when the event's input asks for it. The handler builds a save-all
 * orchestration with the shared bus and the event's finish callbacks, then runs it to completion.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.Saving.EventBus.Events;
using VELMELIN.RTP.WPF.Components.Saving.EventBus.Orchestrations;

namespace VELMELIN.RTP.WPF.Components.Saving.EventBus.Handlers
{
    /// <summary>
    /// Responsible for saving all tables
    /// </summary>
    public class SaveAllTablesEventHandler : EventHandlerBase, IEventHandler<SaveAllTablesEvent>
    {
        public SaveAllTablesEventHandler(IEventBus eventBus) : base(eventBus)
        {
        }

        /// <summary>
        /// Fires when SaveAllTablesEvent
        /// </summary>
        /// <param name="_event">SaveAllTablesEvent event data</param>
        public void Handle(SaveAllTablesEvent _event)
        {
            // With null input, or with ShouldSaveTables false, nothing is saved and no finish
            // callback fires.
            if (_event.Input != null && _event.Input.ShouldSaveTables)
            {
                var orchestrationBuilder = new SaveAllTablesOrchestrationBuilder(eventBus, _event.OnFinishEventHandlers);
                // No table managers are passed, so the builder uses all registered ones; GetResult
                // blocks the caller until the orchestration finishes.
                orchestrationBuilder.Build().Execute().GetAwaiter().GetResult();
            }
        }
    }
}
