/*
 * Saves the active tab, docked or floating, by building a save-table orchestration from the tab's
 * table manager, its control manager and the event bus, then executing it.
 */
using VELMELIN.RTP.WPF.Components.Saving.EventBus.Orchestrations;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Extensions;
using VELMELIN.RTP.WPF.Helpers;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout;

namespace VELMELIN.RTP.WPF.CommandsAction.Saving
{
    public class SaveTableAction
    {
        public void StartSaveTable(DockingManager dockingManager)
        {
            // With no active tab there is nothing to save.
            ExtendedLayoutDocument tab = dockingManager.GetActiveTabOrFloatingWindow();
            if (tab == null)
            {
                return;
            }
            var tableManager = tab.TableManager;
            var controlManager = tab.ControlManager;

            // A new builder and a new orchestration are created on every call, so nothing is kept
            // between saves. The last argument is passed as null.
            SaveTableOrchestrationBuilder saveTableOrchestrationBuilder = new SaveTableOrchestrationBuilder(new ServiceLocatorHelper().GetInstance<VELMELIN.RTP.EventBusRepository.EventBus.Abstract.IEventBus>(), tableManager, controlManager, null);
            var saveTableOrchestration = saveTableOrchestrationBuilder.Build();
            saveTableOrchestration.Execute();
        }
    }
}
