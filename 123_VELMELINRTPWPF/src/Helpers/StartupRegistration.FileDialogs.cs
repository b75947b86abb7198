/*
 * Registers the three dialog handlers (open file, folder browser, save file), each given the bus.
 * This is the first group RegisterEventHandlers calls after its own handlers.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Components.FileDialogs.EventBus.Handlers;

namespace VELMELIN.RTP.WPF.Helpers
{
    public static partial class StartupRegistration
    {
        static partial void RegisterFileDialogsEventHandlers(IEventBus eventBus)
        {
            eventBus.RegisterEventHandler(new OpenFileDialogEventHandler(eventBus));
            eventBus.RegisterEventHandler(new OpenFolderBrowserDialogEventHandler(eventBus));
            eventBus.RegisterEventHandler(new SaveFileDialogEventHandler(eventBus));
        }
    }
}
