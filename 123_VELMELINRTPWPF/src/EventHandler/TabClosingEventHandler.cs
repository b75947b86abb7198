/*
 * Cleans up after a table tab closes. If the shared cell properties view model shows the table
 * whose key equals the tab title, that window is cleared on the UI thread. The table manager and
 * control manager registered under that title are then unregistered from the service locator.
 */
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Controls.Models;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Helpers;
using System.Windows;

namespace VELMELIN.RTP.WPF.EventHandler
{
    public class TabClosingEventHandler : IEventHandler<TabClosingEvent>
    {
        public void Handle(TabClosingEvent _event)
        {
            ServiceLocatorHelper serviceLocator = new();

            ICellPropertiesViewModel viewModel = serviceLocator.GetInstance<ICellPropertiesViewModel>();
            if (viewModel.TableManager != null && viewModel.TableManager.Key.Equals(_event.title))
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    viewModel.ClearPropertiesWindow(false);
                });
            }

            serviceLocator.Unregister<VELMELIN.RTP.WPF.Helpers.Interfaces.ITableManager>(_event.title);
            serviceLocator.Unregister<VELMELIN.RTP.WPF.Helpers.Interfaces.IControlManager>(_event.title);

        }
    }
}
