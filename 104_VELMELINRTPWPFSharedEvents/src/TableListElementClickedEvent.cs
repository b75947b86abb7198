/*
 * Event that pairs a table with a report, both set once in the constructor; private setters make
 * them read-only to outside code, and a null argument is stored as it is.
 */
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTP.EventBusRepository.Event.Abstract;

namespace VELMELIN.RTP.WPF.SharedEvents
{
    public class TableListElementClickedEvent : IEvent
    {
        public TableListElementClickedEvent(ITable table, IReport report)
        {
            this.Table = table;
            this.Report = report;
        }

        public ITable Table { get; private set; }
        public IReport Report { get; private set; }
    }
}
