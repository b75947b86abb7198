/*
 * Connects a notification provider's info, warning, error and fatal events to one log4net handler
 * set built for the given logger type.
 */
using VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments;
using System;

namespace VELMELIN.RTK.ImportExport.Notifications.log4net
{
	public static class log4netIntegration
	{
		public static void Addlog4netIntegration(this INotificationProvider notificationProvider, Type loggerType)
        {
			// Each call builds a new handler set and adds new subscriptions, so calling this twice
			// on one provider logs every event twice.
			var logHandlers = new log4netHandlers(loggerType);
			// The lambda delegates are not kept anywhere, so these subscriptions cannot later be
			// removed with -=.
			notificationProvider.OnInfo += new EventHandler<OnLoggingEventArgument>((s, e) => logHandlers.NotificationProvider_OnInfo(s, e));
			notificationProvider.OnWarning += new EventHandler<OnLoggingEventArgument>((s, e) => logHandlers.NotificationProvider_OnWarning(s, e));
			notificationProvider.OnError += new EventHandler<OnLoggingEventArgument>((s, e) => logHandlers.NotificationProvider_OnError(s, e));
			notificationProvider.OnFatal += new EventHandler<OnLoggingEventArgument>((s, e) => logHandlers.NotificationProvider_OnFatal(s, e));
		}
	}
}
