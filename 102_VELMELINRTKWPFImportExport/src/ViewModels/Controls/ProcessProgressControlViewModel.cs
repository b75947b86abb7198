/*
 * Tracks a multi-step import/export process for a WPF progress view. The constructor gathers the
 * steps of every notification provider into ProgressStep items, marks the first and last, and
 * subscribes to each provider's log, step and progress events. The handlers run on the UI
 * dispatcher to update step states, the current step's progress and the log list, and raise
 * PropertyChanged for bindings. Providers appended later mark all earlier steps done, and their
 * steps are numbered after them. Once ProcessFinished is set, the handlers ignore further events
 * and the window is allowed to close.
 */
using VELMELIN.RTK.ImportExport.Notifications;
using VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments;
using VELMELIN.RTK.WPF.ImportExport.Interfaces;
using VELMELIN.RTK.WPF.ImportExport.Models;
using VELMELIN.RTK.WPF.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace VELMELIN.RTK.WPF.ImportExport.ViewModels.Controls
{
    public abstract class ProcessProgressControlViewModel : IProcessProgressControl, INotifyPropertyChanged
    {
        #region Attributes

        /// <summary>
        /// The whole sequence is replaced rather than edited in place, so every change goes through
        /// the setter and raises PropertyChanged for Steps.
        /// </summary>
        private IEnumerable<IProgressStep> _steps;
        private IEnumerable<INotificationProvider> _notificationProviders;
        private bool _processFinished;
        private bool _processFailed;
        private bool _showLogs;
        /// <summary>
        /// An ObservableCollection, so bound lists update on each Add; Provider_OnLog adds to it
        /// only inside the dispatcher call.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<ILogMessage> _logMessages;
        #endregion

        #region Properties
        public string? FolderLocation { get; set; }
        public IEnumerable<IProgressStep> Steps
        {
            get
            {
                return _steps;
            }
            set
            {
                _steps = value;
                OnPropertyChanged(nameof(Steps));
            }
        }
        public System.Collections.ObjectModel.ObservableCollection<ILogMessage> LogMessages
        {
            get
            {
                return _logMessages;
            }
            set
            {
                _logMessages = value;
                OnPropertyChanged(nameof(LogMessages));
            }
        }
        /// <summary>
        /// Set by Provider_OnNextStep without raising a change notification; read by StopProgress
        /// and Provider_OnStepProgress.
        /// </summary>
        public IProgressStep? CurrentStep { get; set; }
        public bool ProcessFinished
        {
            get
            {
                return _processFinished;
            }
            set
            {
                _processFinished = value;
                OnPropertyChanged(nameof(ProcessFinished));
            }
        }
        public bool ProcessFailed
        {
            get
            {
                return _processFailed;
            }
            set
            {
                _processFailed = value;
                OnPropertyChanged(nameof(ProcessFailed));
            }
        }
        public bool ShowLogs
        {
            get
            {
                return _showLogs;
            }
            set
            {
                _showLogs = value;
                OnPropertyChanged(nameof(ShowLogs));
                // LogsVisibility is computed from _showLogs, so it needs its own notification each
                // time ShowLogs changes.
                OnPropertyChanged(nameof(LogsVisibility));
            }
        }
        public Visibility LogsVisibility
        {
            get
            {
                if (!_showLogs)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }
        public ICommand OpenLocationCommand { get; }
        public ICommand CloseWindowCommand { get; }
        public ICommand OnClosingCommand { get; }
        #endregion

        #region Events
        public event PropertyChangedEventHandler? PropertyChanged;
        #endregion
        #region Constructor

        /// <summary>
        /// The providers must yield at least one step in total, because BuildSteps calls First()
        /// and Last() on the list. When shouldWaitForSteps is true, a placeholder step signals that
        /// AppendNotificationProviders will add more steps.
        /// </summary>
        public ProcessProgressControlViewModel(IEnumerable<INotificationProvider> notificationProviders, bool shouldWaitForSteps)
        {
            _notificationProviders = notificationProviders;
            _logMessages = new System.Collections.ObjectModel.ObservableCollection<ILogMessage>();
            BuildSteps(_notificationProviders, shouldWaitForSteps);

            // Opening the location is enabled only after a successful finish; StopProgress sets
            // both flags, so a stopped process leaves it disabled.
            OpenLocationCommand = new CommandHandler(OpenLocation, parameter => ProcessFinished && !ProcessFailed);
            CloseWindowCommand = new CommandHandler(WindowClose, parameter => true);
            OnClosingCommand = new CommandHandler(OnClosing, parameter => true);
        }
        #endregion
        #region Methods
        /// <summary>
        /// Only the new providers get steps and event subscriptions here; the providers already
        /// stored are not subscribed again.
        /// </summary>
        public void AppendNotificationProviders(params IEnumerable<INotificationProvider> notificationProviders)
        {
            _notificationProviders = _notificationProviders.Concat(notificationProviders);
            AppendSteps(notificationProviders);
        }
        private void OpenLocation(object parameter)
        {
            // For a FolderLocation of C:\out\result.csv, the arguments become /select,
            // "C:\out\result.csv", so Explorer opens the folder with that item selected.
            var arguments = "/select, \"" + FolderLocation + "\"";
            Process.Start("explorer.exe", arguments);
        }
        private void WindowClose(object parameter)
        {
            if (parameter is Window window)
            {
                window.Close();
            }
        }

        /// <summary>
        /// Used for the window's closing event: while the process is still running, the close is
        /// cancelled and the window stays open.
        /// </summary>
        private void OnClosing(object parameter)
        {
            if (parameter is System.ComponentModel.CancelEventArgs cancelArgs)
            {
                if (!ProcessFinished)
                {
                    cancelArgs.Cancel = true;
                }
            }
        }
        private void BuildSteps(IEnumerable<INotificationProvider> notificationProviders, bool shouldWaitForSteps)
        {
            // Each provider's steps are flattened in provider order and wrapped for display.
            var progressSteps = notificationProviders
                .SelectMany(provider => provider.GetSteps())
                .Select(step => new ProgressStep(step))
                .ToList();

            if (shouldWaitForSteps)
            {
                // The placeholder's order is one past the last real step; for example, real steps
                // ordered 1 to 3 give a placeholder of 4.
                progressSteps.Add(new PlaceholderStep(progressSteps.Last().Order + 1));
            }

            // Last is set before First, so with a single step the second assignment wins and that
            // step is marked Beginning.
            progressSteps.Last().StepLocation = ProgressStepLocation.End;
            progressSteps.First().StepLocation = ProgressStepLocation.Beginning;

            SetupLogging(notificationProviders);

            Steps = progressSteps;
        }
        private void AppendSteps(IEnumerable<INotificationProvider> notificationProviders)
        {
            var progressSteps = notificationProviders
                .SelectMany(provider => provider.GetSteps())
                .Select(step => new ProgressStep(step))
                .ToList();

            // Only the last new step is marked End, because the new steps follow the existing
            // ones.
            progressSteps.Last().StepLocation = ProgressStepLocation.End;

            SetupLogging(notificationProviders);

            var initialSteps = Steps.ToList();

            // Real steps now arrive, so the placeholder that stood in for them is removed.
            if (initialSteps.Last() is PlaceholderStep)
            {
                initialSteps.RemoveAt(initialSteps.Count() - 1);
            }

            // Appending new steps means every earlier step counts as completed.
            initialSteps.ForEach(step => (step as ProgressStep).State = ProgressStepState.Done);

            // The new steps are renumbered to follow the last kept step, whatever order they had.
            // If the kept steps end at 3 and two steps arrive, they become 4 and 5.
            int newStepOrder = initialSteps.Last().Order;
            foreach (var progressStep in progressSteps)
            {
                newStepOrder++;
                progressStep.Order = newStepOrder;
            }

            // The old last step was End; it becomes Middle. A lone kept step keeps its Beginning
            // mark from BuildSteps.
            if (initialSteps.Count() > 1)
            {
                (initialSteps.Last() as ProgressStep).StepLocation = ProgressStepLocation.Middle;
            }

            // Assigning through the setter raises PropertyChanged, so the view rebinds to the
            // combined list.
            Steps = initialSteps.Concat(progressSteps);
        }
        private void SetupLogging(IEnumerable<INotificationProvider> notificationProviders)
        {
            foreach (var provider in notificationProviders)
            {
                // Each lambda captures the severity, so one handler serves all four log events.
                provider.OnInfo += (sender, e) => Provider_OnLog(sender, e, LogSeverity.Info);
                provider.OnFatal += (sender, e) => Provider_OnLog(sender, e, LogSeverity.Fatal);
                provider.OnError += (sender, e) => Provider_OnLog(sender, e, LogSeverity.Error);
                provider.OnWarning += (sender, e) => Provider_OnLog(sender, e, LogSeverity.Warning);
                provider.OnNextStep += Provider_OnNextStep;
                provider.OnStepProgress += Provider_OnStepProgress;
            }
        }
        /// <summary>
        /// Ends the process as failed: every provider handler then returns early, the window may
        /// close, and the step that was running is shown as failed.
        /// </summary>
        internal void StopProgress()
        {
            ProcessFinished = true;
            ProcessFailed = true;

            if (CurrentStep is ProgressStep progressStep)
            {
                progressStep.State = ProgressStepState.Failed;
            }
        }

        #region Event methods

        /// <summary>
        /// Dispatcher.Invoke is synchronous, so the provider's thread waits until the UI has
        /// applied the change. A message above Info in the LogSeverity enum order opens the log
        /// panel automatically; this method never closes it.
        /// </summary>
        protected void Provider_OnLog(object sender, OnLoggingEventArgument e, LogSeverity logSeverity)
        {
            if (!_processFinished)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _logMessages.Add(new LogMessage(e.Message, e.Context, logSeverity));
                    if (!ShowLogs && logSeverity > LogSeverity.Info)
                    {
                        ShowLogs = true;
                    }
                });
            }
        }
        /// <summary>
        /// Steps are matched by name. Every step up to and including the previous step's order is
        /// marked Done; for example, a previous step of order 2 marks steps 1 and 2. The next step,
        /// if it is found in the list, becomes InProgress and the current step.
        /// </summary>
        private void Provider_OnNextStep(object sender, OnNextStepEventArgument e)
        {
            if (!_processFinished)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Step? previousStep = e.PreviousStep;
                    Step? nextStep = e.NextStep;

                    if (previousStep != null)
                    {
                        int previousStepOrder = Steps.SingleOrDefault(step => step.StepName == previousStep.Name).Order;
                        Steps.Where(step => step.Order <= previousStepOrder).ToList().ForEach(step => (step as ProgressStep).State = ProgressStepState.Done);
                    }

                    if (nextStep != null && Steps.SingleOrDefault(step => step.StepName == nextStep.Name) != null)
                    {
                        ProgressStep? nextProgressStep = Steps.SingleOrDefault(step => step.StepName == nextStep.Name) as ProgressStep;
                        nextProgressStep.State = ProgressStepState.InProgress;
                        CurrentStep = nextProgressStep;
                    }
                });
            }
        }

        /// <summary>
        /// The progress is stored as a fraction, and the cast to double keeps the division
        /// fractional: 30 of 120 gives 0.25.
        /// </summary>
        private void Provider_OnStepProgress(object sender, OnStepProgressEventArgument e)
        {
            if (!_processFinished)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (CurrentStep is ProgressStep progressStep)
                    {
                        progressStep.Progress = (double)e.CurrentStepProgress / e.OverallStepProgress;
                    }
                });
            }
        }
        #endregion
        #region Bind methods
        /// <summary>
        /// Raised on the calling thread; the event handlers set the properties inside dispatcher
        /// calls, so bindings are notified on the UI thread.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion
        #endregion
    }
}
