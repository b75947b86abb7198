/*
 * Orchestration event that opens a database from a file path given by a file-dialog output.
 * EventOutput starts as an empty DatabaseOutput, the type that later events such as
 * LoadReportsEvent take as input. ErrorMessage formats the message template with
 * EventInput.FilePath, so a failure message can name the file.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events.Outputs;
using VELMELIN.RTP.WPF.Components.FileDialogs.EventBus.Events.Outputs;
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events
{
	public class OpenDatabaseFromFilePathEvent : IOrchestrationEvent, IEvent, IErrorMessageEvent
	{
		public FilePathEventOutput EventInput { get; }

		public IOrchestrationAborter OrchestrationAborter { get; }

		public bool IgnoreAbort => false;

		public string ErrorMessage => string.Format(new ServiceLocatorHelper().MessageProvider.GetMessageStructure("OpenDatabaseFromFilePathEvent").Message, EventInput.FilePath);

		public DatabaseOutput EventOutput { get; }

		public OpenDatabaseFromFilePathEvent(FilePathEventOutput eventInput, IOrchestrationAborter orchestrationAborter)
		{
			EventInput = eventInput;
			OrchestrationAborter = orchestrationAborter;
			EventOutput = new DatabaseOutput();
		}
	}
}
