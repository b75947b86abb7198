// Stands in for Xceed AvalonDock's controls (Xceed.Wpf.AvalonDock.Controls, not served here).
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock.Controls
{
    /// <summary>
    /// Shows a document pane: one tab for each of its documents, in the pane's order. Selecting a
    /// tab selects and activates its document and clears the others; selecting or activating a
    /// document selects its tab.
    /// </summary>
    public class LayoutDocumentPaneControl : TabControl
    {
        public LayoutDocumentPaneControl(LayoutDocumentPane model)
        {
            Model = model;
            ItemsSource = model.Children;
        }

        public LayoutDocumentPane Model { get; }

        /// <summary>
        /// The tab's header is a LayoutDocumentTabItem of the document; its content is the
        /// document's Content.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var tab = (TabItem)element;
            tab.Header = new LayoutDocumentTabItem { Model = (LayoutContent)item };
            tab.SetBinding(ContentControl.ContentProperty, new Binding(nameof(LayoutContent.Content)) { Source = item });
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            foreach (LayoutContent content in Items)
            {
                content.IsSelectedChanged -= OnIsSelectedChanged;
                content.IsSelectedChanged += OnIsSelectedChanged;
                content.IsActiveChanged -= OnIsActiveChanged;
                content.IsActiveChanged += OnIsActiveChanged;
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            foreach (var content in Model.Children.Where(content => content != SelectedItem))
            {
                content.IsActive = false;
                content.IsSelected = false;
            }

            if (SelectedItem is LayoutContent selected)
            {
                selected.IsSelected = true;
                selected.IsActive = true;
            }
        }

        private void OnIsSelectedChanged(object sender, EventArgs e)
        {
            if (((LayoutContent)sender).IsSelected && Items.Contains(sender))
            {
                SelectedItem = sender;
            }
        }

        private void OnIsActiveChanged(object sender, EventArgs e)
        {
            if (((LayoutContent)sender).IsActive && Items.Contains(sender))
            {
                SelectedItem = sender;
            }
        }
    }

    /// <summary>
    /// This stub holds only a Model and has no template, so it shows nothing, unlike AvalonDock,
    /// where this control presents the document's content.
    /// </summary>
    public class LayoutDocumentControl : Control
    {
        public LayoutContent Model { get; set; }
    }

    /// <summary>
    /// The header of a document's tab: the document's title and a close button on the item's
    /// Background, inside its border.
    /// </summary>
    public class LayoutDocumentTabItem : Control
    {
        private static readonly ControlTemplate HeaderTemplate = CreateHeaderTemplate();

        public LayoutDocumentTabItem()
        {
            Template = HeaderTemplate;
        }

        public LayoutContent Model { get; set; }

        private static ControlTemplate CreateHeaderTemplate()
        {
            var title = new FrameworkElementFactory(typeof(TextBlock));
            title.SetBinding(TextBlock.TextProperty, new Binding("Model.Title") { RelativeSource = RelativeSource.TemplatedParent });
            var closeButton = new FrameworkElementFactory(typeof(Button));
            closeButton.SetValue(ContentControl.ContentProperty, "\u00D7");
            closeButton.SetValue(MarginProperty, new Thickness(4, 0, 0, 0));
            closeButton.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnCloseButtonClick));
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            panel.AppendChild(title);
            panel.AppendChild(closeButton);
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));
            border.AppendChild(panel);
            return new ControlTemplate(typeof(LayoutDocumentTabItem)) { VisualTree = border };
        }

        private static void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            ((LayoutDocumentTabItem)((FrameworkElement)sender).TemplatedParent).Model?.CloseFromTab();
        }
    }

    /// <summary>
    /// An empty window in this stub, unlike AvalonDock, where this control hosts a floating
    /// document pane.
    /// </summary>
    public class LayoutDocumentFloatingWindowControl : Window
    {
    }
}
