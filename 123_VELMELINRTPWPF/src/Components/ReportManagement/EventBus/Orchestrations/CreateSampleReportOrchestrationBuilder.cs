/*
 * Builds the event sequence that creates a sample report. The sequence is a loading window
 * opening, the sample generation, the loading window closing, then the reports selector opening.
 * The steps can start a new orchestration or be added after the steps of one that already exists.
 * The generation configuration is stored at construction and put into the generation event when
 * Build runs.
 */
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Components.LoadingWindow.EventBus.Events;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.OrchestrationBuilder;
using VELMELIN.RTP.WPF.SharedEvents;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;

namespace VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Orchestrations
{
    public class CreateSampleReportOrchestrationBuilder : IOrchestrationBuilder
    {
        private readonly IEventBus _eventBus;
        private readonly IReportGenerationConfiguration _reportGenerationConfiguration;
        public CreateSampleReportOrchestrationBuilder(IEventBus eventBus, IReportGenerationConfiguration reportGenerationConfiguration)
        {
            _eventBus = eventBus;
            _reportGenerationConfiguration = reportGenerationConfiguration;
        }
        public IOrchestration Build()
        {
            return Build(_eventBus.CreateOrchestration());
        }

        /// <summary>
        /// Each event is added at one past HighestUsedStep, read just before that event is added,
        /// so the four events come after any steps already in the given orchestration.
        /// </summary>
        public IOrchestration Build(IOrchestration orchestrationToAppend)
        {
            // The loading message is looked up when Build runs and is stored in the open event.
            var messageProvider = new ServiceLocatorHelper().MessageProvider;
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, new LoadingWindowOpenEvent(messageProvider.GetMessageStructure("GeneratingSampleReport").Message));
            var sampleReportEvent = new CreateSampleReportEvent(_reportGenerationConfiguration);
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, sampleReportEvent);
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, new LoadingWindowCloseEvent(true));
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, new OpenReportsSelectorEvent());
            return orchestrationToAppend;
        }
    }
}
