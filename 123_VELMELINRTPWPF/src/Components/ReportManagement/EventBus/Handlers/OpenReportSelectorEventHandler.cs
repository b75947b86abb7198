/*
 * Shows the report selector as a modal dialog owned by the main window. A loading window, keyed by
 * the event object, is displayed while the selector is built. Once the selector has loaded, the
 * loading window is closed and the main window is disabled. When the selector closes, the main
 * window is enabled again and focused.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Controls.ViewModels;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.LoadingWindowHelper;
using System.Windows;

namespace VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Handlers
{
  public class OpenReportSelectorEventHandler : EventHandlerBase, IEventHandler<OpenReportsSelectorEvent>
  {
    public OpenReportSelectorEventHandler(IEventBus eventBus) : base(eventBus)
    {
    }

    public void Handle(OpenReportsSelectorEvent _event)
    {
      LoadingWindowHelper.DisplayLoadingWindow(_event, new ServiceLocatorHelper().MessageProvider.GetMessageStructure(nameof(OpenReportSelectorEventHandler)).Message);

      ReportSelector reportSelector = null;
      Application.Current.Dispatcher.Invoke(() =>
      {
        reportSelector = new ReportSelector
        {
          Owner = Application.Current.MainWindow
        };
        reportSelector.DataContext = new ReportSelectorViewModel(reportSelector);
        // Loaded fires after ShowDialog starts. Closing the loading window here keeps it visible
        // until the selector can be seen.
        reportSelector.Loaded += (s, e) =>
        {
          LoadingWindowHelper.CloseLoadingWindow(_event);
          Application.Current.MainWindow.IsEnabled = false;
        };
        reportSelector.Closed += (s, e) =>
        {
          Application.Current.MainWindow.IsEnabled = true;
          Application.Current.MainWindow.Focus();
        };

        // Unregister runs before ShowDialog blocks, and the Loaded handler later calls
        // CloseLoadingWindow with the same event key.
        LoadingWindowHelper.Unregister(_event);
        reportSelector.ShowDialog();
      });
    }
  }
}
