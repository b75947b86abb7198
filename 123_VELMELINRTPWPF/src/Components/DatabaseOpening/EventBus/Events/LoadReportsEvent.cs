/*
 * Orchestration event that carries an opened database to the step that loads its reports. It takes
 * no aborter, and its error message is read from the message provider on each access.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events.Outputs;
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events
{
	public class LoadReportsEvent : IOrchestrationEvent, IEvent, IErrorMessageEvent
	{
		public bool IgnoreAbort => false;

		public string ErrorMessage => new ServiceLocatorHelper().MessageProvider.GetMessageStructure("LoadReportsEvent").Message;

		public DatabaseOutput DatabaseInput { get; }

		public LoadReportsEvent(DatabaseOutput databaseInput)
		{
			DatabaseInput = databaseInput;
		}
	}
}
