/*
 * Event that carries one report, set by the constructor and kept in a public field that can be
 * reassigned.
 */
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTP.EventBusRepository.Event.Abstract;

namespace VELMELIN.RTP.WPF.SharedEvents
{
    public class EditReportPropertiesStartEvent : IEvent
    {
        public IReport Report;

        public EditReportPropertiesStartEvent(IReport report)
        {
            this.Report = report;
        }
    }
}
