// Stands in for Xceed AvalonDock's DockingManager (Xceed.Wpf.AvalonDock, not served here).
using System.Windows.Controls;
using System.Windows.Markup;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock
{
    /// <summary>
    /// Hosts the layout; the documents of its document panes are shown as tabs.
    /// </summary>
    [ContentProperty(nameof(Layout))]
    public class DockingManager : Control
    {
        public LayoutRoot Layout { get; set; }
    }
}
