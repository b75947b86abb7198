/*
 * Selects tables of a module. It exposes all tables, the selected ones, the display items and
 * whether any is chosen. It also supports enabling, clearing the search and selecting tables from
 * code.
 */
using System.Collections.Generic;
using System.ComponentModel;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.WPF.ImportExport.Models;

namespace VELMELIN.RTK.WPF.ImportExport.Interfaces;

public interface ITableSelectorControlViewModel : INotifyPropertyChanged
{
    IModule Module { get; set; }
    IEnumerable<ITable>? AllTables { get; }
    IEnumerable<ITable>? SelectedTables { get; }
    IEnumerable<AbstractTableItem> TableItems { get; }
    bool AnyTableSelected { get; }
    void Enable(bool isEnabled);
    void ClearSearch();
    void SelectTables(IEnumerable<ITable> tables);
}
