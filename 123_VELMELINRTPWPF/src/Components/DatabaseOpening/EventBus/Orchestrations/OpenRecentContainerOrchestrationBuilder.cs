/*
 * Builds the orchestration for reopening a container whose path is already known. The flow matches
 * the file-dialog flow without the dialog: unload the current container, open the database at the
 * given path, run the shared load steps, then open the reports selector. The path is put into a
 * FilePathEventOutput at build time, and that output is chained into the open event.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Components.FileDialogs.EventBus.Events.Outputs;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Components.LoadingWindow.EventBus.Events;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.OrchestrationBuilder;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Orchestrations
{
    public class OpenRecentContainerOrchestrationBuilder : IOrchestrationBuilder
    {
        private readonly IEventBus _eventBus;
        private readonly string _recentContainerPath;

        public OpenRecentContainerOrchestrationBuilder(IEventBus eventBus, string recentContainerPath)
        {
            _eventBus = eventBus;
            _recentContainerPath = recentContainerPath;
        }

        public IOrchestration Build()
        {
            return Build(_eventBus.CreateOrchestration());
        }

        public IOrchestration Build(IOrchestration orchestrationToAppend)
        {
            var messageProvider = new ServiceLocatorHelper().MessageProvider;

            // This output is filled at build time with the given path. It is the same output type
            // a file dialog step produces, so OpenDatabaseFromFilePathEvent accepts it unchanged.
            var filePathOutput = new FilePathEventOutput();
            filePathOutput.FilePath = _recentContainerPath;

            // The unload steps are appended first, so unsaved tables are handled and tabs are
            // closed before the other database is opened.
            orchestrationToAppend = new UnloadCurrentContainerOrchestrationBuilder(_eventBus).Build(orchestrationToAppend);

            var openDatabaseEvent = new OpenDatabaseFromFilePathEvent(filePathOutput, orchestrationToAppend.GetAborter());
            orchestrationToAppend.AddEvent<LoadingWindowOpenEvent>(orchestrationToAppend.HighestUsedStep + 1, new LoadingWindowOpenEvent(messageProvider.GetMessageStructure("OpeningContainer").Message));
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, openDatabaseEvent);

            // The open event's output is passed on as the load input, which chains the opened
            // database into the license check and the later steps.
            var loadContainerOrchestration = new LoadContainerOrchiestrationBuilder(_eventBus, openDatabaseEvent.EventOutput).Build(orchestrationToAppend);

            // The reports selector is appended after every load step, which makes it the final
            // step of this orchestration.
            loadContainerOrchestration.AddEvent(loadContainerOrchestration.HighestUsedStep + 1, new OpenReportsSelectorEvent());

            return loadContainerOrchestration;
        }
    }
}
