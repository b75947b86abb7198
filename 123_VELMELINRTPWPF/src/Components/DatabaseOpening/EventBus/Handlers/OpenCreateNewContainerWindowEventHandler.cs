/*
 * Shows the create-new-container dialog and fills the event output with the chosen path and
 * database collection. If the dialog is cancelled, it aborts the orchestration instead. The view
 * model is built first, and its ComboBoxItems decide which branch runs. If it offers no items, the
 * loading window is closed, a message box is shown and the run is aborted, without any dialog.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Components.LoadingWindow.EventBus.Events;
using VELMELIN.RTP.WPF.Controls.Models;
using VELMELIN.RTP.WPF.Controls.ViewModels;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Helpers;
using System.Linq;
using System.Windows;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Handlers
{
    public class OpenCreateNewContainerWindowEventHandler : EventHandlerBase,
        IEventHandler<OpenCreateNewContainerWindowEvent>
    {
        public OpenCreateNewContainerWindowEventHandler(IEventBus eventBus)
            :base(eventBus)
        {}

        public void Handle(OpenCreateNewContainerWindowEvent _event)
        {
            CreateNewContainterWindow creator = null;
            CreateNewContainerViewModel vm = new CreateNewContainerViewModel();

            if (vm.ComboBoxItems.Any())
            {
                // The window is created and shown modally on the UI thread. Invoke blocks until
                // the dialog closes, so creator is set before Accepted is read below. The loading
                // window is closed just before ShowDialog so it does not stay up during the
                // dialog.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    creator = new CreateNewContainterWindow(vm)
                    {
                        Owner = Application.Current.MainWindow
                    };
                    eventBus.PublishEvent<LoadingWindowCloseEvent>(new LoadingWindowCloseEvent(true));
                    creator.ShowDialog();
                }   );

                // A cancel aborts the run and leaves the output fields unset.
                if (creator.Accepted)
                {
                    _event.EventOutput.NewContainerFilePath = vm.Path;
                    _event.EventOutput.SelectedDatabaseCollection = vm.SelectedDatabaseCollection;
                }
                else
                {
                    _event.OrchestrationAborter.Abort();
                }
            }
            else // No container in packages to select
            {
                eventBus.PublishEvent<LoadingWindowCloseEvent>(new LoadingWindowCloseEvent(true));
                new CustomMessageBox(new ServiceLocatorHelper().MessageProvider.GetMessageStructure("OpenCreateNewContainerWindowEventHandler")).Show();

                _event.OrchestrationAborter.Abort();
            }
        }
    }
}
