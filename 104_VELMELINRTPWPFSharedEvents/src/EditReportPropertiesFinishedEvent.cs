/*
 * Event that carries one report, set by the constructor and kept in a public field that can be
 * reassigned.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.RTP.WPF.SharedEvents
{
    public class EditReportPropertiesFinishedEvent : IEvent
    {
        public IReport Report;

        public EditReportPropertiesFinishedEvent(IReport report)
        {
            this.Report = report;
        }
    }
}
