/*
 * Orchestration event that carries an opened database to the step that resolves its database
 * collection. EventOutput is created in the constructor, so it is never null, and the handler
 * writes the result into it. GetEmbededContainersByDatabaseEvent takes that same output object as
 * its input. ErrorMessage is looked up from the message provider each time it is read.
 */
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events.Outputs;
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.Components.ContainerManagement.EventBus.Events
{
	public class GetDatabaseCollectionEvent : IOrchestrationEvent, IEvent, IErrorMessageEvent
	{
		public class GetDatabaseCollectionEventOutput
		{
			public IDatabaseCollection? DatabaseCollection { get; set; }
		}

		public DatabaseOutput DatabaseInput { get; }

		public string ErrorMessage => new ServiceLocatorHelper().MessageProvider.GetMessageStructure("GetDatabaseCollectionEvent").Message;

		public bool IgnoreAbort => false;

		public GetDatabaseCollectionEventOutput EventOutput { get; set; }

		public IOrchestrationAborter OrchestrationAborter { get; }

		public GetDatabaseCollectionEvent(DatabaseOutput databaseInput, IOrchestrationAborter orchestrationAborter)
		{
			DatabaseInput = databaseInput;
			EventOutput = new GetDatabaseCollectionEventOutput();
			OrchestrationAborter = orchestrationAborter;
		}
	}
}
