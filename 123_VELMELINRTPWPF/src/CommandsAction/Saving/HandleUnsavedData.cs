/*
 * Decides what happens to tabs with unsaved edits before the window closes or a validation runs. A
 * tab counts as unsaved when its title ends in '*'; tabs are found through every ITableManager
 * registered in the service locator. When such tabs exist, a message box asks the user. Yes starts
 * a save-all orchestration with the callback handed to it. No, when closing, discards the edits by
 * publishing TabClosingEvent and closing each tab, then calls the callback. With no unsaved tab,
 * the callback runs at once.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Components.Saving.EventBus.Events;
using VELMELIN.RTP.WPF.Components.Saving.EventBus.Orchestrations;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xceed.Wpf.AvalonDock.Layout;

namespace VELMELIN.RTP.WPF.CommandsAction.Saving
{
    public class HandleUnsavedData
    {
        /// <summary>
        /// Selects which message texts are shown and whether a No answer discards the edits
        /// (ClosingWindow) or stops the operation (Validate).
        /// </summary>
        public enum WindowMessageType
        {
            ClosingWindow,
            Validate
        }

        /// <summary>
        /// The callback runs only on paths that go ahead. If the user declines, the caller's
        /// operation does not run.
        /// </summary>
        public void HandleUnsavedDataInTabs(WindowMessageType windowType, IEventBus eventBus, Action afterSaveCallback)
        {
            if (CheckAnyTabWithUnsavedData())
            {
                HandleWithSaving(windowType, eventBus, afterSaveCallback);
            }
            else
            {
                afterSaveCallback();
            }
        }

        private void HandleWithSaving(WindowMessageType windowType, IEventBus eventBus, Action afterSaveCallback)
        {
            if (windowType == WindowMessageType.Validate)
            {
                if (GetMessageBoxForValidationWithSaving().Show() == DialogResult.Yes)
                {
                    // The callback is wrapped as an OnFinishEventCallback that ignores its table
                    // and control manager arguments. It is handed to the builder and is not called
                    // here directly.
                    SaveAllTablesOrchestrationBuilder saveAllTablesOrchestrationBuilder = new SaveAllTablesOrchestrationBuilder(eventBus, new List<OnFinishEventCallback>() { (t, c) => afterSaveCallback() }, null);
                    saveAllTablesOrchestrationBuilder.Build().Execute();
                }
            }
            else
            {
                var result = GetMessageBoxForClosingAppWithSaving().Show();
                if (result == DialogResult.Yes)
                {
                    SaveAllTablesOrchestrationBuilder saveAllTablesOrchestrationBuilder = new SaveAllTablesOrchestrationBuilder(eventBus, new List<OnFinishEventCallback>() { (t, c) => afterSaveCallback() }, null);
                    saveAllTablesOrchestrationBuilder.Build().Execute();
                }
                else if (result == DialogResult.No)
                {
                    // Only No discards the edits; any other result, such as Cancel, leaves the
                    // tabs open and skips the callback.
                    DiscardUnsavedData(eventBus);
                    afterSaveCallback();
                }
            }
        }

        private void HandleWithoutSaving(WindowMessageType windowType, IEventBus eventBus, Action afterSaveCallback)
        {
            if (windowType == WindowMessageType.Validate)
            {
                if (GetMessageBoxForValidationWithoutSaving().Show() == DialogResult.Yes)
                {
                    DiscardUnsavedData(eventBus);
                    afterSaveCallback();
                }
            }
            else
            {
                if (GetMessageBoxForClosingAppWithoutSaving().Show() == DialogResult.Yes)
                {
                    DiscardUnsavedData(eventBus);
                    afterSaveCallback();
                }
            }
        }

        private bool CheckAnyTabWithUnsavedData()
        {
            // Each registered manager is cast to SharedTableControlManager to reach its tab, so
            // every manager must be of that type. Any() is true when at least one tab title ends
            // with '*'.
            return new ServiceLocatorHelper().GetAllInstances<ITableManager>().Select(x => (x as SharedTableControlManager).Tab)
                .Where(x => x.Title.EndsWith("*"))
                .ToList()
                .Any();
        }

        private void DiscardUnsavedData(IEventBus eventBus)
        {
            // ToList takes a snapshot of the unsaved tabs before any of them is closed.
            foreach (var tab in new ServiceLocatorHelper().GetAllInstances<ITableManager>().Select(x => (x as SharedTableControlManager).Tab)
                .Where(x => x.Title.EndsWith("*"))
                .ToList())
            {
                // Drops the trailing '*': for example, 'T1*' becomes 'T1', so the event carries
                // the title without the marker.
                string newTitle = tab.Title.Substring(0, tab.Title.Length - 1);
                eventBus.PublishEvent<TabClosingEvent>(new TabClosingEvent(newTitle));
                tab.Close();
            }
        }

        private CustomMessageBox GetMessageBoxForValidationWithSaving()
        {
            // Message texts are looked up by key from the message provider, and each lookup
            // creates a new ServiceLocatorHelper.
            return new CustomMessageBox(new ServiceLocatorHelper().MessageProvider.GetMessageStructure("HandleUnsavedData_ValidationWithSaving"));
        }

        private CustomMessageBox GetMessageBoxForValidationWithoutSaving()
        {
            return new CustomMessageBox(new ServiceLocatorHelper().MessageProvider.GetMessageStructure("HandleUnsavedData_ValidationWithoutSaving"));
        }

        private CustomMessageBox GetMessageBoxForClosingAppWithSaving()
        {
            return new CustomMessageBox(new ServiceLocatorHelper().MessageProvider.GetMessageStructure("HandleUnsavedData_ClosingAppWithSaving"));
        }

        private CustomMessageBox GetMessageBoxForClosingAppWithoutSaving()
        {
            return new CustomMessageBox(new ServiceLocatorHelper().MessageProvider.GetMessageStructure("HandleUnsavedData_ClosingAppWithoutSaving"));
        }
    }
}
