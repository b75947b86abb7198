using System.Collections.Generic;

using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;

namespace VELMELIN.RTP.WPF.Event
{
    /// <summary>
    /// Asks the table to display a cell, with callbacks to run when focusing finishes.
    /// </summary>
    public class DisplayCellEvent : IEvent
    {
        public DisplayCellEvent(ITableManager tableManager, IControlManager controlManager, IEnumerable<OnFinishEventCallback> onFinishEventHandlers = null)
        {
            this.TableManager = tableManager;
            this.ControlManager = controlManager;
            // A null argument becomes an empty list, so consumers never receive null.
            this.OnFinishEventHandlers = onFinishEventHandlers ?? new List<OnFinishEventCallback>();
        }

        /// <summary>
        /// Gets the table that will be focused.
        /// </summary>
        public ITableManager TableManager { get; }

        /// <summary>
        /// Gets the control manager.
        /// </summary>
        public IControlManager ControlManager { get; }

        /// <summary>
        /// Gets the callbacks for when the focus has finish.
        /// </summary>
        public IEnumerable<OnFinishEventCallback> OnFinishEventHandlers { get; }
    }
}
