/*
 * Orchestration event that carries a sequence of reports, set only by the constructor and stored
 * as the same reference, and whose IgnoreAbort flag always returns false.
 */
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using System.Collections.Generic;

namespace VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Events
{
    public class UpdateReportListEvent : IOrchestrationEvent
    {
        public UpdateReportListEvent(IEnumerable<IReport> reports)
        {
            this.Reports = reports;
        }

        public IEnumerable<IReport> Reports { get; private set; }
        public bool IgnoreAbort => false;
    }
}
