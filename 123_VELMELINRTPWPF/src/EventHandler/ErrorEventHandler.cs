using VELMELIN.RTP.EventBusRepository.Event;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.LoadingWindowHelper;
using System;
using System.Windows;
using System.Windows.Threading;

namespace VELMELIN.RTP.WPF.EventHandler;

/// <summary>
/// Shows the unexpected-error message when an ErrorEvent arrives and gives control back to the main
/// window.
/// </summary>
public class ErrorEventHandler : EventHandlerBase, IEventHandler<ErrorEvent>
{
    private CustomMessageBox _customMessageBox;

    public ErrorEventHandler(IEventBus eventBus) : base(eventBus)
    {
    }

    public void Handle(ErrorEvent _event)
    {
        // The message box is built on the first error (not when the program starts and registers
        // this handler) and reused for every later one.
        if (_customMessageBox == null)
        {
            var messageStructure =
                new ServiceLocatorHelper().MessageProvider.GetMessageStructure("UnexpectedError");
            _customMessageBox = new CustomMessageBox(messageStructure);
        }

        LoadingWindowHelper.CloseLoadingWindow(_event);

        // BeginInvoke queues the work on the UI thread without blocking the publisher, so the
        // handler may be called from a background thread.
        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
        {
            _customMessageBox.Show();
            Application.Current.MainWindow.IsEnabled = true;
        }));
    }
}
