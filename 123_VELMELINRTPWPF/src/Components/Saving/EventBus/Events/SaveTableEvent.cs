/*
 * Event asking for a single table to be saved through the given table and control managers, with
 * optional finish callbacks. A missing callback list becomes an empty one. The event does not
 * ignore an abort and supplies a looked-up error message.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using System.Collections.Generic;

namespace VELMELIN.RTP.WPF.Components.Saving.EventBus.Events
{
    public class SaveTableEvent :  IOrchestrationEvent, IErrorMessageEvent
    {
        public SaveTableEvent(ITableManager tableManager, IControlManager controlManager, List<OnFinishEventCallback> onFinishHandlers = null)
        {
            TableManager = tableManager;
            ControlManager = controlManager;
            OnFinishHandlers = onFinishHandlers ?? new List<OnFinishEventCallback>();
        }

        public ITableManager TableManager { get; }

        public IControlManager ControlManager { get; }
        public List<OnFinishEventCallback> OnFinishHandlers { get; }
        public bool IgnoreAbort => false;
        /// <summary>
        /// Each read builds a ServiceLocatorHelper and looks up the message again.
        /// </summary>
        public string ErrorMessage => new ServiceLocatorHelper().MessageProvider.GetMessageStructure("SaveTableEvent").Message;
    }
}
