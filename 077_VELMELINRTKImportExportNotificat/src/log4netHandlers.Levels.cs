/*
 * Routes the notification provider's Info, Warning, Error and Fatal events to the matching level
 * of the log4net _logger through the shared Log helper, giving it that level's enabled flag and
 * logging method.
 */
using VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments;

namespace VELMELIN.RTK.ImportExport.Notifications.log4net
{
	internal partial class log4netHandlers
	{
		/// <summary>
		/// The same method group is passed twice; Log's two parameter types decide which overload
		/// each one binds to.
		/// </summary>
		public void NotificationProvider_OnInfo(object sender, OnLoggingEventArgument e) => Log(_logger.IsInfoEnabled, _logger.Info, _logger.Info, e);

		public void NotificationProvider_OnWarning(object sender, OnLoggingEventArgument e) => Log(_logger.IsWarnEnabled, _logger.Warn, _logger.Warn, e);

		public void NotificationProvider_OnError(object sender, OnLoggingEventArgument e) => Log(_logger.IsErrorEnabled, _logger.Error, _logger.Error, e);

		public void NotificationProvider_OnFatal(object sender, OnLoggingEventArgument e) => Log(_logger.IsFatalEnabled, _logger.Fatal, _logger.Fatal, e);
	}
}
