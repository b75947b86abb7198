/*
 * Collects events into numbered steps and, on Execute, runs the steps in ascending order on a
 * background task, starting a step's handler tasks together and waiting for them all before the
 * next step. Handler lookup and task creation come from the owning EventBus, so events get the
 * same DoWork error handling as published ones. Abort sets a flag checked at each step; afterwards
 * only events marked IgnoreAbort run.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace VELMELIN.RTP.EventBusRepository.Orchestration
{
    public class Orchestration : IOrchestration, IOrchestrationAborter
    {
        private readonly EventBus.Abstract.EventBus _eventBus;

        /// <summary>
        /// Step number to events in the order added; keys need not be contiguous, and an event
        /// added twice runs twice.
        /// </summary>
        private readonly Dictionary<int, List<object>> _orchestration;
        public int HighestUsedStep
        {
            get
            {
                // E.g. steps 3 and 7 give 7; no steps gives 0.
                if (_orchestration.Keys.Any())
                {
                    return _orchestration.Keys.Max();
                }
                return 0;
            }
        }

        private bool _isAborted;

        internal Orchestration(EventBus.Abstract.EventBus eventBus)
        {
            this._eventBus = eventBus;
            _isAborted = false;
            _orchestration = new Dictionary<int, List<object>>();
        }

        public IOrchestration AddEvent<T>(int step, T _event) where T : IOrchestrationEvent
        {
            // Checks the handlers registered at this moment; one registered later does not bring
            // back an event discarded here.
            var handlers = _eventBus.GetHandlersForEvent(_event);

            if (handlers.Any())
            {
                if (_orchestration.ContainsKey(step))
                {
                    _orchestration[step].Add(_event);
                }
                else
                {
                    _orchestration.Add(step, new List<object>() { _event });
                }
                
            }

            return this;
        }

        public Task Execute()
        {
            _eventBus.log.Info("Executing orchestration");

            try
            {
                // Returns at once; awaiting the returned task tells the caller when the last step
                // has finished.
                return Task.Run(() =>
                {

                    foreach (var pair in _orchestration.OrderBy(x => x.Key))
                    {

                        IEnumerable<Task> tasks = null;
                        if (_isAborted)
                        {
                            // The flag is read once per step, so an abort during a step lets its
                            // started tasks finish; the cast holds because AddEvent only accepts
                            // IOrchestrationEvent.
                            tasks = GetTasksForEvent(pair.Value.Where(x => (x as IOrchestrationEvent).IgnoreAbort));
                            RunTasks(tasks);
                        }
                        else
                        {
                            tasks = GetTasksForEvent(pair.Value);
                            RunTasks(tasks);
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                _eventBus.log.Error(ex);
                return null;
            }
        }

        private void RunTasks(IEnumerable<Task> tasks)
        {
            if (tasks != null && tasks.Count() > 0)
            {
                foreach (var task in tasks)
                {
                    task.Start();
                }
                // Blocks until each task of the step ends; handler exceptions are caught in
                // DoWork, so they do not fault these tasks.
                Task.WaitAll(tasks.ToArray());
            }
        }

        private IEnumerable<Task> GetTasksForEvent(IEnumerable<object> events)
        {
            // A List, so RunTasks counts, starts and waits on the same Task objects rather than
            // new ones.
            var tasks = new List<Task>();
            // dynamic binds T to each event's runtime type, so handlers match as if the event were
            // published directly.
            foreach (dynamic _event in events)
            {
                var handlers = _eventBus.GetHandlersForEvent(_event);
                foreach (var handler in handlers)
                {
                    tasks.Add(_eventBus.GetTaskForHandler(handler, _event));
                }
            }
            return tasks;
        }

        public void Abort()
        {
            _isAborted = true;
        }

        public IOrchestrationAborter GetAborter()
        {
            return this;
        }
    }
}
