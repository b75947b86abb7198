/*
 * Orchestration event for opening the reports selector, with or without a database. The
 * parameterless constructor leaves DatabaseOutput null, so that property can be null.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events.Outputs;
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events
{
	public class OpenReportsSelectorEvent : IOrchestrationEvent, IEvent, IErrorMessageEvent
	{
		public bool IgnoreAbort => false;

		public string ErrorMessage => new ServiceLocatorHelper().MessageProvider.GetMessageStructure("OpenReportsSelectorEvent").Message;

		public DatabaseOutput DatabaseOutput { get; }

		public OpenReportsSelectorEvent()
		{
		}

		public OpenReportsSelectorEvent(DatabaseOutput databaseInput)
		{
			DatabaseOutput = databaseInput;
		}
	}
}
