/*
 * Event that carries one report, passed to the constructor and kept in a public field that any
 * holder can reassign.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.RTP.WPF.SharedEvents
{
    public class CreateNewReportFinishedEvent : IEvent
    {
        public IReport Report;

        public CreateNewReportFinishedEvent(IReport report)
        {
            this.Report = report;
        }
    }
}
