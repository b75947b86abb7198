/*
 * Applies edited report properties by writing the report through the repository first. It then
 * refreshes the matching row in the reports table on the UI thread, with a loading window shown
 * around that refresh.
 */
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Controls.ViewModels;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.LoadingWindowHelper;
using System.Windows;
using VELMELIN.RTP.WPF.SharedEvents;

namespace VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Handlers
{
    public class EditReportPropertiesFinishedEventHandler : EventHandlerBase, IEventHandler<EditReportPropertiesFinishedEvent>
    {
        public EditReportPropertiesFinishedEventHandler(IEventBus eventBus) : base(eventBus)
        {
        }

        public void Handle(EditReportPropertiesFinishedEvent _event)
        {
            var serviceLocatorHelper = new ServiceLocatorHelper();

            // The repository update runs before the UI work, so the table is refreshed only after
            // the stored report has changed.
            serviceLocatorHelper.GetInstance<IReportRepository>().UpdateReport(_event.Report);

            Application.Current.Dispatcher.Invoke(() =>
            {
                // The loading window is opened and closed inside the same dispatcher call, and the
                // same event object is passed to both helper calls.
                LoadingWindowHelper.DisplayLoadingWindow(_event, serviceLocatorHelper.MessageProvider.GetMessageStructure("EditReportPropertiesFinishedEventHandler").Message);

                serviceLocatorHelper.GetInstance<IReportsTableViewModel>().UpdateReportInstance(_event.Report);

                LoadingWindowHelper.CloseLoadingWindow(_event);
            });
        }
    }
}
