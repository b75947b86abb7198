/*
 * Starts saving every table by publishing a SaveAllTablesEvent, with both arguments null, on the
 * event bus from the service locator; the docking manager argument is not used.
 */
using VELMELIN.RTP.WPF.Components.Saving.EventBus.Events;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Extensions;
using VELMELIN.RTP.WPF.Helpers;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout;

namespace VELMELIN.RTP.WPF.CommandsAction.Saving
{
    public class SaveAllTableAction
    {
        public void StartSaveAllTable(DockingManager dockingManager)
        {
            new ServiceLocatorHelper().GetInstance<VELMELIN.RTP.EventBusRepository.EventBus.Abstract.IEventBus>().PublishEvent<SaveAllTablesEvent>(new SaveAllTablesEvent(null, null));
        }
    }
}
