/*
 * Orchestration event that asks for the embedded containers of the database collection resolved
 * for an opened database. It holds the opened database and the output object that
 * GetDatabaseCollectionEvent's handler fills, so it has to be published after that step. The
 * handler reads DatabaseCollection from it and can stop the run through the aborter.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events.Outputs;
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.Components.ContainerManagement.EventBus.Events
{
	public class GetEmbededContainersByDatabaseEvent : IOrchestrationEvent, IEvent, IErrorMessageEvent
	{
		public string ErrorMessage => new ServiceLocatorHelper().MessageProvider.GetMessageStructure("GetEmbededContainersByDatabaseEvent").Message;

		public bool IgnoreAbort => false;

		public GetDatabaseCollectionEvent.GetDatabaseCollectionEventOutput EventInput { get; }

		public IOrchestrationAborter OrchestrationAborter { get; }

		public DatabaseOutput DatabaseInput { get; }

		public GetEmbededContainersByDatabaseEvent(DatabaseOutput databaseInput, GetDatabaseCollectionEvent.GetDatabaseCollectionEventOutput eventInput, IOrchestrationAborter orchestrationAborter)
		{
			DatabaseInput = databaseInput;
			EventInput = eventInput;
			OrchestrationAborter = orchestrationAborter;
		}
	}
}
