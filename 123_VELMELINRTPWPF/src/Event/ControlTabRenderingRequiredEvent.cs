/*
 * Event payload pairing a WPF control with table and control managers; the constructor folds the
 * given finish callbacks into a multicast event, and InvokeOnFinishEvent fires them with both
 * managers as arguments.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using System.Collections.Generic;
using System.Windows.Controls;

namespace VELMELIN.RTP.WPF.Event
{
    public class ControlTabRenderingRequiredEvent : IEvent
    {
        public Control control { get; private set; }

        public ITableManager TableManager { get; private set; }

        public IControlManager ControlManager { get; private set; }

        public event OnFinishEventCallback OnFinishEvent;

        public ControlTabRenderingRequiredEvent(Control control, ITableManager tableManager, IControlManager controlManager, IEnumerable<OnFinishEventCallback> onFinishedEventHandlers)
        {
            this.control = control;
            ControlManager = controlManager;
            TableManager = tableManager;
            // A null callback list leaves the event without subscribers, and a callback listed
            // twice is subscribed twice, so it runs twice.
            if (onFinishedEventHandlers != null)
            {
                foreach (var eventCallback in onFinishedEventHandlers)
                {
                    this.OnFinishEvent += eventCallback;
                }
            }
        }

        internal void InvokeOnFinishEvent(object sender)
        {
            // The sender argument is ignored; with no subscribers the null-conditional call does
            // nothing.
            OnFinishEvent?.Invoke(TableManager, ControlManager);
        }
    }
}
