/*
 * Holds one Arelle validation result for a results window to bind to, and offers a command that
 * closes whichever Window is passed as its parameter.
 */
using VELMELIN.Particles.Arelle;
using VELMELIN.RTK.WPF.Utilities;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace VELMELIN.RTK.WPF.ImportExport.ViewModels
{
    class ArelleResultsViewModel
    {
        private IArelleValidationResult _arelleValidationResult;
        public IArelleValidationResult ArelleValidationResult 
        {
            get
            {
                return _arelleValidationResult;
            }
            set 
            {
                _arelleValidationResult = value;
                OnPropertyChanged("ArelleValidationResult");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public ICommand CloseWindowCommand { get; }
        public ArelleResultsViewModel(IArelleValidationResult arelleValidationResult)
        {
            // Assigns the backing field directly, so no PropertyChanged is raised for the initial
            // result.
            _arelleValidationResult = arelleValidationResult;

            // Always executable; closing works only when the command parameter is the Window
            // itself.
            CloseWindowCommand = new CommandHandler(WindowClose, parameter => true);
        }

        private void WindowClose(object parameter)
        {
            // Any other parameter, including null, is ignored.
            if (parameter is Window window)
            {
                window.Close();
            }
        }
    }
}
