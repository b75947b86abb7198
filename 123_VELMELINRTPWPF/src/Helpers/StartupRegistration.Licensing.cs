/*
 * Registers the two package-selector licensing handlers; neither is given the bus, so both are
 * built with parameterless constructors.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Components.Licensing.EventBus.Handlers;

namespace VELMELIN.RTP.WPF.Helpers
{
    public static partial class StartupRegistration
    {
        static partial void RegisterLicensingEventHandlers(IEventBus eventBus)
        {
            eventBus.RegisterEventHandler(new PackageSelectorCheckForOpenedContainersEventHandler());
            eventBus.RegisterEventHandler(new OpenPackageSelectorWindowEventHandler());
        }
    }
}
