/*
 * Drives a multi-page wizard: it reports which navigation is possible, the button captions and the
 * current page. It carries out back, next, cancel and finish, and exposes the wizard window.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace VELMELIN.RTK.WPF.ImportExport.Interfaces;

public interface IWizardPageProvider : INotifyPropertyChanged, IDisposable
{
    bool CanGoBack { get; }
    bool CanGoNext { get; }
    bool CanFinish { get; }
    string TitleString { get; }
    string FinishButtonString { get; }
    string CancelButtonString { get; }
    IPageStructure CurrentPage { get; }
    void GoBack();
    void GoNext();
    void Cancel();
    void Finish();
    Window WizardWindow { get; }
}
