// Stands in for Xceed AvalonDock's DockingManager (Xceed.Wpf.AvalonDock, not served here).
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using Xceed.Wpf.AvalonDock.Controls;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock
{
    /// <summary>
    /// Hosts the layout: each document pane of its root panel, in a pane group or not, is shown
    /// side by side as a LayoutDocumentPaneControl; the documents of a pane are its tabs.
    /// </summary>
    [ContentProperty(nameof(Layout))]
    public class DockingManager : ContentControl
    {
        private LayoutRoot _layout;

        public LayoutRoot Layout
        {
            get => _layout;
            set
            {
                _layout = value;
                var panes = new UniformGrid { Rows = 1 };
                foreach (var pane in value.RootPanel.Children.OfType<LayoutDocumentPaneGroup>().SelectMany(group => group.Children)
                    .Concat(value.RootPanel.Children.OfType<LayoutDocumentPane>()))
                {
                    panes.Children.Add(new LayoutDocumentPaneControl(pane));
                }
                Content = panes;
            }
        }
    }
}
