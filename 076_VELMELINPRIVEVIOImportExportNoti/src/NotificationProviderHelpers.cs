/*
 * Forwards a child provider's logging and step-progress events to callbacks supplied by the
 * caller, subscribing only the callbacks that are not null; OnNextStep is never forwarded here.
 */
using System;
using VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments;

namespace VELMELIN.RTK.ImportExport.Notifications {
    public static class NotificationProviderHelpers {
        /// <summary>
        /// Each call adds new subscriptions, so calling twice with the same callbacks makes each
        /// event run them twice, and nothing here ever unsubscribes.
        /// </summary>
        public static void ChainNotificationProviders(this INotificationProvider childNotificationProvider
                                                    , Action<object, OnLoggingEventArgument> onInfo = null
                                                    , Action<object, OnLoggingEventArgument> onWarning = null, Action<object, OnLoggingEventArgument> onError = null
                                                    , Action<object, OnLoggingEventArgument> onFatal = null, Action<object, OnStepProgressEventArgument> onStepProgress = null) {
            // Each lambda wraps its callback and passes the original sender through unchanged, and
            // the child's event keeps the callback referenced while the subscription lasts.
            if(onInfo != null) {
                childNotificationProvider.OnInfo += (sender, e) => onInfo(sender, e);
            }
            if(onWarning != null) {
                childNotificationProvider.OnWarning += (sender, e) => onWarning(sender, e);
            }
            if(onError != null) {
                childNotificationProvider.OnError += (sender, e) => onError(sender, e);
            }
            if(onFatal != null) {
                childNotificationProvider.OnFatal += (sender, e) => onFatal(sender, e);
            }
            if(onStepProgress != null) {
                childNotificationProvider.OnStepProgress += (sender, e) => onStepProgress(sender, e);
            }
        }
    }
}
