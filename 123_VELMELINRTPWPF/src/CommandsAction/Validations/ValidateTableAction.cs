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
    /// Validates only the active table, but still checks every docked pane for unsaved tabs first.
    /// </summary>
    public class ValidateTableAction
    {
        public void StartValidate(DockingManager dockingManager)
        {
            // Panes come from the visual tree, so only tabs docked in this manager are scanned for
            // the '*' marker.
            IEnumerable<LayoutDocumentPane> layoutDocumentPanes = new VisualTreeHelpers().FindVisualChildren<LayoutDocumentPaneControl>(dockingManager).Select(x => x.Model as LayoutDocumentPane);
            ExtendedLayoutDocument tab = dockingManager.GetActiveTabOrFloatingWindow();
            // With no active tab there is nothing to validate.
            if (tab is null)
            {
                return;
            }
            var eventBus = new ServiceLocatorHelper().GetInstance<VELMELIN.RTP.EventBusRepository.EventBus.Abstract.IEventBus>();

            if (layoutDocumentPanes.SelectMany(d => d.Children).Any(t => t.Title.Last() == '*'))
            {
                HandleUnsavedData handleUnsavedData = new HandleUnsavedData();
                // The tab is captured before the prompt so the callback validates the table that
                // was active when the command started.
                handleUnsavedData.HandleUnsavedDataInTabs(HandleUnsavedData.WindowMessageType.Validate, eventBus, () => AfterSaveCallback(tab, eventBus, dockingManager));
            }
            else
            {
                AfterSaveCallback(tab, eventBus, dockingManager);
            }
        }

        private void AfterSaveCallback(ExtendedLayoutDocument tab, VELMELIN.RTP.EventBusRepository.EventBus.Abstract.IEventBus eventBus, DockingManager dockingManager)
        {
            ValidateTableOrchestrationBuilder validateTableOrchestrationBuilder = new ValidateTableOrchestrationBuilder(tab.TableManager, tab.ControlManager, eventBus, dockingManager);
            validateTableOrchestrationBuilder.Build().Execute();
        }
    }
}
