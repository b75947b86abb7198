/*
 * Event asking for all open tables to be saved. It can carry a ShouldSaveTables decision from an
 * earlier EnsureAllTablesSaved step, plus callbacks to run when it finishes. It also supplies a
 * looked-up error message and does not ignore an abort.
 */
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using System.Collections.Generic;

namespace VELMELIN.RTP.WPF.Components.Saving.EventBus.Events
{
    public class SaveAllTablesEvent : IOrchestrationEvent, IErrorMessageEvent
    {
        public EnsureAllTablesSavedEvent.EnsureAllTablesSavedEventOutput Input;

        public SaveAllTablesEvent(List<OnFinishEventCallback> onFinishEventHandlers = null, EnsureAllTablesSavedEvent.EnsureAllTablesSavedEventOutput input = null)
        {
            OnFinishEventHandlers = onFinishEventHandlers ?? new List<OnFinishEventCallback>();
            // Without an input, ShouldSaveTables defaults to true, so the event saves tables when
            // used on its own.
            Input = input ?? new EnsureAllTablesSavedEvent.EnsureAllTablesSavedEventOutput { ShouldSaveTables = true};
        }

        public List<OnFinishEventCallback> OnFinishEventHandlers { get; }

        /// <summary>
        /// The message is looked up again on every read, not cached.
        /// </summary>
        public string ErrorMessage => new ServiceLocatorHelper().MessageProvider.GetMessageStructure("SaveAllTablesEvent").Message;

        public bool IgnoreAbort => false;
    }
}
