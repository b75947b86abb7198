/*
 * Collects the ExtendedLayoutDocument tabs from the main window's docked layout and from floating
 * document windows. GetTableTabs returns the docked tabs first, then the floating ones. Docked
 * tabs come from walking the main window's visual tree for document pane controls. Floating tabs
 * are read through the first HwndHost found in each floating document window.
 */
using System.Windows;
using System.Windows.Interop;
using VELMELIN.RTP.WPF.Controls.Extensions;
using Xceed.Wpf.AvalonDock.Controls;
using Xceed.Wpf.AvalonDock.Layout;

namespace VELMELIN.RTP.WPF.Helpers;

internal class AvalonDockTableTabHelper
{
    public IEnumerable<ExtendedLayoutDocument> GetTableTabs()
    {
        return
        [
            .. GetDockingManagerTableTabs(),
            .. GetFloatingTableTabs(),
        ];
    }

    public IEnumerable<ExtendedLayoutDocument> GetDockingManagerTableTabs()
    {
        // Every document pane found in the main window is searched, and its non-table
        // documents are filtered out.
        return [.. new VisualTreeHelpers().FindVisualChildren<LayoutDocumentPaneControl>(Application.Current.MainWindow)
            .SelectMany(p => (p.Model as LayoutDocumentPane).Children)
            .Where(x => x is ExtendedLayoutDocument)
            .Select(x => x as ExtendedLayoutDocument)];
    }

    public IEnumerable<ExtendedLayoutDocument> GetFloatingTableTabs()
    {
        var tabs = new List<ExtendedLayoutDocument>();
        var floatingWindows = Application.Current.Windows.Cast<Window>()
            .Where(x => x is LayoutDocumentFloatingWindowControl);
        foreach (var window in floatingWindows)
        {
            // First() throws if a floating document window has no HwndHost in its visual tree.
            var floatingWindow = new VisualTreeHelpers().FindVisualChildren<HwndHost>(window).First();
            // The host is matched by its runtime type name, and its Content is read by reflection.
            // A window whose content is not a LayoutDocumentControl, or whose model is not an
            // ExtendedLayoutDocument, adds nothing, so each floating window adds at most one tab.
            if (floatingWindow.GetType().Name == "FloatingWindowContentHost")
            {
                var children = floatingWindow.GetType().GetProperty("Content").GetValue(floatingWindow) as LayoutDocumentControl;
                if (children != null)
                {
                    var floatingTab = children.Model as ExtendedLayoutDocument;
                    if (floatingTab != null)
                    {
                        tabs.Add(floatingTab);
                    }
                }
            }
        }

        return tabs;
    }
}
