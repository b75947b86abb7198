/*
 * Item that can be filtered: text to match and its visibility.
 */
using System.Windows;

namespace VELMELIN.RTK.WPF.ImportExport.Interfaces;

public interface IFiltrableItem
{
    string FilterString { get; }
    Visibility VisibilityState { get; set; }
}
