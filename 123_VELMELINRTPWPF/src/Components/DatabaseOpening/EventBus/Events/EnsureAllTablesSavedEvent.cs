/*
 * A step event whose handler records in the nested output whether open tables should be saved. The
 * handler can also abort the run through the aborter it was given.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events
{
    public class EnsureAllTablesSavedEvent : IOrchestrationEvent
    {
        public EnsureAllTablesSavedEvent(IOrchestrationAborter orchestrationAborter)
        {
            OrchestrationAborter = orchestrationAborter;
            Output = new EnsureAllTablesSavedEventOutput();
        }

        /// <summary>
        /// This is a public field, not a property. It is created in the constructor, so
        /// ShouldSaveTables starts as false until a handler sets it.
        /// </summary>
        public EnsureAllTablesSavedEventOutput Output;

        public bool IgnoreAbort => false;

        public IOrchestrationAborter OrchestrationAborter { get; }

        public class EnsureAllTablesSavedEventOutput
        {
            public bool ShouldSaveTables { get; set; }
        }
    }
}
