using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.WPF.Helpers.Interfaces;

namespace VELMELIN.RTP.WPF.Event
{
    /// <summary>
    /// Requests that the table structure be expanded along one orientation.
    /// </summary>
    public class ExpandTableStructureEvent : IEvent
    {
        public ExpandTableStructureEvent(HeaderOrientation orientation, ITableManager tableManager, IControlManager controlManager)
        {
            this.Orientation = orientation;
            this.TableManager = tableManager;
            this.ControlManager = controlManager;
        }

        /// <summary>
        /// Gets the table orientation.
        /// </summary>
        public HeaderOrientation Orientation { get; private set; }

        /// <summary>
        /// Gets the table manager.
        /// </summary>
        public ITableManager TableManager { get; }

        /// <summary>
        /// Gets the control manager.
        /// </summary>
        public IControlManager ControlManager { get; }
    }
}
