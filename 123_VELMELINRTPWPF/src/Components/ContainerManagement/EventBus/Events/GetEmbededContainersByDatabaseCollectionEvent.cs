/*
 * Orchestration event that asks for the embedded containers of a database collection chosen in the
 * create-new-container window. Its input is that window event's output object, and the handler
 * reads SelectedDatabaseCollection from it. The error message uses the same key as
 * GetEmbededContainersByDatabaseEvent, and the aborter lets the handler stop the orchestration.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.Components.ContainerManagement.EventBus.Events
{
	public class GetEmbededContainersByDatabaseCollectionEvent : IOrchestrationEvent, IEvent, IErrorMessageEvent
	{
		public string ErrorMessage => new ServiceLocatorHelper().MessageProvider.GetMessageStructure("GetEmbededContainersByDatabaseEvent").Message;

		public bool IgnoreAbort => false;

		public OpenCreateNewContainerWindowEvent.OpenCreateNewContainerWindowEventOutput EventInput { get; }

		public IOrchestrationAborter OrchestrationAborter { get; }

		public GetEmbededContainersByDatabaseCollectionEvent(OpenCreateNewContainerWindowEvent.OpenCreateNewContainerWindowEventOutput eventInput, IOrchestrationAborter orchestrationAborter)
		{
			EventInput = eventInput;
			OrchestrationAborter = orchestrationAborter;
		}
	}
}
