/*
 * Orchestration event that carries an opened database to the step that loads its validations. It
 * takes no aborter, and its error message is read from the message provider on each access.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events.Outputs;
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events
{
	public class LoadValidationsEvent : IOrchestrationEvent, IEvent, IErrorMessageEvent
	{
		public bool IgnoreAbort => false;

		public string ErrorMessage => new ServiceLocatorHelper().MessageProvider.GetMessageStructure("LoadValidationsEvent").Message;

		public DatabaseOutput DatabaseInput { get; }

		public LoadValidationsEvent(DatabaseOutput databaseInput)
		{
			DatabaseInput = databaseInput;
		}
	}
}
