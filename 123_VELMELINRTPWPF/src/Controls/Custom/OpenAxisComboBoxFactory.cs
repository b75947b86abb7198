using System;
using System.Collections.Generic;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using VELMELIN.RTP.WPF.Controls.Extensions;

namespace VELMELIN.RTP.WPF.Controls.Custom
{
    /// <summary>
    /// Factory class to get new combo boxes for section and structure configuration in open dimensions
    /// </summary>
    class OpenAxisComboBoxFactory
    {

        /// <summary>
        /// Gets the filled combobox.
        /// </summary>
        /// <param name="openHeader">The dimension header of the Y dimension</param>
        /// <param name="tableManager">The table manager passed to the combobox</param>
        /// <param name="initialValues">The values to fill the combobox with (can be null)</param>
        /// <returns></returns>
        internal HeaderElementComboBox Get(IOpenHeaderElement openHeader, ITableManager tableManager, List<string> initialValues = null)
        {
            // A null list is treated as empty, leaving only the manage entry for axes other than
            // boolean and true.
            if (initialValues == null)
            {
                initialValues = new List<string>();
            }
            HeaderElementComboBox comboBox = new HeaderElementComboBox(openHeader, tableManager) {MaxHeight = 23 };
            DataTemplate dataTemplate = new DataTemplate();
            dataTemplate.DataType = typeof(string);
            FrameworkElementFactory textElementFactory = new FrameworkElementFactory(typeof(TextBlock));
            textElementFactory.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding());
            // The wrap setting is applied through TextBox's property, which TextBlock shares;
            // MaxHeight 23 still limits the visible height.
            textElementFactory.SetValue(TextBox.TextWrappingProperty, System.Windows.TextWrapping.Wrap);
            dataTemplate.VisualTree = textElementFactory;
            comboBox.ItemTemplate = dataTemplate;


            if (openHeader.DimensionDataType == DataType.BOOLEAN) {
                comboBox.Items.Add("TRUE");
                comboBox.Items.Add("FALSE");
            }
            else if (openHeader.DimensionDataType == DataType.TRUE) {
                // True axes offer only "TRUE" and get no manage entry, so the handler skips them
                // too.
                comboBox.Items.Add("TRUE");
            }
            else{
                foreach(string value in initialValues)
                {
                    comboBox.Items.Add(value);
                }
                // Inserted after the loop so it always lands at index 0, which the selection
                // handler relies on to detect it.
                comboBox.Items.Insert(0, "Manage values...");
            }

            comboBox.SelectionChanged+= this.OpenComboSelectionChanged;
            return comboBox;
        }

        internal void OpenComboSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            HeaderElementComboBox comboBox = (HeaderElementComboBox)sender;
            IOpenHeaderElement openHeader = comboBox.HeaderElement as IOpenHeaderElement;
            // Index 0 is only the manage-values entry for axes other than yes/no and true, so
            // picking it opens a dialog instead of choosing a value.
            if (openHeader.DimensionDataType != DataType.BOOLEAN && openHeader.DimensionDataType != DataType.TRUE && e.AddedItems.Count > 0 && e.AddedItems[0] == comboBox.Items.GetItemAt(0))
            {
                // The manage entry must never stay selected: the previous selection is restored,
                // or the box is cleared if there was none. This reassignment raises
                // SelectionChanged again, but the added item is then not index 0, so no second
                // dialog opens.
                if (e.RemovedItems.Count > 0)
                {
                    comboBox.SelectedItem = e.RemovedItems[0];
                }
                else 
                {
                    comboBox.SelectedIndex = -1;
                }
                // the user wants to manage values, lets open our management window
                ValueManagementWindow valueWindow;
                if (openHeader.DimensionDataType == DataType.DATE)
                {
                    // The dialog is given the combo box itself, and the main window as owner keeps
                    // it modal over the application.
                    valueWindow = new DateValueManagementWindow(comboBox) { Owner = Application.Current.MainWindow };
                }
                else
                {
                    valueWindow = new StringValueManagementWindow(comboBox) { Owner = Application.Current.MainWindow };
                }
                valueWindow.ShowDialog();
            }
        }
    }
}
