/*
 * Contract for a source of notifications: four logging events sharing one argument type,
 * step-change and step-progress events, and GetSteps to list the provider's steps.
 */
using System;
using System.Collections.Generic;
using VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments;

namespace VELMELIN.RTK.ImportExport.Notifications {
    public interface INotificationProvider {
        event EventHandler<OnLoggingEventArgument> OnInfo;
        event EventHandler<OnLoggingEventArgument> OnWarning;
        event EventHandler<OnLoggingEventArgument> OnError;
        event EventHandler<OnLoggingEventArgument> OnFatal;
        IEnumerable<Step> GetSteps();
        event EventHandler<OnNextStepEventArgument> OnNextStep;
        event EventHandler<OnStepProgressEventArgument> OnStepProgress;
    }
}
