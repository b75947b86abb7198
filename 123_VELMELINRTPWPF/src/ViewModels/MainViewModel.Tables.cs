/*
 * Builds the table commands and handles the main window's closing check. The save commands wrap
 * CommandsAction delegates through CommandsHelper, while the row, column and sheet commands are
 * classes of their own.
 */
using System.ComponentModel;
using System.Windows;
using VELMELIN.RTP.WPF.Commands;
using VELMELIN.RTP.WPF.CommandsAction.Saving;

namespace VELMELIN.RTP.WPF.ViewModels
{
    public partial class MainViewModel
    {
        /// <summary>
        /// Set only in the closing callback, so a later HandleClosing call returns without
        /// cancelling.
        /// </summary>
        private bool _closingConfirmed;

        partial void CreateTableCommands()
        {
            var commandsAction = new CommandsAction.CommandsAction();
            var commandsHelper = new CommandsHelper();
            SaveTableCommand = commandsHelper.GetSaveTableCommand(commandsAction.SaveTableAction);
            SaveAllCommand = commandsHelper.GetSaveAllCommand(commandsAction.SaveAllTableAction);
            AddRowCommand = new AddRowCommand();
            AddColumnCommand = new AddColumnCommand();
            RemoveRowCommand = new RemoveRowCommand();
            RemoveColumnCommand = new RemoveColumnCommand();
            RemoveSheetCommand = new RemoveSheetCommand();
        }

        partial void HandleClosing(CancelEventArgs e)
        {
            if (_closingConfirmed)
            {
                return;
            }

            // The window closes only from the callback, once unsaved tables are saved or discarded.
            e.Cancel = true;
            // The callback is queued with BeginInvoke rather than run inline, so the flag is set
            // and Shutdown is called later on the UI thread.
            new HandleUnsavedData().HandleUnsavedDataInTabs(HandleUnsavedData.WindowMessageType.ClosingWindow, _eventBus, () =>
                Application.Current.Dispatcher.BeginInvoke(() =>
                {
                    _closingConfirmed = true;
                    Application.Current.Shutdown();
                }));
        }
    }
}
