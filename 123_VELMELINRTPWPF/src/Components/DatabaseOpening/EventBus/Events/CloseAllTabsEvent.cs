/*
 * A step event with no input or output. Its ErrorMessage is looked up in the message provider
 * under the key "SaveAllTablesEvent" on every read, and IgnoreAbort is false.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events
{
    public class CloseAllTabsEvent : IOrchestrationEvent, IErrorMessageEvent
    {
        public bool IgnoreAbort => false;

        public string ErrorMessage => new ServiceLocatorHelper().MessageProvider.GetMessageStructure("SaveAllTablesEvent").Message;

        public CloseAllTabsEvent()
        {}
    }
}
