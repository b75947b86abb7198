/*
 * Adds a report that was just imported to the reports table view model, doing the insert on the UI
 * dispatcher.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Controls.ViewModels;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.SharedEvents;
using System.Windows;

namespace VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Handlers
{
    public class ImportedReportEventHandler : EventHandlerBase, IEventHandler<ImportedReportEvent>
    {
        public ImportedReportEventHandler(IEventBus eventBus) : base(eventBus)
        {
        }

        public void Handle(ImportedReportEvent _event)
        {
            // The table view model is looked up inside the dispatcher call, so both the lookup and
            // the insert run on the UI thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var tableVM = new ServiceLocatorHelper().GetInstance<IReportsTableViewModel>();
                tableVM.InsertReportInstance(_event.Report);
            });
        }
    }
}
