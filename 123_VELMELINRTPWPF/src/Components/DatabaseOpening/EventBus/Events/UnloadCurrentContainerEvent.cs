/*
 * Orchestration event with no data that signals the current container should be unloaded. Its
 * error message is read from the message provider.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events
{
	public class UnloadCurrentContainerEvent : IOrchestrationEvent, IEvent, IErrorMessageEvent
	{
		public bool IgnoreAbort => false;

		public string ErrorMessage => new ServiceLocatorHelper().MessageProvider.GetMessageStructure("UnloadCurrentContainerEvent").Message;

		public UnloadCurrentContainerEvent()
		{
		}
	}
}
