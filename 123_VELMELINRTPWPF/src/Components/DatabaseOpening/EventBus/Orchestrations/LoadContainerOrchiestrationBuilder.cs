/*
 * Appends the steps that load an opened database onto an existing orchestration. Each step is
 * added at HighestUsedStep + 1, so the steps run after whatever is already there, in the order
 * they are added. The sequence is: license check, database collection lookup, embedded container
 * lookup, container load, database registration, validations, reports, disposal of an unregistered
 * database, closing the loading window and refreshing the command buttons. Progress messages for
 * the loading window are placed between these groups. Every event receives the same
 * DatabaseOutput. Events that need the database collection receive the output object of
 * GetDatabaseCollectionEvent.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Components.ContainerManagement.EventBus.Events;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events.Outputs;
using VELMELIN.RTP.WPF.Components.LoadingWindow.EventBus.Events;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.OrchestrationBuilder;
using VELMELIN.RTP.WPF.Event;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Orchestrations
{
    public class LoadContainerOrchiestrationBuilder : IOrchestrationBuilder
    {
        private readonly IEventBus _eventBus;
        /// <summary>
        /// This is the output object of the step that opened the database. The same object is
        /// handed to every event this builder creates.
        /// </summary>
        private readonly DatabaseOutput _orchestationInput;

        public LoadContainerOrchiestrationBuilder(IEventBus eventBus, DatabaseOutput orchestratonInput)
        {
            _eventBus = eventBus;
            _orchestationInput = orchestratonInput;
        }
        public IOrchestration Build()
        {
            // The parameterless overload starts a fresh orchestration from the bus and fills it
            // with the same steps.
            return Build(_eventBus.CreateOrchestration());
        }
        public IOrchestration Build(IOrchestration orchestrationToAppend)
        {
            var messageProvider = new ServiceLocatorHelper().MessageProvider;

            // The event is created before it is added, so that its EventOutput can be given to the
            // embedded-container and load events at build time.
            var getDatabaseCollectionEvent = new GetDatabaseCollectionEvent(_orchestationInput, orchestrationToAppend.GetAborter());

            orchestrationToAppend.AddEvent<LoadingWindowOpenEvent>(orchestrationToAppend.HighestUsedStep + 1, new LoadingWindowOpenEvent(messageProvider.GetMessageStructure("VerifingLicenseAgainstContainer").Message));
            // The license check comes right after the first progress message. If it aborts, none
            // of the loading steps below have run yet.
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, new CheckContainerAgainstLicenseEvent(_orchestationInput, orchestrationToAppend.GetAborter()));
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, getDatabaseCollectionEvent);
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, new GetEmbededContainersByDatabaseEvent(_orchestationInput, getDatabaseCollectionEvent.EventOutput, orchestrationToAppend.GetAborter()));

            orchestrationToAppend.AddEvent<LoadingWindowOpenEvent>(orchestrationToAppend.HighestUsedStep + 1, new LoadingWindowOpenEvent(messageProvider.GetMessageStructure("LoadingContainer").Message));
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, new LoadNewContainerEvent(_orchestationInput, getDatabaseCollectionEvent.EventOutput, orchestrationToAppend.GetAborter()));

            orchestrationToAppend.AddEvent<LoadingWindowOpenEvent>(orchestrationToAppend.HighestUsedStep + 1, new LoadingWindowOpenEvent(messageProvider.GetMessageStructure("LoadingValidations").Message));
            // Registration has to come before LoadDatabaseErrorEvent. That handler disposes any
            // database that is not the registered instance, so registering first keeps the
            // database open on the normal path.
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, new RegisterDatabaseEvent(_orchestationInput));
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, new LoadValidationsEvent(_orchestationInput));

            orchestrationToAppend.AddEvent<LoadingWindowOpenEvent>(orchestrationToAppend.HighestUsedStep + 1, new LoadingWindowOpenEvent(messageProvider.GetMessageStructure("LoadingReports").Message));
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, new LoadReportsEvent(_orchestationInput));
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, new LoadDatabaseErrorEvent(_orchestationInput));

            // The loading window is closed only after all loading steps, because each group above
            // reopens it with a new message.
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, new LoadingWindowCloseEvent(true));

            // The command buttons are refreshed last, so their availability reflects the newly
            // loaded container.
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, new UpdateCommandButtonsCanExecuteEvent());
            

            return orchestrationToAppend;
        }
    }
}
