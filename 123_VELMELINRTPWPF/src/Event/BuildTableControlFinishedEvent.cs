/*
 * Event payload that bundles a table manager, a control manager and the finish callbacks into one
 * object; every property is get-only and set once in the constructor. The callbacks sequence is
 * kept as the very reference passed in, so a null argument stays null for consumers and later
 * changes to a mutable source collection show through the property.
 */
using System.Collections.Generic;
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;

namespace VELMELIN.RTP.WPF.Event
{
    public class BuildTableControlFinishedEvent : IEvent
    {
        public BuildTableControlFinishedEvent(ITableManager tableManager, IControlManager controlManager,
            IEnumerable<OnFinishEventCallback> onFinishEventHandlers)
        {
            this.TableManager = tableManager;
            this.ControlManager = controlManager;
            this.OnFinishEventHandlers = onFinishEventHandlers;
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
    }
}
