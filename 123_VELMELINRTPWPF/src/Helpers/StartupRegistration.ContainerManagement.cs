/*
 * Registers the container-management handlers as one group of RegisterEventHandlers; only
 * GetEmbededContainersEventHandler is given the bus at construction.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Components.ContainerManagement.EventBus.Handlers;

namespace VELMELIN.RTP.WPF.Helpers
{
    public static partial class StartupRegistration
    {
        static partial void RegisterContainerManagementEventHandlers(IEventBus eventBus)
        {
            eventBus.RegisterEventHandler(new GetDatabaseCollectionEventHandler());
            eventBus.RegisterEventHandler(new GetEmbededContainersEventHandler(eventBus));
        }
    }
}
