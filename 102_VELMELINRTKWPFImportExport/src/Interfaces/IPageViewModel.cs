/*
 * Page view model exposing its title and whether next or finish is allowed.
 */
using System.ComponentModel;

namespace VELMELIN.RTK.WPF.ImportExport.Interfaces;

public interface IPageViewModel : INotifyPropertyChanged
{
    string WindowTitle { get; }
    bool CanGoNext { get; }
    bool CanFinish { get; }
}
