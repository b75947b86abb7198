/*
 * Orchestration event that opens the window for creating a new container. Its output object is
 * created empty in the constructor and has setters for the new container's file path and the
 * chosen database collection. That object is then passed as input to
 * GetEmbededContainersByDatabaseCollectionEvent, and the aborter lets the window step end the
 * orchestration.
 */
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events
{
	public class OpenCreateNewContainerWindowEvent : IOrchestrationEvent, IEvent, IErrorMessageEvent
	{
		public class OpenCreateNewContainerWindowEventOutput
		{
			public string NewContainerFilePath { get; set; }

			public IDatabaseCollection SelectedDatabaseCollection { get; set; }
		}

		public bool IgnoreAbort => false;

		public string ErrorMessage => new ServiceLocatorHelper().MessageProvider.GetMessageStructure("OpenCreateNewContainerWindowEvent").Message;

		public IOrchestrationAborter OrchestrationAborter { get; }

		public OpenCreateNewContainerWindowEventOutput EventOutput { get; }

		public OpenCreateNewContainerWindowEvent(IOrchestrationAborter orchestrationAborter)
		{
			OrchestrationAborter = orchestrationAborter;
			EventOutput = new OpenCreateNewContainerWindowEventOutput();
		}
	}
}
