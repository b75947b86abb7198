using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using System;
using System.Linq;

namespace VELMELIN.RTP.EventBusRepository.Event
{
    /// <summary>
    /// Published by the bus whenever a handler throws; handlers of this type receive failures from
    /// other handlers.
    /// </summary>
    public class ErrorEvent : IEvent
    {
        public ErrorEvent(Exception exception)
        {
            Exception = exception;
        }

        /// <summary>
        /// The message is kept beside the exception as given and may be null.
        /// </summary>
        public ErrorEvent(Exception exception, string message)
        {
            Exception = exception;
            Message = message;
        }

        /// <summary>
        /// Exception of the error
        /// </summary>
        public Exception Exception { get; private set; }


        /// <summary>
        /// Additional information from exception throwing point
        /// </summary>
        public string Message { get; private set; }
    }
}
