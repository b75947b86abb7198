/*
 * Holds a log message and an optional context object; ToString returns only the message, so the
 * context never shows up in text output.
 */
namespace VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments {
    public class OnLoggingEventArgument {
        public OnLoggingEventArgument(string message, object context) {
            Message = message;
            Context = context;
        }

        /// <summary>
        /// Context is set to null when no context is given.
        /// </summary>
        public OnLoggingEventArgument(string message) {
            Message = message;
            Context = null;
        }

        public string Message { get; }

        public object Context { get; }

        public override string ToString() {
            return Message;
        }
    }
}
