/*
 * Builds the in-place editor for text-like cells: a stretched TextBox bound two-way to the column,
 * updating the source only when it loses focus. Numeric types are right-aligned, and every type
 * except enumeration and date gets a tooltip naming its data type. When loaded, the box takes
 * focus and selects all its text, so typing replaces the value. It also marks scroll events from
 * its inner ScrollViewer handled, so they do not bubble up to the grid.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure;

namespace VELMELIN.RTP.WPF.Controls.DataTemplates
{
    public class DataGridStringCellEditTemplate
    {
        public System.Windows.DataTemplate GetDataTemplate(string columnName, VELMELIN.RTK.ViewStructure.ICell cell)
        {
            var cellTemplate = new DataTemplate();
            var textBoxCell = new FrameworkElementFactory(typeof(TextBox));
            if (cell.dataType == DataType.INTEGER || cell.dataType == DataType.MONETARY || cell.dataType == DataType.PERCENTAGE || cell.dataType == DataType.DECIMAL)
            {
                textBoxCell.SetValue(TextBox.TextAlignmentProperty, TextAlignment.Right);
            }
            else
            {
                textBoxCell.SetValue(TextBox.TextAlignmentProperty, TextAlignment.Left);
            }

            textBoxCell.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Stretch);
            textBoxCell.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
            textBoxCell.SetValue(Control.PaddingProperty, new Thickness(6));
            if (cell.dataType != DataType.ENUMERATION && cell.dataType != DataType.DATE)
            {
                textBoxCell.SetValue(FrameworkElement.ToolTipProperty, $"Data Type: {cell.dataType}");
            }

            textBoxCell.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler(this.TextBoxLoaded));
            cellTemplate.VisualTree = textBoxCell;

            var binding = new Binding(columnName);
            // LostFocus means the row value is written once focus leaves the box, not on each
            // keystroke.
            binding.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            binding.Mode = BindingMode.TwoWay;
            textBoxCell.SetBinding(TextBox.TextProperty, binding);

            return cellTemplate;
        }

        private void TextBoxLoaded(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            textBox.Focus();
            textBox.SelectAll();
            // First throws if the text box has no ScrollViewer in its visual tree.
            var scrollViewer = new RTP.WPF.Helpers.VisualTreeHelpers().FindVisualChildren<ScrollViewer>(textBox).First();
            scrollViewer.ScrollChanged += this.TextBoxScrollChanged;
        }

        private void TextBoxScrollChanged(object sender, System.Windows.Controls.ScrollChangedEventArgs e)
        {
            e.Handled = true;
        }
    }
}
