/*
 * A step event that receives what the user chose in the create-new-container window. It also
 * exposes a file-path output that the handler fills, so a later step can read the resulting path.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.WPF.Components.FileDialogs.EventBus.Events.Outputs;
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events
{
    public class CopyDatabaseFileEvent : IOrchestrationEvent, IErrorMessageEvent
    {
        public CopyDatabaseFileEvent(OpenCreateNewContainerWindowEvent.OpenCreateNewContainerWindowEventOutput eventInput)
        {
            EventInput = eventInput;
            // The output is created here, so handlers write into this one instance instead of
            // replacing it.
            EventOutput = new FilePathEventOutput();
        }

        public bool IgnoreAbort => false;

        public string ErrorMessage => new ServiceLocatorHelper().MessageProvider.GetMessageStructure("CopyDatabaseFileEvent").Message;

        public OpenCreateNewContainerWindowEvent.OpenCreateNewContainerWindowEventOutput EventInput { get; }

        public FilePathEventOutput EventOutput { get; }
    }
}
