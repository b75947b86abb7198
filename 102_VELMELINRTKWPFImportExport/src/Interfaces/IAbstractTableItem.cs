/*
 * Node of a table tree: it links to its parent and children, carries expansion and a nullable
 * check state, and can be filtered.
 */
using System.Collections.Generic;
using System.ComponentModel;
using VELMELIN.RTK.WPF.ImportExport.Helpers;

namespace VELMELIN.RTK.WPF.ImportExport.Interfaces;

public interface IAbstractTableItem : INotifyPropertyChanged, IFiltrableItem
{
    List<IAbstractTableItem> Children { get; set; }
    bool? IsChecked { get; set; }
    bool IsExpanded { get; set; }
    string Name { get; }
    IAbstractTableItem Parent { get; set; }

    /// <summary>
    /// Public so that other code can raise change notifications on the item.
    /// </summary>
    void OnPropertyChanged(string name);
}
