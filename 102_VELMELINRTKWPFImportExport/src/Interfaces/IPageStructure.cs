/*
 * Pairs a WPF page with the view model that drives it.
 */
using System.Windows;
using System.Windows.Controls;

namespace VELMELIN.RTK.WPF.ImportExport.Interfaces;

public interface IPageStructure
{
    Page Page { get; }
    IPageViewModel PageViewModel { get; }
}
