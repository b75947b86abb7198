/*
 * Refreshes the reports table view model with the reports carried by the event, while a loading
 * window keyed by the event is shown. It then clears the validation results panel if the results
 * shown no longer belong to a visible report. That check runs on the UI thread and looks only at
 * the instance ID of the first failed result.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.ViewStructure.DDSRepositoryToViewStructureMapper;
using VELMELIN.RTP.WPF.Components.Validations.Controls.ViewModels;
using VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Events;
using VELMELIN.RTP.WPF.Controls.ViewModels;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.LoadingWindowHelper;
using CommonServiceLocator;
using VELMELIN.Particles.Validation.Engine.Repositories;
using System.Linq;
using System.Windows;

namespace VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Handlers
{
  public class UpdateReportListEventHandler : EventHandlerBase, IEventHandler<UpdateReportListEvent>
  {
    public UpdateReportListEventHandler(IEventBus eventBus) : base(eventBus)
    {
    }

    public void Handle(UpdateReportListEvent _event)
    {
      LoadingWindowHelper.DisplayLoadingWindow(_event, new ServiceLocatorHelper().MessageProvider.GetMessageStructure(nameof(UpdateReportListEventHandler)).Message);
      new ServiceLocatorHelper().GetInstance<IReportsTableViewModel>().UpdateReportsList(_event.Reports);
      // This runs after UpdateReportsList, so the lookup below sees the refreshed Reports list.
      ClearValidation();
      LoadingWindowHelper.CloseLoadingWindow(_event);
    }

    private void ClearValidation()
    {

      Application.Current.Dispatcher.Invoke(() =>
      {
        ValidationResultsDataGridViewModel resultsDataGridVM = ServiceLocator.Current.GetInstance<ValidationResultsDataGridViewModel>();
        // Only remove from the view if the report has been removed.
        if (resultsDataGridVM.ValidationResultsRepository.FailedResultsRepository.HasResults)
        {
          IReportsTableViewModel reportViewModel = ServiceLocator.Current.GetInstance<IReportsTableViewModel>();
          var dockingManager = (Application.Current.MainWindow as VELMELIN.RTP.WPF.Views.MainWindow).dockingManager;

          // The first result of the first result set stands for the whole repository. HasResults
          // above guards the GetResults(0) call.
          int validationsInstanceID = resultsDataGridVM.ValidationResultsRepository.FailedResultsRepository.GetResults(0).ValidationResults.First().InstanceID;

          // SingleOrDefault returns null when no report has the ID and throws if several do. A
          // report that is still listed but not Visible is handled the same as a missing one.
          var report = reportViewModel.Reports.SingleOrDefault(x => x.InstanceID == validationsInstanceID);
          if (report == null || report.IsVisible != Visibility.Visible)
          {
            // The empty repository replaces the shown results, and the main window's docking
            // manager is assigned to the view model alongside it.
            resultsDataGridVM.ValidationResultsRepository = EmptyValidationResultsRepository.Instance;
            resultsDataGridVM.DockingManager = dockingManager;
          }
        }
      });
    }
  }
}
