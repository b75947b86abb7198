/*
 * Lets the user edit the string values of an open header's combo in a list, one value at a time. A
 * double-click replaces the selected string with an edit row whose TextBox is bound to a private
 * holder, and takes the value out of both the list and the combo. Enter, or the base window's
 * SELECT, commits through EnterOnListEdit. It converts the text for the header's data type and
 * inserts the result, or reselects an equal value already present. A failed conversion keeps the
 * edit open.
 */
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Controls.TemplateSelectors;
using VELMELIN.RTK.Utilities.Enums;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace VELMELIN.RTP.WPF.Controls.Custom
{
    public class StringValueManagementWindow : ValueManagementWindow
    {
        /// <summary>
        /// Holder for the edit box text; the TextBox binds to Text two-way and updates it on every
        /// keystroke.
        /// </summary>
        private class EditBoxValue
        {
            public string Text { get; set; }
        }

        private EditBoxValue editBoxValue;

        public StringValueManagementWindow(HeaderElementComboBox srcCombo) : base(srcCombo)
        {
            editBoxValue = new EditBoxValue();
        }

        protected override DataTemplate GetEditBoxTemplate()
        {
            DataTemplate template = new DataTemplate()
            {
                DataType = typeof(EditBoxValue)
            };
            FrameworkElementFactory textBoxFactory = new FrameworkElementFactory(typeof(TextBox));
            textBoxFactory.SetValue(TextBox.MinWidthProperty, (double)50);
            Binding widthBinding = new Binding();
            // The source is the list's width when the template is made, a plain number, so the
            // edit box's maximum width does not follow later resizes.
            widthBinding.Source = listView.ActualWidth;
            textBoxFactory.SetValue(TextBox.MaxWidthProperty, widthBinding);
            Binding textBinding = new Binding();
            textBinding.Source = editBoxValue;
            textBinding.Path = new PropertyPath("Text");
            textBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            textBoxFactory.SetValue(TextBox.TextProperty, textBinding);
            textBoxFactory.SetValue(TextBox.TextWrappingProperty, TextWrapping.Wrap);
            textBoxFactory.AddHandler(TextBox.LoadedEvent, new RoutedEventHandler(EditBoxLoaded));
            template.VisualTree = textBoxFactory;

            return template;
        }

        private void EditBoxLoaded(object sender, RoutedEventArgs e)
        {
            // The base class uses this reference, for the pink tint on failed validation among
            // others, so it exists only once an edit row has loaded.
            base.editBox = sender as TextBox;
            base.editBox.Focus();
            base.editBox.SelectAll();
            editBox.KeyDown += KeyOnListEdit;
        }

        private void KeyOnListEdit(object sender, KeyEventArgs e)
        {
            // Enter on an empty box does nothing; SELECT calls EnterOnListEdit without this check.
            if (e.Key == Key.Enter && !string.IsNullOrEmpty(editBoxValue.Text))
            {
                EnterOnListEdit();
            }
        }

        protected override void EnterOnListEdit()
        {
            if(dataValidator.ConvertToEdit(editBoxValue.Text,openHeader.DimensionDataType, out string newString))
            {
                if (!srcComboBox.Items.Contains(newString))
                {
                    //add new element
                    editBoxValue.Text = newString;
                    string newItem = editBoxValue.Text;
                    listView.Items.Remove(elementInEdit);
                    // The new value goes to the top of the list wherever the edited one was, and
                    // to combo index 1 so the combo's first item stays in front; editing "b" in
                    // the list "a", "b" to "c" gives "c", "a".
                    listView.Items.Insert(0, newItem);
                    srcComboBox.Items.Insert(1, newItem);

                    inEdit = false;
                    editBoxValue.Text = "";
                    if (listView.SelectedItem == elementInEdit || listView.SelectedIndex == -1)
                    {
                        listView.SelectedItem = newItem;
                    }
                    // The edited value was the combo's selection, so the combo now selects its
                    // replacement.
                    if (resetComboValue)
                    {
                        //revert old combo value to new
                        srcComboBox.SelectedItem = newItem;
                        resetComboValue = false;
                    }
                }
                else
                {
                    //remove duplicate
                    listView.Items.Remove(elementInEdit);
                    // The equal value is already in the combo, so only the edit row is dropped and
                    // that value is selected.
                    listView.SelectedItem = newString;
                    if (resetComboValue)
                    {
                        srcComboBox.SelectedItem = newString;
                        resetComboValue = false;
                    }
                    inEdit = false;
                    logger.Debug("Element not added, already on the list");
                }
            }
            else
            {
                logger.Debug("Element type validation failed");
                // inEdit stays true, so the edit row remains for the user to correct.
                editBox.Background = Brushes.Pink;
            }
        }

        protected override void ListViewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!inEdit && listView.SelectedIndex >= 0)
            {
                var itemString = listView.SelectedItem as string;
                resetComboValue = srcComboBox.SelectedItem as string == itemString;
                ListViewItem newItem = new ListViewItem();
                newItem.ContentTemplate = GetEditBoxTemplate();
                // The edit row is inserted at the selected index before the string is removed, so
                // it takes the string's place in the list.
                listView.Items.Insert(listView.SelectedIndex, newItem);
                inEdit = true;
                elementInEdit = newItem;
                listView.SelectedItem = newItem;
                listView.Items.Remove(itemString);
                // Removed from the combo now; EnterOnListEdit inserts it again when the edit is
                // confirmed, and OnClosed when the window closes before that.
                comboValueInEdit = srcComboBox.Items.Contains(itemString) ? itemString : null;
                srcComboBox.Items.Remove(itemString);
                // The edit box starts with ConvertBack's result for the header's data type, or
                // with the raw string when that is null.
                var convertedString = dataValidator.ConvertBack(itemString, openHeader.DimensionDataType);
                if (convertedString != null)
                {
                    editBoxValue.Text = convertedString.ToString();
                }
                else
                {
                    editBoxValue.Text = itemString;
                }                
            }
        }
    }
}
