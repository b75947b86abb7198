// Stands in for Xceed AvalonDock's controls (Xceed.Wpf.AvalonDock.Controls, not served here).
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock.Controls
{
    public class LayoutDocumentPaneControl : TabControl
    {
        public LayoutDocumentPane Model { get; set; }
    }

    public class LayoutDocumentControl : Control
    {
        public LayoutContent Model { get; set; }
    }

    public class LayoutDocumentTabItem : Control
    {
        public LayoutContent Model { get; set; }
    }

    public class LayoutDocumentFloatingWindowControl : Window
    {
    }
}
