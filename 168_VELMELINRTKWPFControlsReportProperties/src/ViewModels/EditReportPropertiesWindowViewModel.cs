using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.Messages;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.SharedEvents;

namespace VELMELIN.RTK.WPF.Controls.ReportProperties.ViewModels
{
    /// <summary>
    /// The report properties window for an existing report, filled from it: OK publishes
    /// EditReportPropertiesFinishedEvent with the report's own InstanceID.
    /// </summary>
    public class EditReportPropertiesWindowViewModel : ReportPropertiesWindowViewModel
    {
        public EditReportPropertiesWindowViewModel(IReport report, ReportPropertiesViewModel reportProperties, IEventBus eventBus, MessageProvider messageProvider)
            : base(reportProperties, eventBus, messageProvider)
        {
            reportProperties.SetReport(report);
        }

        protected override void Finish(IReport report)
        {
            _eventBus.PublishEvent(new EditReportPropertiesFinishedEvent(report));
        }
    }
}
