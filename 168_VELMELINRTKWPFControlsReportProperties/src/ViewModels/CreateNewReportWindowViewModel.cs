/*
 * When the user confirms, the base window view model builds the report from the properties and
 * calls Finish, which publishes it on the event bus. The report keeps InstanceID -1 unless
 * SetReport was called on the given properties.
 */
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.Messages;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.SharedEvents;

namespace VELMELIN.RTK.WPF.Controls.ReportProperties.ViewModels
{
    /// <summary>
    /// The report properties window for a new report: OK publishes CreateNewReportFinishedEvent.
    /// </summary>
    public class CreateNewReportWindowViewModel : ReportPropertiesWindowViewModel
    {
        public CreateNewReportWindowViewModel(ReportPropertiesViewModel reportProperties, IEventBus eventBus, MessageProvider messageProvider)
            : base(reportProperties, eventBus, messageProvider)
        {
        }

        protected override void Finish(IReport report)
        {
            _eventBus.PublishEvent(new CreateNewReportFinishedEvent(report));
        }
    }
}
