/*
 * Orchestration event that carries one report in a public field, and whose IgnoreAbort flag is
 * fixed at false for every instance.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.RTP.WPF.SharedEvents
{
    public class ExportReportEvent : IOrchestrationEvent
    {
        public IReport Report;

        public ExportReportEvent(IReport report)
        {
            this.Report = report;
        }

        public bool IgnoreAbort => false;
    }
}
