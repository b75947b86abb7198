/*
 * Event that carries one report, set by the constructor and kept in a reassignable public field.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.RTP.WPF.SharedEvents
{
    public class ImportedReportEvent : IEvent
    {
        public IReport Report;

        public ImportedReportEvent(IReport report)
        {
            this.Report = report;
        }
    }
}
