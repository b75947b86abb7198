/*
 * Builds the in-place editor for Boolean-like grid cells: a stretched ComboBox that is already
 * open, offering fixed strings. Unshaded cells bind the combo's selection two-way to the row's
 * column through DisplayValueConverter. Once the combo has loaded, every selection change calls
 * CommitEdit on the grid, so a choice is saved without leaving the cell.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTP.WPF.Converters;

namespace VELMELIN.RTP.WPF.Controls.DataTemplates
{
    public class DataGridBoolCellEditTemplate
    {
        public DataTemplate GetDataTemplate(string columnName, ICell cell, DataGrid table)
        {
            var cellTemplate = new DataTemplate();

            var comboFactory = new FrameworkElementFactory(typeof(ComboBox));
            comboFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Stretch);
            comboFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
            comboFactory.SetValue(Control.PaddingProperty, new Thickness(5));
            comboFactory.SetValue(ComboBox.IsDropDownOpenProperty, true);
            // A Boolean cell can have the value True or False or null therefore the list has to contain null and vaules.
            var items = new List<string> { " ", "TRUE" };
            // Only BOOLEAN cells also get FALSE; any other data type is offered just the blank
            // entry and TRUE.
            if (cell.dataType == DataType.BOOLEAN)
            {
                items.Add("FALSE");
            }

            comboFactory.SetValue(ItemsControl.ItemsSourceProperty, items);
            cellTemplate.VisualTree = comboFactory;

            // Shaded cells return a gray, disabled combo before the Loaded handler and binding are
            // added, so they show no value and never commit.
            if (cell.isShaded)
            {
                comboFactory.SetValue(Control.BackgroundProperty, System.Windows.Media.Brushes.Gray);
                comboFactory.SetValue(UIElement.IsEnabledProperty, false);
                return cellTemplate;
            }

            comboFactory.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler((sender, e) => ComboBoxLoaded(sender, e, table)));

            var binding = new Binding(columnName);
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Converter = new DisplayValueConverter();
            // The cell's data type tells the converter how to turn the stored value into one of
            // the strings above and back.
            binding.ConverterParameter = cell.dataType;
            comboFactory.SetBinding(Selector.SelectedItemProperty, binding);

            return cellTemplate;
        }

        private void ComboSelectionChanged(object sender, SelectionChangedEventArgs e, DataGrid table)
        {
            table.CommitEdit();
        }

        private void ComboBoxLoaded(object sender, RoutedEventArgs e, DataGrid table)
        {
            var combo = sender as ComboBox;
            // The handler closes over the grid passed to GetDataTemplate, so each combo commits
            // the grid it was created for.
            combo.SelectionChanged += (s, ee) => this.ComboSelectionChanged(s, ee, table);
        }
    }
}
