/*
 * Hosts the wizard window's Previous, Next, Finish and Cancel buttons and forwards each click to a
 * page provider. Each button's availability comes from the provider's CanGoBack, CanGoNext and
 * CanFinish, while Cancel is always available. The provider is supplied at construction and is not
 * replaced afterwards.
 */
using VELMELIN.RTK.WPF.ImportExport.Interfaces;
using VELMELIN.RTK.WPF.Utilities;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace VELMELIN.RTK.WPF.ImportExport.ViewModels
{
public class WizardViewModel : INotifyPropertyChanged
{
    public ICommand PreviousButtonCommand { get; }
    public ICommand NextButtonCommand { get; }
    public ICommand FinishButtonCommand { get; }
    public ICommand CancelButtonCommand { get; }

    private IWizardPageProvider _pageProvider;

    public IWizardPageProvider PageProvider
    {
        get { return _pageProvider; }
        private set
        {
            _pageProvider = value;
            OnPropertyChanged("PageProvider");
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public WizardViewModel()
    {
        // Each predicate reads the provider at evaluation time, so availability follows whatever
        // page is current.
        PreviousButtonCommand = new CommandHandler(PreviousButton_Clicked, parameter => PageProvider.CanGoBack);
        NextButtonCommand = new CommandHandler(NextButton_Clicked, parameter => PageProvider.CanGoNext);
        FinishButtonCommand = new CommandHandler(Finish_Clicked, parameter => PageProvider.CanFinish);
        CancelButtonCommand = new CommandHandler(WindowClose, parameter => true);
    }

    /// <summary>
    /// Chains to the parameterless constructor so the commands exist before the provider is
    /// assigned.
    /// </summary>
    public WizardViewModel(IWizardPageProvider pageProvider) : this()
    {
        // Set through the field, so no PageProvider change event is raised here.
        _pageProvider = pageProvider;
    }

    private void NextButton_Clicked(object parameter)
    {
       _pageProvider.GoNext();
    }

    private void PreviousButton_Clicked(object parameter)
    {
        _pageProvider.GoBack();
    }

    private void Finish_Clicked(object parameter)
    {
        PageProvider.Finish();
    }

    private void WindowClose(object parameter)
    {
        // The provider is told to cancel first; the window closes only when the command parameter
        // is that Window.
        _pageProvider.Cancel();
        if (parameter is Window window)
        {
            window.Close();
        }
    }
    
    protected void OnPropertyChanged(string name)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
}
