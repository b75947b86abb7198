using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.WPF.Helpers;
using System.Collections.Generic;
using System.Windows.Media;

namespace VELMELIN.RTP.WPF.Event
{
    /// <summary>
    /// Requests the build of a table control for a table code and instance.
    /// </summary>
    public class BuildTableControlStartEvent : IEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BuildTableControlStartEvent"/> class.
        /// </summary>
        /// <param name="tableCode">Table code.</param>
        /// <param name="instanceID">Instance ID.</param>
        /// <param name="onFinishEventHandlers">On finish event handlers.</param>
        /// <param name="tabColor">Tab color.</param>
        public BuildTableControlStartEvent(ICode tableCode, int instanceID, IEnumerable<OnFinishEventCallback> onFinishEventHandlers, Brush tabColor = null)
        {
            this.TableCode = tableCode;
            this.InstanceID = instanceID;
            // A null brush leaves the tab color unset.
            this.TabColor = tabColor;
            // Stored as given without copying; may be null.
            this.OnFinishEventHandlers = onFinishEventHandlers;
        }

        /// <summary>
        /// Gets the table code.
        /// </summary>
        public ICode TableCode { get; }

        /// <summary>
        /// Gets the instance ID.
        /// </summary>
        public int InstanceID { get; }

        /// <summary>
        /// Gets the on finish delegates.
        /// </summary>
        public IEnumerable<OnFinishEventCallback> OnFinishEventHandlers { get; }

        /// <summary>
        /// Gets the tab color.
        /// </summary>
        public Brush TabColor { get; }
    }
}
