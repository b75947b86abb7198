/*
 * Lets a list of date values be edited in place with a calendar instead of typed text. A
 * double-click on a list entry replaces it with an edit row whose template builds a DatePicker.
 * The old string is removed from both the list and the source combo box and parsed into
 * selectedDate. When the picker loads, it is preset from that date and opened. Closing its
 * calendar with a date chosen converts the date back to display text and puts it into the list and
 * the combo. The inEdit flag, held by the base class, keeps only one edit row open at a time.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTP.WPF.Controls.Extensions;

namespace VELMELIN.RTP.WPF.Controls.Custom
{
    public class DateValueManagementWindow : ValueManagementWindow
    {
        /// <summary>
        /// The picker from the most recent Loaded event; DateSelected reads its SelectedDate.
        /// </summary>
        private System.Windows.Controls.DatePicker datePicker;

        /// <summary>
        /// Date parsed from the entry being edited, used to preset the picker; null leaves the
        /// picker empty.
        /// </summary>
        private DateTime? selectedDate = null;

        public DateValueManagementWindow(HeaderElementComboBox srcCombo)
            : base(srcCombo)
        {
        }

        /// <summary>
        /// Each call builds a new template; the Loaded handler is what captures the created picker,
        /// since the factory gives no access to the element it produces.
        /// </summary>
        protected override DataTemplate GetEditBoxTemplate()
        {
            var cellTemplate = new DataTemplate();
            var datePickerFactory = new FrameworkElementFactory(typeof(DatePicker));
            cellTemplate.VisualTree = datePickerFactory;
            datePickerFactory.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler(DatePickerLoaded));

            return cellTemplate;
        }

        private void DatePickerLoaded(object sender, RoutedEventArgs e)
        {
            this.datePicker = (DatePicker)sender;

            if (this.selectedDate.HasValue)
            {
                this.datePicker.SelectedDate = this.selectedDate;
            }

            // Opened at once and made non-focusable, so the calendar is the only way to choose a
            // date; closing it runs DateSelected.
            this.datePicker.IsDropDownOpen = true;
            this.datePicker.Focusable = false;
            this.datePicker.CalendarClosed += this.DateSelected;
        }

        private void DateSelected(object sender, RoutedEventArgs e)
        {
            // If the calendar closes with no date chosen, nothing changes: the edit row stays and
            // inEdit stays true.
            if (this.datePicker.SelectedDate.HasValue)
            {
                this.dataValidator.ConvertToDisplay(this.datePicker.SelectedDate, DataType.DATE, out var convertedInput);
                this.listView.Items.Remove(this.elementInEdit);
                this.inEdit = false;

                // Both controls hold display strings, so the check is on the converted text; a
                // date already in the combo is only reselected, not added twice.
                if (!this.srcComboBox.Items.Contains(convertedInput))
                {
                    this.listView.Items.Insert(0, convertedInput);
                    // Index 1 keeps whatever item sits at index 0 of the combo in first place.
                    this.srcComboBox.Items.Insert(1, convertedInput);
                    this.listView.SelectedItem = convertedInput;
                    // resetComboValue is true only when the edited entry was the combo's
                    // selection, so the new date takes over that selection once.
                    if (this.resetComboValue)
                    {
                        this.srcComboBox.SelectedItem = convertedInput;
                        this.resetComboValue = false;
                    }

                    // Cleared only in this branch, so the next edit starts from the date of the
                    // entry it opens.
                    this.selectedDate = null;
                }
                else
                {
                    this.listView.SelectedItem = convertedInput;
                    if (this.resetComboValue)
                    {
                        this.srcComboBox.SelectedItem = convertedInput;
                        this.resetComboValue = false;
                    }

                    this.logger.Debug("Element not added, already on the list");
                }
            }
        }

        protected override void ListViewMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!this.inEdit && this.listView.SelectedIndex >= 0)
            {
                var editedItem = this.listView.SelectedItem as string;
                // True when the entry being edited is what the combo currently shows.
                this.resetComboValue = this.srcComboBox.SelectedItem as string == editedItem;
                var listItemToEdit = new System.Windows.Controls.ListViewItem();
                this.elementInEdit = listItemToEdit;
                listItemToEdit.ContentTemplate = this.GetEditBoxTemplate();

                // Manage the list views items
                this.listView.Items.Insert(this.listView.SelectedIndex, listItemToEdit);
                this.inEdit = true;
                this.listView.SelectedItem = listItemToEdit;
                // The editor was inserted at the old index, pushing the edited string down one;
                // removing it by value leaves the editor in its place, e.g. [A,B,C] with B
                // selected becomes [A,editor,B,C] and then [A,editor,C].
                this.listView.Items.Remove(editedItem);
                // Records the edited value only if the combo held it, otherwise null.
                this.comboValueInEdit = this.srcComboBox.Items.Contains(editedItem) ? editedItem : null;
                this.srcComboBox.Items.Remove(editedItem);
                // ConvertBack turns the display string into a date for DatePickerLoaded to preset.
                this.selectedDate = (DateTime?)this.dataValidator.ConvertBack(editedItem, DataType.DATE);
            }
        }

        /// <summary>
        /// Overrides the base Enter handling with nothing, so an edit finishes only through the
        /// calendar closing.
        /// </summary>
        protected override void EnterOnListEdit()
        {
            // Date cannot be typed to date box
        }
    }
}
