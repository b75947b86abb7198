/*
 * Builds the multi-step orchestration that creates a new container and appends it to a given
 * orchestration. Each step is added at one past the highest step used so far, so the steps run in
 * the order they are added. Loading-window events announce each phase. The create-container
 * window's EventOutput object is shared with later events, which read the path only after that
 * step has filled it in. The unload-container builder is spliced in before embedded containers are
 * read. The chosen database file is then copied and the copy is opened, and finally the
 * load-container builder appends its own steps, fed by the opened database's output.
 */
using VELMELIN.RTK.WPF.Messages;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Components.ContainerManagement.EventBus.Events;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Components.LoadingWindow.EventBus.Events;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.OrchestrationBuilder;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Orchestrations;

public class CreateNewContainerOrchestrationBuilder : IOrchestrationBuilder
{
    private readonly IEventBus _eventBus;

    public CreateNewContainerOrchestrationBuilder(
        IEventBus eventBus)
    {
        _eventBus = eventBus;
    }

    /// <summary>
    /// Starts from a fresh orchestration from the event bus, so the whole create flow can run on
    /// its own.
    /// </summary>
    public IOrchestration Build()
    {
        return Build(_eventBus.CreateOrchestration());
    }

    /// <summary>
    /// Returns the orchestration it was given, extended, so callers can chain further builders onto
    /// the same instance.
    /// </summary>
    public IOrchestration Build(IOrchestration orchestrationToAppend)
    {
        // Resolved once; every loading-window text in this flow comes from this provider.
        var messageProvider = new ServiceLocatorHelper().MessageProvider;

        orchestrationToAppend.AddEvent<LoadingWindowOpenEvent>(
           orchestrationToAppend.HighestUsedStep + 1,
           new LoadingWindowOpenEvent(messageProvider.GetMessageStructure("ReadingContainersForYourLicense").Message)); 
        
        // Prompt User to input the database path and output the container id to the next step.
        var openCreateNewContainerWindowEvent = new OpenCreateNewContainerWindowEvent(orchestrationToAppend.GetAborter());
        orchestrationToAppend.AddEvent<OpenCreateNewContainerWindowEvent>(
            orchestrationToAppend.HighestUsedStep + 1,
            openCreateNewContainerWindowEvent);

        orchestrationToAppend.AddEvent<LoadingWindowOpenEvent>(
            orchestrationToAppend.HighestUsedStep + 1,
            new LoadingWindowOpenEvent(messageProvider.GetMessageStructure("CheckingContainers").Message));

        // Close the current container (If there is one).
        orchestrationToAppend = new UnloadCurrentContainerOrchestrationBuilder(_eventBus)
            .Build(orchestrationToAppend);

        // The window's output object is handed over at build time, but its path holds a value only
        // after the window step has run.
        orchestrationToAppend.AddEvent<GetEmbededContainersByDatabaseCollectionEvent>(
            orchestrationToAppend.HighestUsedStep + 1,
            new GetEmbededContainersByDatabaseCollectionEvent(openCreateNewContainerWindowEvent.EventOutput, orchestrationToAppend.GetAborter()));

        orchestrationToAppend.AddEvent<LoadingWindowOpenEvent>(
            orchestrationToAppend.HighestUsedStep + 1,
            new LoadingWindowOpenEvent(messageProvider.GetMessageStructure("CopyingContainerToNewLocation").Message)); 

        // The copy step reads the path chosen in the window; its own output then becomes the input
        // of the open step below.
        var copyDatabaseFileEvent = new CopyDatabaseFileEvent(openCreateNewContainerWindowEvent.EventOutput);

        orchestrationToAppend.AddEvent<CopyDatabaseFileEvent>(
            orchestrationToAppend.HighestUsedStep + 1,
            copyDatabaseFileEvent);

        orchestrationToAppend.AddEvent<LoadingWindowOpenEvent>(
            orchestrationToAppend.HighestUsedStep + 1,
            new LoadingWindowOpenEvent(messageProvider.GetMessageStructure("OpeningNewContainer").Message));

        var openDatabaseFromFilePathEvent = new OpenDatabaseFromFilePathEvent(copyDatabaseFileEvent.EventOutput, orchestrationToAppend.GetAborter());
        orchestrationToAppend.AddEvent<OpenDatabaseFromFilePathEvent>(
            orchestrationToAppend.HighestUsedStep + 1,
            openDatabaseFromFilePathEvent);

        // Call the standard container opren orchestrator using the appending orchestrator.
        return new LoadContainerOrchiestrationBuilder(_eventBus, openDatabaseFromFilePathEvent.EventOutput)
            .Build(orchestrationToAppend);
    }
}
