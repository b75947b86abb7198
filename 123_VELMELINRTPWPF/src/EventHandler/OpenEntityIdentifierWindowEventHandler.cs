/*
 * Opens the entity identifier selector as a modal dialog owned by the main window, with a view
 * model built from the event's identifier and the window itself. The work runs through
 * Dispatcher.Invoke, so the window is created on the UI thread and the handler waits until the
 * dialog closes.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Controls.ViewModels;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.SharedEvents;
using System.Windows;
using System.Windows.Threading;

namespace VELMELIN.RTP.WPF.EventHandler;

public class OpenEntityIdentifierWindowEventHandler : EventHandlerBase, IEventHandler<OpenEntityIdentifierSettingsEvent>
{
    public OpenEntityIdentifierWindowEventHandler(IEventBus eventBus) : base(eventBus)
    {
    }

    public void Handle(OpenEntityIdentifierSettingsEvent _event)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            var entityIdentifierSelectorWindow = new EntityIdentifiersSelectorWindow()
            {
                Owner = Application.Current.MainWindow
            };
            entityIdentifierSelectorWindow.DataContext =
                new EntityIdentifierSelectorViewModel(_event.EntityIdentifier, entityIdentifierSelectorWindow);
            entityIdentifierSelectorWindow.ShowDialog();
        });
    }
}
