/*
 * UI side of a table tab: the table view and its data grid, the AvalonDock tab, a sheet panel,
 * context menus keyed by name and the tab colour, plus a key and a tab name.
 */
using VELMELIN.RTP.WPF.Controls.Views;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Xceed.Wpf.AvalonDock.Layout;

namespace VELMELIN.RTP.WPF.Helpers.Interfaces
{
    public interface IControlManager
    {
        string TabName { get; }
        TableView TableView { get; set; }
        DataGrid TableDataGrid { get; }
        LayoutDocument Tab { get; set; }
        Grid SheetPanel { get; set; }
        Dictionary<string, ContextMenu> ContextMenus { get; set; }
        Brush TabColor { get; set; }
        string Key { get; }
    }
}
