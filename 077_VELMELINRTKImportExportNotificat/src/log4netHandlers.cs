/*
 * Writes notification messages to a log4net logger obtained for a given type. The shared Log
 * helper picks between plain and exception logging based on the event's context, and does nothing
 * when the level is disabled.
 */
using VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments;
using log4net;
using System;

namespace VELMELIN.RTK.ImportExport.Notifications.log4net
{
	internal partial class log4netHandlers
    {
		private readonly ILog _logger;

        public log4netHandlers(Type loggerType)
        {
			_logger = LogManager.GetLogger(loggerType);
		}

		/// <summary>
		/// A null context logs only the message, an Exception context is passed as the exception,
		/// and any other context is appended on a new line.
		/// </summary>
		private void Log(bool isLoggerEnabled, Action<string> loggingAction, Action<string, Exception> loggingExceptionAction, OnLoggingEventArgument e)
        {
			if (isLoggerEnabled)
			{
				if (e.Context == null)
				{
					loggingAction(e.Message);
					return;
				}
				if (e.Context is Exception)
				{
					loggingExceptionAction(e.Message, e.Context as Exception);
					return;
				}
				// For example, message "Saved" with context 42 logs "Saved\n42".
				loggingAction(string.Format("{0}\n{1}", e.Message, e.Context));
			}
		}

	}
}
