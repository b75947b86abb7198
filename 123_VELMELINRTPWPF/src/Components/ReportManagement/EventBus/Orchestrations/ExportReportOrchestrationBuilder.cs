/*
 * Builds the export sequence: make sure all tables are saved, save them if needed, then export.
 * Steps are added after any steps already in the given orchestration. The save step is tied to the
 * check step through that step's output object.
 */
using VELMELIN.RTP.WPF.OrchestrationBuilder;
using VELMELIN.RTP.WPF.SharedEvents;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Components.Saving.EventBus.Events;

namespace VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Orchestrations
{
    internal class ExportReportOrchestrationBuilder : IOrchestrationBuilder
    {
        private readonly IEventBus _eventBus;
        private readonly IReport _report;
        /// <summary>
        /// With the default null report, a null report is passed on in the export event.
        /// </summary>
        public ExportReportOrchestrationBuilder(IEventBus eventBus, IReport report = null)
        {
            _eventBus = eventBus;
            _report = report;
        }

        public IOrchestration Build()
        {
            return Build(_eventBus.CreateOrchestration());
        }

        public IOrchestration Build(IOrchestration orchestrationToAppend)
        {
            // The check step gets the orchestration's aborter, so it can stop the chain before the
            // save and export steps run.
            var ensureAllTablesSavedEvent = new EnsureAllTablesSavedEvent(orchestrationToAppend.GetAborter());
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, ensureAllTablesSavedEvent);
            // The save step gets the check step's Output object, which links the two steps. No
            // finish callbacks are passed, so the event falls back to an empty list.
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, new SaveAllTablesEvent(null, ensureAllTablesSavedEvent.Output));
            orchestrationToAppend.AddEvent(orchestrationToAppend.HighestUsedStep + 1, new ExportReportEvent(_report));
            return orchestrationToAppend;
        }
    }
}
