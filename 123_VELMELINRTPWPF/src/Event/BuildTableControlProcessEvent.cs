using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using System.Collections.Generic;

namespace VELMELIN.RTP.WPF.Event
{
    /// <summary>
    /// Carries a table through the processing step of building its control.
    /// </summary>
    public class BuildTableControlProcessEvent : IEvent
    {
        public BuildTableControlProcessEvent(ITableManager tableManager, IControlManager controlManager, IEnumerable<OnFinishEventCallback> onFinishEventHandlers, string initWarning)
        {
            this.TableManager = tableManager;
            this.ControlManager = controlManager;
            this.OnFinishEventHandlers = onFinishEventHandlers;
            // A null warning means the inconsistency evaluation is not started.
            this.InitialWarning = initWarning;
        }

        /// <summary>
        /// Gets the table manager.
        /// </summary>
        public ITableManager TableManager { get; }

        /// <summary>
        /// Gets the control manager.
        /// </summary>
        public IControlManager ControlManager { get; }

        /// <summary>
        /// Gets the on finish delegates.
        /// </summary>
        public IEnumerable<OnFinishEventCallback> OnFinishEventHandlers { get; }

        /// <summary>
        /// Gets the initial warning or null for not starting inconsistency evaluation.
        /// </summary>
        public string InitialWarning { get; }
    }
}
