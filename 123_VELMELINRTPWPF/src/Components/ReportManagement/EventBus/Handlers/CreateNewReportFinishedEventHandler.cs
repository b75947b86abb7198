/*
 * Handles a finished new-report request by showing a loading window, having the report repository
 * create the report, adding the result to the reports table, and then closing the loading window.
 * The open and close requests go out as events on the shared event bus. The repository call runs
 * on the handler's thread, and only the table insert is sent to the UI dispatcher.
 */
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.LoadingWindow.EventBus.Events;
using VELMELIN.RTP.WPF.Controls.ViewModels;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.SharedEvents;
using System.Windows;

namespace VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Handlers
{
    public class CreateNewReportFinishedEventHandler : EventHandlerBase, IEventHandler<CreateNewReportFinishedEvent>
    {
        public CreateNewReportFinishedEventHandler(IEventBus eventBus) : base(eventBus)
        {
        }

        public void Handle(CreateNewReportFinishedEvent _event)
        {
            var serviceLocatorHelper = new ServiceLocatorHelper();

            eventBus.PublishEvent(new LoadingWindowOpenEvent(serviceLocatorHelper.MessageProvider.GetMessageStructure("CreateNewReportFinishedEventHandler").Message));

            var reportRepository = serviceLocatorHelper.GetInstance<IReportRepository>();
            var reportInstance = reportRepository.CreateNewReport(_event.Report);

            // Dispatcher.Invoke waits for the insert to finish, so the close event below is
            // published only after the table holds the new instance.
            Application.Current.Dispatcher.Invoke(() =>
            {
                serviceLocatorHelper.GetInstance<IReportsTableViewModel>().InsertReportInstance(reportInstance);
            });

            eventBus.PublishEvent(new LoadingWindowCloseEvent(true));
        }
    }
}
