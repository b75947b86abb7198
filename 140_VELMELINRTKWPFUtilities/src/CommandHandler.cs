using System;
using System.Linq;
using System.Windows.Input;

namespace VELMELIN.RTK.WPF.Utilities
{
    /// <summary>
    /// Command that runs an action and can execute only while every one of its checks returns true.
    /// </summary>
    public class CommandHandler : ICommand
    {
        private readonly Action<object> _action;
        private readonly Func<object, bool>[] _canExecuteFunctions;
        private EventHandler _canExecuteChanged;

        public CommandHandler(Action<object> action, params Func<object, bool>[] canExecuteFunctions)
        {
            _action = action;
            _canExecuteFunctions = canExecuteFunctions;
        }

        /// <summary>
        /// Raised by RaiseCanExecuteChanged and whenever WPF requeries commands
        /// (CommandManager.InvalidateRequerySuggested).
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                CommandManager.RequerySuggested += value;
                _canExecuteChanged += value;
            }
            remove
            {
                CommandManager.RequerySuggested -= value;
                _canExecuteChanged -= value;
            }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecuteFunctions.All(canExecute => canExecute(parameter));
        }

        public void Execute(object parameter)
        {
            _action(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            _canExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
