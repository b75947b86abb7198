/*
 * Registers the three saving handlers, each given the bus: the data-correctness check, saving one
 * table and saving all tables.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Components.Saving.EventBus.Handlers;

namespace VELMELIN.RTP.WPF.Helpers
{
    public static partial class StartupRegistration
    {
        static partial void RegisterSavingEventHandlers(IEventBus eventBus)
        {
            eventBus.RegisterEventHandler(new CheckTableDataCorrectnessEventHandler(eventBus));
            eventBus.RegisterEventHandler(new SaveTableEventHandler(eventBus));
            eventBus.RegisterEventHandler(new SaveAllTablesEventHandler(eventBus));
        }
    }
}
