/*
 * Appends the steps that unload the current container. The steps are: show a loading message, ask
 * whether to save unsaved tables, save according to the answer, close all table tabs, unload the
 * container and refresh the command buttons. Both open builders run these steps before opening
 * another database.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Components.LoadingWindow.EventBus.Events;
using VELMELIN.RTP.WPF.Components.Saving.EventBus.Events;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.OrchestrationBuilder;
using VELMELIN.RTP.WPF.Event;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Orchestrations
{
    public class UnloadCurrentContainerOrchestrationBuilder:IOrchestrationBuilder
    {
        private readonly IEventBus _eventBus;

        public UnloadCurrentContainerOrchestrationBuilder(IEventBus eventBus)
        {
            _eventBus = eventBus;
        }

        public IOrchestration Build()
        {
            return Build(_eventBus.CreateOrchestration());
        }

        public IOrchestration Build(IOrchestration orchestrationToAppend)
        {
            orchestrationToAppend.AddEvent<LoadingWindowOpenEvent>(orchestrationToAppend.HighestUsedStep+1, new LoadingWindowOpenEvent(new ServiceLocatorHelper().MessageProvider.GetMessageStructure("UnloadingContainer").Message));

            // The Output of this event is given to SaveAllTablesEvent at build time.
            // ShouldSaveTables is set only when the prompt runs, so the save step reads the user's
            // answer.
            var ensureAllSavedEvent = new EnsureAllTablesSavedEvent(orchestrationToAppend.GetAborter());
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, ensureAllSavedEvent);
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, new SaveAllTablesEvent(null, ensureAllSavedEvent.Output));

            // Tabs are closed only after the save step, so changes are written while the tables
            // are still open. Closing also publishes a TabClosingEvent for each tab.
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, new CloseAllTabsEvent());
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, new UnloadCurrentContainerEvent());
            // The command buttons are refreshed after unloading, so their availability reflects
            // that no container is loaded.
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, new UpdateCommandButtonsCanExecuteEvent());

            return orchestrationToAppend;
        }
    }
}
