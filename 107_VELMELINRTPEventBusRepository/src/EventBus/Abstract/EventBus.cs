/*
 * Keeps a list of registered handlers and dispatches each published event to the handlers whose
 * IEventHandler<T> matches the event's type, each on its own newly started Task, so publishing
 * does not wait for handling. A handler that throws is logged and its failure is republished as an
 * ErrorEvent, and OnHandlingStart and OnHandlingFinished bracket each handler run. Orchestration
 * reuses the internal handler lookup and task factory to run events in ordered steps and wait for
 * them.
 */
using log4net;
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace VELMELIN.RTP.EventBusRepository.EventBus.Abstract
{
    public class EventBus : IEventBus
    {
        /// <summary>
        /// Duplicates are allowed: a handler registered twice is started twice for each matching
        /// event.
        /// </summary>
        private List<IEventHandler> _handlers;

        /// <summary>
        /// Protected internal so Orchestration can log through the bus.
        /// </summary>
        protected internal ILog log;

        public EventBus(ILog log)
        {
            _handlers = new List<IEventHandler>();
            this.log = log;
        }

        public delegate void HandlingEventDelegate(IEvent _event);
        
        public event HandlingEventDelegate OnHandlingStart;

        public event HandlingEventDelegate OnHandlingFinished;

        /// <summary>
        /// Returns true once the matching handler tasks have been started, before they finish, so a
        /// handler's failure does not change the result; false means a start failed, possibly after
        /// earlier handlers were already started.
        /// </summary>
        public bool PublishEvent<T>(T _event) where T : IEvent
        {
            log.Info("Publishing event: " + _event);
            try
            {
                foreach (var handler in GetHandlersForEvent(_event))
                {
                    GetTaskForHandler(handler, _event).Start();
                }
                return true;
            }
            catch (Exception ex)
            {
                log.Error(_event);
                log.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Matches on the compile-time T, e.g. PublishEvent(new ErrorEvent(ex)) finds handlers
        /// implementing IEventHandler&lt;ErrorEvent&gt;; the query is lazy and reads _handlers only
        /// when enumerated.
        /// </summary>
        internal IEnumerable<IEventHandler<T>> GetHandlersForEvent<T>(T _event) where T : IEvent
        {
            return _handlers.Where(x => x is IEventHandler<T>).Cast<IEventHandler<T>>();
        }

        internal Task GetTaskForHandler<T>(IEventHandler<T> handler, T _event) where T : IEvent
        {
            // Returned unstarted; callers must call Start, as PublishEvent and
            // Orchestration.RunTasks do.
            return new Task(() => DoWork(handler, _event));
        }

        private void DoWork<T>(IEventHandler<T> handler, T _event) where T : IEvent
        {
            try
            {
                InvokeOnHandlingStart(_event);
                log.Info("Handling event " + _event + " with handler " + handler);
                handler.Handle(_event);
            }
            catch (Exception ex)
            {
                log.Error(_event);
                log.Error(handler);
                log.Error(ex);

                // Failures are turned into an ErrorEvent; if an ErrorEvent handler itself throws,
                // the failure is only logged.
                if(_event is Event.ErrorEvent)
                {
                    return;
                }
                if(_event is IErrorMessageEvent errorMessageEvent)
                {
                    PublishEvent(new Event.ErrorEvent(ex, errorMessageEvent.ErrorMessage));
                }
                else
                {
                    PublishEvent(new Event.ErrorEvent(ex));
                }
                
            }
            finally
            {
                // Runs even when the handler threw, after the ErrorEvent has been published.
                InvokeOnHandlingFinished(_event);
            }
        }

        private void InvokeOnHandlingFinished(IEvent _event)
        {
            if(OnHandlingFinished != null)
            {
                OnHandlingFinished(_event);
            }
        }

        private void InvokeOnHandlingStart(IEvent _event)
        {
            if (OnHandlingStart != null)
            {
                OnHandlingStart(_event);
            }
        }

        public bool RegisterEventHandler(IEventHandler eventHandler)
        {
            try
            {
                log.Info("Registering event handler:" + eventHandler);
                _handlers.Add(eventHandler);
                return true;
            }
            catch (Exception ex)
            {
                log.Error(eventHandler);
                log.Error(ex);
                return false;
            }

        }

        public bool UnregisterEventHandler<T>()
        {
            try
            {
                log.Info("Unregistering events handler: " + typeof(T).ToString());
                // ToList snapshots the matches, because removing from _handlers while enumerating
                // it would throw; T may be a handler class or interface, and every handler
                // assignable to it is removed.
                foreach (var handler in _handlers.Where(x => x is T).ToList())
                {
                    _handlers.Remove(handler);
                }
                return true;
            }
            catch(Exception ex)
            {
                log.Error(ex);
                return false;
            }
        }

        public IOrchestration CreateOrchestration()
        {
            return new Orchestration.Orchestration(this);
        }
    }
}
