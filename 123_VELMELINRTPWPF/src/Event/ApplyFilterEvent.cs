using System.Collections.Generic;
using VELMELIN.RTP.DDS.Helpers;
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;

namespace VELMELIN.RTP.WPF.Event
{
    /// <summary>
    /// Requests filters to be applied to a table, with callbacks to run when applying finishes.
    /// </summary>
    public class ApplyFilterEvent : IEvent
    {
        public ApplyFilterEvent(ITableManager tableManager, IControlManager controlManager, IEnumerable<Filter> filters, IEnumerable<OnFinishEventCallback> onFinishEventHandlers = null) 
        { 
            this.TableManager = tableManager;
            this.ControlManager = controlManager;
            this.Filters = filters;
            // The callbacks are copied into a new list, so later changes to the caller's sequence
            // are not seen and a null argument becomes an empty list.
            this.OnFinishEventHandlers = onFinishEventHandlers != null ? new List<OnFinishEventCallback>(onFinishEventHandlers) : new List<OnFinishEventCallback>();
        }

        /// <summary>
        /// Gets the table where to apply the filter.
        /// </summary>
        public ITableManager TableManager { get; }

        /// <summary>
        /// Gets the control manager.
        /// </summary>
        public IControlManager ControlManager { get; }

        /// <summary>
        /// Gets the filters to apply.
        /// </summary>
        public IEnumerable<Filter> Filters { get; }

        /// <summary>
        /// Gets the callbacks for when the apply finish.
        /// </summary>
        public List<OnFinishEventCallback> OnFinishEventHandlers { get; }
    }
}
