/*
 * Builds the orchestration for opening a container the user picks in a file dialog. The steps are:
 * show the dialog, unload the current container with its save prompt, open the database at the
 * chosen path, run the shared load steps, then open the reports selector. Steps are linked through
 * output objects. The dialog's output goes to OpenDatabaseFromFilePathEvent, and that event's
 * output goes to LoadContainerOrchiestrationBuilder. Each nested builder appends to the same
 * orchestration, so step numbers carry on from HighestUsedStep.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Components.FileDialogs.EventBus.Events;
using VELMELIN.RTP.WPF.Components.FileDialogs.EventBus.Events.Outputs;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Components.LoadingWindow.EventBus.Events;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.OrchestrationBuilder;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Orchestrations
{
    public class OpenExistingContainerOrchiestrationBuilder : IOrchestrationBuilder
    {
        private readonly IEventBus _eventBus;

        public OpenExistingContainerOrchiestrationBuilder(IEventBus eventBus)
        {
            _eventBus = eventBus;
        }

        public IOrchestration Build()
        {
            return Build(_eventBus.CreateOrchestration());
        }

        public IOrchestration Build(IOrchestration orchestrationToAppend)
        {
            var messageProvider = new ServiceLocatorHelper().MessageProvider;

            // The dialog comes before the unload steps. The current container is therefore still
            // loaded while the user chooses a file.
            var openFileDialogEvent = new OpenFileDialogEvent(messageProvider.GetMessageStructure("ContainerFile").Message, orchestrationToAppend.GetAborter());
            orchestrationToAppend.AddEvent<OpenFileDialogEvent>(orchestrationToAppend.HighestUsedStep + 1, openFileDialogEvent);
            
            // The unload builder appends to the orchestration it is given and returns it.
            // Reassigning the variable keeps the chain on the result.
            orchestrationToAppend = new UnloadCurrentContainerOrchestrationBuilder(_eventBus).Build(orchestrationToAppend);

            // The event holds the dialog's output object, which receives the chosen path when the
            // dialog step runs.
            var openDatabaseFromFilePathEvent = new OpenDatabaseFromFilePathEvent(openFileDialogEvent.EventOutput, orchestrationToAppend.GetAborter());
            orchestrationToAppend.AddEvent<LoadingWindowOpenEvent>(orchestrationToAppend.HighestUsedStep + 1, new LoadingWindowOpenEvent(messageProvider.GetMessageStructure("OpeningContainer").Message));
            orchestrationToAppend.AddEvent<OpenDatabaseFromFilePathEvent>(orchestrationToAppend.HighestUsedStep + 1, openDatabaseFromFilePathEvent);

            // The load steps are appended after the open step, so they work on the database that
            // step produces.
            var loadContainerOrchestration =new LoadContainerOrchiestrationBuilder(_eventBus, openDatabaseFromFilePathEvent.EventOutput).Build(orchestrationToAppend);

            // The reports selector opens last, after the loading window has closed and the command
            // buttons have been refreshed.
            loadContainerOrchestration.AddEvent<OpenReportsSelectorEvent>(loadContainerOrchestration.HighestUsedStep + 1, new OpenReportsSelectorEvent());

            return loadContainerOrchestration;
        }
    }
}
