/*
 * Copies the database file behind the selected collection's data container to a new path. It then
 * records that path in the event output for later steps to read.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Helpers;
using System.IO;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Handlers
{
    public class CopyDatabaseFileEventHandler : EventHandlerBase,IEventHandler<CopyDatabaseFileEvent>
    {
        public CopyDatabaseFileEventHandler(IEventBus eventBus) : base(eventBus)
        {
        }

        public void Handle(CopyDatabaseFileEvent _event)
        {
            var containerUtilityHelper = new ServiceLocatorHelper().ContainerUtility;

            // Passing true for overwrite replaces an existing file at the target path instead of
            // throwing IOException.
            File.Copy(containerUtilityHelper.GetDatabasePath(_event.EventInput.SelectedDatabaseCollection.DataContainer), _event.EventInput.NewContainerFilePath, true);

            // This line is reached only if the copy succeeded. If File.Copy throws, FilePath stays
            // unset.
            _event.EventOutput.FilePath = _event.EventInput.NewContainerFilePath;
        }
    }
}
