/*
 * Wraps a notification Step for binding: the name and message are read from the step, while order,
 * progress, state and location are kept here and raise PropertyChanged when set. ProgressLabel is
 * derived from State and Progress, so both of those setters also raise it.
 */
using System.ComponentModel;
using VELMELIN.RTK.ImportExport.Notifications;
using VELMELIN.RTK.WPF.ImportExport.Interfaces;

namespace VELMELIN.RTK.WPF.ImportExport.Models
{
    /// <summary>
    /// A notification provider's step as the progress control shows it: the step's text, its state
    /// and, while it runs, the share done.
    /// </summary>
    public class ProgressStep : IProgressStep, INotifyPropertyChanged
    {
        private readonly Step _step;
        private int _order;
        private double? _progress;
        /// <summary>
        /// Starts Incomplete; PlaceholderStep sets Placeholder instead.
        /// </summary>
        private ProgressStepState _state = ProgressStepState.Incomplete;
        private ProgressStepLocation _stepLocation = ProgressStepLocation.Middle;

        public ProgressStep(Step step)
        {
            _step = step;
            // The order is copied, so renumbering this item later leaves the Step unchanged.
            _order = step.Order;
        }

        public int Order
        {
            get => _order;
            set
            {
                _order = value;
                OnPropertyChanged(nameof(Order));
            }
        }

        public string StepName => _step.Name;

        public string NameLabel => _step.ProgressMessage;

        /// <summary>
        /// The share done while the step runs and its progress is known, e.g. "38 %"; empty
        /// otherwise.
        /// </summary>
        public string ProgressLabel => State == ProgressStepState.InProgress && Progress.HasValue ? $"{Progress.Value:P0}" : string.Empty;

        public double? Progress
        {
            get => _progress;
            set
            {
                _progress = value;
                OnPropertyChanged(nameof(Progress));
                // Setting null while the step runs empties the label.
                OnPropertyChanged(nameof(ProgressLabel));
            }
        }

        public ProgressStepState State
        {
            get => _state;
            set
            {
                _state = value;
                OnPropertyChanged(nameof(State));
                // Any state but InProgress empties the label, even while a progress value is kept.
                OnPropertyChanged(nameof(ProgressLabel));
            }
        }

        public ProgressStepLocation StepLocation
        {
            get => _stepLocation;
            set
            {
                _stepLocation = value;
                OnPropertyChanged(nameof(StepLocation));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Raised on every set, even when the value did not change; with no listeners nothing
            // is called.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
