/*
 * Makes WPF re-query whether toolbar and menu commands can run. On the UI thread it finds the main
 * window's element named "toolBar" and raises CanExecuteChanged on every button inside it whose
 * command is a Command. It does the same for the validation settings menu item.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Commands;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Views;
using System.Windows;
using System.Windows.Controls;

namespace VELMELIN.RTP.WPF.EventHandler
{
    public class UpdateCommandButtonsCanExecuteEventHandler : EventHandlerBase, IEventHandler<UpdateCommandButtonsCanExecuteEvent>
    {
        public UpdateCommandButtonsCanExecuteEventHandler(IEventBus eventBus) : base(eventBus)
        {
        }

        public void Handle(UpdateCommandButtonsCanExecuteEvent _event)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mainWindow = (Application.Current.MainWindow) as MainWindow;
                RaiseCanExecuteChangedForToolbar(mainWindow);
                RaiseCanExecuteChangedForSettingsMenuItem(mainWindow);
            });
        }

        private void RaiseCanExecuteChangedForToolbar(Window mainWindow)
        {
            VisualTreeHelpers helpers = new();
            var toolbarTray = helpers.FindVisualChild(mainWindow, "toolBar");
            // Buttons whose command is not of type Command, or that have no command, are skipped
            // by the as-cast and the null-conditional call.
            foreach (var button in helpers.FindVisualChildren<Button>(toolbarTray))
            {
                (button.Command as Command)?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Kept separate because the validation settings item sits outside the toolbar, so the
        /// button search above does not reach it.
        /// </summary>
        private void RaiseCanExecuteChangedForSettingsMenuItem(MainWindow mainWindow)
        {
            (mainWindow._ValidationSettings.Command as Command)?.RaiseCanExecuteChanged();
        }

    }
}
