using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using System.Windows;

namespace VELMELIN.RTP.WPF.Event
{
    /// <summary>
    /// Asks for the activation window to be opened.
    /// </summary>
    public class OpenActivationWindowEvent : IEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OpenActivationWindowEvent"/> class.
        /// </summary>
        /// <param name="window">Activation window</param>
        public OpenActivationWindowEvent(Window window)
        {
            this.Window = window;
        }

        /// <summary>
        /// Gets the window.
        /// </summary>
        public Window Window { get; }
    }
}
