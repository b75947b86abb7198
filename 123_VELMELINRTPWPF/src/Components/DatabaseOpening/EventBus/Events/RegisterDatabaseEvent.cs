/*
 * Orchestration event that carries an opened database to the registration step. Unlike the other
 * events, it has no error message and no aborter.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events.Outputs;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events
{
	public class RegisterDatabaseEvent : IOrchestrationEvent, IEvent
	{
		public bool IgnoreAbort => false;

		public DatabaseOutput DatabaseOutput { get; }

		public RegisterDatabaseEvent(DatabaseOutput databaseInput)
		{
			DatabaseOutput = databaseInput;
		}
	}
}
