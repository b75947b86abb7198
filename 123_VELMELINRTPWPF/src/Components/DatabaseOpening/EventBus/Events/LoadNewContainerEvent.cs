/*
 * Carries the step that attaches the mapping and validation containers to the already opened data
 * connections. It holds the connections to attach to, the database collection chosen in an earlier
 * step, and the aborter. Its handler writes the validation container name back into DatabaseInput
 * for later steps.
 */
using VELMELIN.DAL.Connector.SQLite;
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Components.ContainerManagement.EventBus.Events;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events.Outputs;
using VELMELIN.RTP.WPF.Helpers;
using System.Windows;
using VELMELIN.DAL.Connector;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events
{
    public class LoadNewContainerEvent : IOrchestrationEvent, IErrorMessageEvent
    {
        public LoadNewContainerEvent(DatabaseOutput databaseInput, GetDatabaseCollectionEvent.GetDatabaseCollectionEventOutput eventInput, IOrchestrationAborter orchestrationAborter)
        {
            DatabaseInput = databaseInput;
            OrchestrationAborter = orchestrationAborter;
            EventInput = eventInput;
        }

        public bool IgnoreAbort => false;

        /// <summary>
        /// The message is read from the provider under this event's key each time the property is
        /// read.
        /// </summary>
        public string ErrorMessage => new ServiceLocatorHelper().MessageProvider.GetMessageStructure("LoadNewContainerEvent").Message;

        public DatabaseOutput DatabaseInput { get; }

        public IOrchestrationAborter OrchestrationAborter { get; }


        public GetDatabaseCollectionEvent.GetDatabaseCollectionEventOutput EventInput { get; }
    }
}
