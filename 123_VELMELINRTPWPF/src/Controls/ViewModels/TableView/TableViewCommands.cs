/*
 * Paging commands for a TableViewModel: each command reads CurrentPage and MaxPage from the shared
 * view model to decide whether it may run. On execution, it passes the target page number to the
 * callback it was built with instead of setting the page itself. IsEnabled lets the owner switch a
 * command off while a page change runs, and setting it raises CanExecuteChanged so bound buttons
 * requery. LastCommand and FirstCommand inherit the enablement rules of NextCommand and
 * PreviousCommand and change only the target page.
 */
using System;
using System.Windows.Input;

namespace VELMELIN.RTP.WPF.Controls.ViewModels.TableView
{
    // Base command for pagination
    abstract class TableViewCommand : ICommand
    {
        protected readonly TableViewModel _tableViewModel;
        public event System.EventHandler CanExecuteChanged;
        public void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }

        protected Action<int> SetCurrentPageAction { get; }

        private bool _isEnabled = true;

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                _isEnabled = value;
                RaiseCanExecuteChanged();
            }
        }

        protected TableViewCommand(TableViewModel tableViewModel, Action<int> setCurrentPageAction)
        {
            _tableViewModel = tableViewModel;
            SetCurrentPageAction = setCurrentPageAction;
        }
        public abstract void Execute(object parameter);

        /// <summary>
        /// Base rule is IsEnabled alone; subclasses AND their page-range test onto it, so a
        /// disabled command stays disabled on any page.
        /// </summary>
        public virtual bool CanExecute(object parameter) => IsEnabled;
    }

    // Next command
    class NextCommand : TableViewCommand
    {
        public NextCommand(TableViewModel tableViewModel, Action<int> setCurrentPageAction) : base(tableViewModel, setCurrentPageAction)
        {
        }

        public override bool CanExecute(object parameter)
        {
            // Example: CurrentPage 3 with MaxPage 3 gives false, so Next and Last both disable on
            // the last page; an empty table has MaxPage 0, so both stay disabled on page 1.
            return base.CanExecute(parameter) && _tableViewModel.CurrentPage < _tableViewModel.MaxPage;
        }

        public override void Execute(object parameter)
        {
            SetCurrentPageAction?.Invoke(_tableViewModel.CurrentPage + 1);
        }
    }

    // Last command
    class LastCommand : NextCommand
    {
        public LastCommand(TableViewModel tableViewModel, Action<int> setCurrentPageAction) : base(tableViewModel, setCurrentPageAction)
        {
        }

        public override void Execute(object parameter)
        {
            SetCurrentPageAction?.Invoke(_tableViewModel.MaxPage);
        }
    }

    // Previous command
    class PreviousCommand : TableViewCommand
    {

        public PreviousCommand(TableViewModel tableViewModel, Action<int> setCurrentPageAction) : base(tableViewModel, setCurrentPageAction)
        {
        }

        public override bool CanExecute(object parameter)
        {
            // False on FIRST_PAGE (1), which also disables FirstCommand because it inherits this
            // rule.
            return base.CanExecute(parameter) && _tableViewModel.CurrentPage > TableViewModel.FIRST_PAGE;
        }

        public override void Execute(object parameter)
        {
            SetCurrentPageAction?.Invoke(_tableViewModel.CurrentPage - 1);
        }
    }

    // First command
    class FirstCommand : PreviousCommand
    {

        public FirstCommand(TableViewModel tableViewModel, Action<int> setCurrentPageAction) : base(tableViewModel, setCurrentPageAction)
        {
        }

        public override void Execute(object parameter)
        {
            SetCurrentPageAction?.Invoke(TableViewModel.FIRST_PAGE);
        }
    }
}
