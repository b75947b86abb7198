/*
 * Validates the report instance behind the active tab through a report-validation orchestration.
 * The instance ID is read from the tab title before anything else happens. If any docked or
 * floating tab title ends with '*', HandleUnsavedData asks the user first, and validation runs
 * only if it calls back. Otherwise validation starts at once. With no active tab, nothing happens.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.CommandsAction.Saving;
using VELMELIN.RTP.WPF.Components.Validations.EventBus.Orchestrations;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Extensions;
using VELMELIN.RTP.WPF.Helpers;
using System;
using System.Linq;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout;

namespace VELMELIN.RTP.WPF.CommandsAction.Validations
{
    public class ValidateReportAction
    {
        public void StartValidate(DockingManager dockingManager)
        {
            IEventBus eventBus = new ServiceLocatorHelper().GetInstance<IEventBus>();

            var activeTab = dockingManager.GetActiveTabOrFloatingWindow();
            if (activeTab == null)
            {
                return;
            }
            // The ID is read before the save prompt because the callback captures only the ID, not
            // the tab.
            int instanceID = GetInstanceIDFromTabObject(activeTab.Title);

            // Checks the last character of every title, docked or floating, for the '*' unsaved
            // marker.
            if (dockingManager.GetAllTabsAndFloatingWindows().Any(t => t.Title.Last() == '*'))
            {
                HandleUnsavedData handleUnsavedData = new HandleUnsavedData();
                handleUnsavedData.HandleUnsavedDataInTabs(HandleUnsavedData.WindowMessageType.Validate, eventBus, () => AfterSaveCallback(eventBus, dockingManager, instanceID));
            }
            else
            {
                AfterSaveCallback(eventBus, dockingManager, instanceID);
            }
        }

        private void AfterSaveCallback(IEventBus eventBus, DockingManager dockingManager, int instanceID)
        {
            ValidateReportOrchestrationBuilder validateReportOrchestrationBuilder = new ValidateReportOrchestrationBuilder(instanceID, dockingManager, eventBus);
            validateReportOrchestrationBuilder.Build().Execute();
        }

        private int GetInstanceIDFromTabObject(string tabTitle)
        {
            return GetInstanceIDFromTabTitle(tabTitle);
        }

        private int GetInstanceIDFromTabTitle(string tabTitle)
        {
            // The ID is the text before the first ':'. For example, '42:Report' gives 42. A title
            // without a numeric prefix makes Convert.ToInt32 throw a FormatException.
            return Convert.ToInt32(tabTitle.Split(':')[0]);
        }
    }
}
