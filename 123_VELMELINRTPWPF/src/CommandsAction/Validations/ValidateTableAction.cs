/*
 * Validates the table in the active tab through a table-validation orchestration. The
 * orchestration is built from that tab's table manager and control manager, the event bus and the
 * docking manager. When some tab carries the '*' marker, the unsaved-data dialog runs first, and
 * validation continues only if its callback is called.
 */
using VELMELIN.RTP.WPF.CommandsAction.Saving;
using VELMELIN.RTP.WPF.Components.Validations.EventBus.Orchestrations;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Extensions;
using VELMELIN.RTP.WPF.Helpers;
using System.Collections.Generic;
using System.Linq;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Controls;
using Xceed.Wpf.AvalonDock.Layout;

namespace VELMELIN.RTP.WPF.CommandsAction.Validations
{
    /// <summary>
    /// Validates only the active table, but still checks every tab, docked or floating, for unsaved changes first.
    /// </summary>
    public class ValidateTableAction
    {
        public void StartValidate(DockingManager dockingManager)
        {
            ExtendedLayoutDocument tab = dockingManager.GetActiveTabOrFloatingWindow();
            // Without an active tab the command returns before looking up the event bus.
            if (tab is null)
            {
                return;
            }
            var eventBus = new ServiceLocatorHelper().GetInstance<VELMELIN.RTP.EventBusRepository.EventBus.Abstract.IEventBus>();

            // Tabs docked in this manager and in its floating windows are scanned for the '*' marker.
            if (dockingManager.GetAllTabsAndFloatingWindows().Any(t => t.Title.Last() == '*'))
            {
                HandleUnsavedData handleUnsavedData = new HandleUnsavedData();
                // The lambda captures the tab object itself, so validation targets the tab that
                // was active when the command started, even if another tab becomes active
                // meanwhile.
                handleUnsavedData.HandleUnsavedDataInTabs(HandleUnsavedData.WindowMessageType.Validate, eventBus, () => AfterSaveCallback(tab, eventBus, dockingManager));
            }
            else
            {
                AfterSaveCallback(tab, eventBus, dockingManager);
            }
        }

        /// <summary>
        /// TableManager and ControlManager are read from the tab only when the callback runs, not
        /// when the command starts.
        /// </summary>
        private void AfterSaveCallback(ExtendedLayoutDocument tab, VELMELIN.RTP.EventBusRepository.EventBus.Abstract.IEventBus eventBus, DockingManager dockingManager)
        {
            ValidateTableOrchestrationBuilder validateTableOrchestrationBuilder = new ValidateTableOrchestrationBuilder(tab.TableManager, tab.ControlManager, eventBus, dockingManager);
            validateTableOrchestrationBuilder.Build().Execute();
        }
    }
}
