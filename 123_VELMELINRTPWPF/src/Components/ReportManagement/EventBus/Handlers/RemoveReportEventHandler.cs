/*
 * Removes the report with the event's instance ID. The report is deleted through the report
 * repository and dropped from the reports table view model. Its open table tabs are closed and
 * their managers unregistered, and its rows are deleted from every mapped DDS repository. A
 * loading window keyed by the handler covers these steps. Afterwards, if the first failed
 * validation result belongs to the removed instance, an event replaces the results with the empty
 * repository.
 */
using VELMELIN.Particles.Licensing.ContainerUtility;
using VELMELIN.RTK.DDS.MappingUtility;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.Messages;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.ViewStructure.DDSRepositoryToViewStructureMapper;
using VELMELIN.RTP.WPF.Components.Validations.Controls.ViewModels;
using VELMELIN.RTP.WPF.Components.Validations.EventBus.Events;
using VELMELIN.RTP.WPF.Controls.ViewModels;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using VELMELIN.RTP.WPF.Helpers.LoadingWindowHelper;
using VELMELIN.RTP.WPF.SharedEvents;
using CommonServiceLocator;
using VELMELIN.Particles.Validation.Engine.Repositories;
using System.Linq;
using System.Windows;

namespace VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Handlers
{
  public class RemoveReportEventHandler : EventHandlerBase, IEventHandler<RemoveReportEvent>
  {
    public RemoveReportEventHandler(IEventBus eventBus) : base(eventBus)
    {
    }

    public void Handle(RemoveReportEvent _event)
    {
      ServiceLocatorHelper serviceLocator = new();
      MessageProvider messageProvider = serviceLocator.MessageProvider;
      string message = messageProvider.GetMessageStructure("RemovingReport").Message;
      LoadingWindowHelper.DisplayLoadingWindow(this, message);
      IReportRepository reportRepository = serviceLocator.GetInstance<IReportRepository>();
      // Single throws when no report or several reports match the instance ID, and this happens
      // before anything is deleted.
      var reportToDelete = reportRepository.GetAllReports().Single(x => x.InstanceID == _event.InstanceID);
      reportRepository.DeleteReport(reportToDelete);
      // View model and tab changes run on the UI thread. The row deletion below runs after Invoke
      // returns, on the calling thread.
      Application.Current.Dispatcher.Invoke(() =>
      {
        serviceLocator.GetInstance<IReportsTableViewModel>().DeleteReportInstance(reportToDelete);
        CloseAllReportTables(reportToDelete.InstanceID);
      });

      RemoveReportRows(reportToDelete);
      LoadingWindowHelper.CloseLoadingWindow(this);

      IValidationResultsRepository validationResultsRepository = new ServiceLocatorHelper().GetInstance<ValidationResultsDataGridViewModel>().ValidationResultsRepository;
      // HasResults is checked first so that GetResults(0) is not called on an empty repository.
      // Only the instance ID of the first result in the first set is compared.
      if (validationResultsRepository.FailedResultsRepository.HasResults &&
        _event.InstanceID == validationResultsRepository.FailedResultsRepository.GetResults(0).ValidationResults.First().InstanceID)
      {
        base.eventBus.PublishEvent(new ValidationResultsUpdateEvent(EmptyValidationResultsRepository.Instance, null));
      }
    }

    /// <summary>
    /// Deletes the stored rows of the report from each table of its DDS mapping.
    /// </summary>
    internal void RemoveReportRows(IReport reportToDelete)
    {
      IDDSMappingUtility ddsMappingUtility = new ServiceLocatorHelper().GetInstance<IDDSMappingUtility>();
      var ddsMapping = ddsMappingUtility.GetMapping(reportToDelete);
      var ddsRepositories = ddsMapping.Select(x => x.Value).ToList();

      foreach (var repository in ddsRepositories)
      {
        // Rows is copied with ToList so that deleting rows does not change the sequence being
        // enumerated.
        foreach (var ddsRow in repository.Rows.ToList())
        {
          repository.DeleteRow(ddsRow);
        }
        // Changes are committed once per repository, after all of its rows have been deleted.
        repository.CommitChanges();
      }
    }

    private void CloseAllReportTables(int instanceID)
    {
      ServiceLocatorHelper serviceLocator = new();
      // ToList fixes the set of matching managers before tabs are closed and registrations are
      // removed.
      var reportTableManagers = serviceLocator.GetAllInstances<ITableManager>().Where(tm => tm.TableStructure.InstanceID == instanceID).ToList();
      foreach (var tableManager in reportTableManagers)
      {
        // The control manager is looked up under the same key as its table manager.
        var controlManager = serviceLocator.GetInstance<IControlManager>(tableManager.Key);

        var tab = controlManager.Tab; 
        Application.Current.Dispatcher.Invoke(() => tab.Close());
      }

      // Walks the list backwards. For each table, the properties window is cleared if it currently
      // shows that table, and then both managers are unregistered by key.
      for (int i = reportTableManagers.Count() - 1; i >= 0; i--)
      {
        string tableTag = reportTableManagers[i].Key;
        var cellProperties = serviceLocator.GetInstance<VELMELIN.RTP.WPF.Controls.Models.ICellPropertiesViewModel>();
        if (cellProperties.TableManager != null &&
          cellProperties.TableManager.Key.Equals(tableTag))
        {
          // This method is called inside Handle's Invoke, so the call is already on the UI thread
          // when it reaches this dispatch.
          Application.Current.Dispatcher.Invoke(() => cellProperties.ClearPropertiesWindow(false));
        }

        serviceLocator.Unregister<ITableManager>(tableTag);
        serviceLocator.Unregister<IControlManager>(tableTag);
      }
    }
  }
}
