/*
 * Builds the WPF editors for an open-axis header value and handles their edits. Get chooses an
 * element by the header's data type. Dates and text-like types get a label bound to the header's
 * Value, and a double-click swaps that label inside its parent Border for a date picker or text
 * box made by a stored delegate. Boolean types get a combo box. Each editor writes the converted
 * value to the header and asks the table manager whether the context is now duplicated: if so, it
 * restores the previous value and shows a message, and otherwise it publishes a
 * TableDataChangedEvent with the table key. Swapped editors keep the label in Tag so closing can
 * put it back, and they toggle InEdit while open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTK.ViewStructure.Helpers;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Converters;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Extensions;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using System.Collections.Generic;
using CommonServiceLocator;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;

namespace VELMELIN.RTP.WPF.Controls.Custom
{
    public class OpenAxisValueManagementElementFactory
    {
        /// <summary>
        /// Set by each Get call and read whenever an element is built, including editors that are
        /// built later on double-click.
        /// </summary>
        private ITableManager tableManager;

        public FrameworkElement Get(IOpenHeaderElement header, ITableManager tableManager)
        {
            this.tableManager = tableManager;

            // DATE and the text-like types share the label-then-editor flow and differ only in the
            // editor the delegate builds.
            switch (header.DimensionDataType)
            {
                case DataType.DATE:
                    {
                        // The factory delegate runs later, on double-click.
                        return GetLabelWithUnderlyingElement(header, openHeader => GetDatePicker(openHeader));
                    }
                case DataType.INTEGER:
                case DataType.DECIMAL:
                case DataType.STRING:
                case DataType.REGEXP:
                case DataType.PREFIX:
                case DataType.MONETARY:
                    {
                        return GetLabelWithUnderlyingElement(header, openHeader => GetTextBox(openHeader));
                    }
                // BOOLEAN offers both choices, while the TRUE type offers only "TRUE".
                case DataType.BOOLEAN:
                    {
                        return GetComboBox(new List<string> { "TRUE", "FALSE" }, header);
                    }
                case DataType.TRUE:
                    {
                        return GetComboBox(new List<string> { "TRUE" }, header);
                    }
            }

            // Any data type not listed above yields null, so callers must handle a missing
            // element.
            return null;

        }

        private HeaderElementComboBox GetComboBox(List<string> values, IOpenHeaderElement openHeader)
        {

            var cb = new HeaderElementComboBox(openHeader, tableManager);
            cb.Margin = new Thickness(5);
            cb.MaxHeight = 23;

            foreach (var val in values)
            {
                cb.Items.Add(val);
            }

            // A non-null Value must be a bool here, or the cast throws.
            if (openHeader.Value != null)
                cb.SelectedItem = (bool)openHeader.Value ? "TRUE" : "FALSE";

            // The handler is attached after the initial selection, so setting it above does not
            // run validation or publish an event.
            cb.SelectionChanged += OpenComboValueChanged;

            return cb;
        }

        private void OpenComboValueChanged(object sender, SelectionChangedEventArgs e)
        {
            var cb = sender as HeaderElementComboBox;
            var openHeader = cb.HeaderElement as IOpenHeaderElement;

            // The removed item is kept so a duplicated context can be rolled back to it. On the
            // first selection it is null.
            var removedItem = e.RemovedItems.Count > 0 ? e.RemovedItems[0] as string : null;
            var selectedItem = e.AddedItems.Count > 0 ? e.AddedItems[0] as string : null;

            if (selectedItem != null)
                openHeader.Value = dataValidator.ConvertBack(selectedItem, openHeader.DimensionDataType);
            else
                openHeader.Value = null;

            // The check runs after Value already holds the new choice, because duplication is
            // judged on the header's current state.
            if (cb.TableManager.IsContextDuplicated(cb.HeaderElement))
            {
                // Restoring SelectedItem raises SelectionChanged again, so this handler re-enters
                // with the old item as the added one.
                cb.SelectedItem = removedItem;
                openHeader.Value = dataValidator.ConvertBack(removedItem, openHeader.DimensionDataType);

                var messageObj = new ServiceLocatorHelper().MessageProvider.GetMessageStructure("OpenAxisValueManagementElementFactory_CombinationExists");
                var messageBox = new CustomMessageBox(messageObj);
                messageBox.Show();

                return;
            }

            // Reached only when the new combination is unique.
            ServiceLocator.Current.GetInstance<IEventBus>().PublishEvent(new TableDataChangedEvent(cb.TableManager.Key));

        }


        private HeaderElementDatePicker GetDatePicker(IOpenHeaderElement openHeader)
        {
            var dp = new HeaderElementDatePicker(openHeader, tableManager);
            dp.BorderThickness = new Thickness(0);
            dp.Margin = new Thickness(0, 0, 0, 0);
            dp.Padding = new Thickness(5);

            // Value must be a DateTime or null for this cast.
            dp.SelectedDate = (DateTime?)openHeader.Value;

            // Handlers are attached after SelectedDate is set, so the initial value does not
            // trigger a duplicate check.
            dp.SelectedDateChanged += DatePickerSelectedDateChanged;
            dp.KeyDown += DatePickerKeyDown;
            return dp;
        }

        /// <summary>
        /// The label stored in Tag by Label_MouseDoubleClick goes back into the Border. Clearing
        /// Tag makes a later call skip the swap.
        /// </summary>
        private void CloseDatePicker(HeaderElementDatePicker dp)
        {
            (dp.HeaderElement as IEditingPropertiesProvider).InEdit = false;
            var border = dp.Parent as Border;
            var label = dp.Tag as HeaderElementLabel;

            if (border != null && label != null)
            {
                border.Child = label;
                dp.Tag = null;
            }
        }

        private void DatePickerSelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            var dp = sender as HeaderElementDatePicker;
            var openHeader = dp.HeaderElement as IOpenHeaderElement;

            // Kept so a duplicated context can be rolled back.
            var previousValue = openHeader.Value;

            openHeader.Value = dp.SelectedDate;

            if (dp.TableManager.IsContextDuplicated(dp.HeaderElement))
            {
                openHeader.Value = previousValue;
                // Resetting SelectedDate raises SelectedDateChanged again and re-enters this
                // handler with the old date.
                dp.SelectedDate = previousValue as DateTime?;

                var messageObj = new ServiceLocatorHelper().MessageProvider.GetMessageStructure("OpenAxisValueManagementElementFactory_CombinationExists");
                var messageBox = new CustomMessageBox(messageObj);
                messageBox.Show();
            }
            else
            {
                ServiceLocator.Current.GetInstance<IEventBus>().PublishEvent(new TableDataChangedEvent(dp.TableManager.Key));
            }

            // The picker closes whether the date was accepted or rejected.
            CloseDatePicker(dp);
        }
        private HeaderElementLabel GetLabelWithUnderlyingElement(IOpenHeaderElement openHeader, Func<IOpenHeaderElement, FrameworkElement> elementFactory)
        {
            var label = new HeaderElementLabel(openHeader, tableManager);
            label.MinWidth = 50;
            label.BorderThickness = new Thickness(0);
            label.Padding = new Thickness(7, 5, 5, 5);

            // Shows Value through DisplayValueConverter, with the data type as the parameter so it
            // formats by type.
            var binding = new Binding("Value")
            {
                Source = openHeader,
                Converter = new DisplayValueConverter(),
                ConverterParameter = openHeader.DimensionDataType
            };

            label.SetBinding(ContentControl.ContentProperty, binding);

            var headerElement = label.HeaderElement;

            // The background follows the header's ValueIncorrect flag.
            var bindingBackground = new Binding("ValueIncorrect")
            {
                Source = label.HeaderElement,
                Converter = new IncorrectValueToBackgroundConverter()
            };

            label.SetBinding(Control.BackgroundProperty, bindingBackground);

            // The lambda captures the delegate chosen in Get, so a double-click builds the
            // matching editor type.
            label.MouseDoubleClick += (s, e) => Label_MouseDoubleClick(s, e, elementFactory);

            return label;
        }

        private void Label_MouseDoubleClick(object sender, MouseButtonEventArgs e, Func<IOpenHeaderElement, FrameworkElement> elementFactory)
        {
            var label = sender as HeaderElementLabel;
            // The label must sit directly in a Border. Otherwise border is null and assigning
            // Child below throws.
            var border = label.Parent as Border;

            var el = elementFactory(label.HeaderElement as IOpenHeaderElement);
            // Tag holds the label so closing the editor can restore it. Load handling is deferred
            // until the editor is in the visual tree.
            el.Tag = label;
            el.Loaded += Element_Loaded;
            border.Child = el;
        }

        private void Element_Loaded(object sender, RoutedEventArgs e)
        {
            // Each editor kind is routed to its own setup once it is loaded.
            if (sender is TextBox)
            {

                HandleLoadedTextBox(sender as HeaderElementTextBox);

                return;
            }

            if (sender is DatePicker)
            {

                HandleLoadedDatePicker(sender as HeaderElementDatePicker);

                return;
            }
        }

        private void HandleLoadedDatePicker(HeaderElementDatePicker datePicker)
        {
            (datePicker.HeaderElement as IEditingPropertiesProvider).InEdit = true;

            // Opening the dropdown at once lets one double-click go straight to picking a date.
            datePicker.IsDropDownOpen = true;
        }

        private void HandleLoadedTextBox(HeaderElementTextBox textBox)
        {

            (textBox.HeaderElement as IEditingPropertiesProvider).InEdit = true;

            // Focus and select-all make typing replace the current text.
            textBox.Focus();
            textBox.SelectAll();
        }

        private HeaderElementTextBox GetTextBox(IOpenHeaderElement openHeader)
        {
            var tb = new HeaderElementTextBox(openHeader, tableManager);
            tb.Background = Brushes.AliceBlue;
            tb.BorderThickness = new Thickness(0);
            tb.MinWidth = 50;
            tb.Padding = new Thickness(5);

            // The success result is ignored here. Only the edit-format text is used as the
            // starting text.
            dataValidator.ConvertToEdit(openHeader.Value, openHeader.DimensionDataType, out string val);

            tb.Text = val;
            // For DECIMAL this gives "Enter decimal value".
            tb.ToolTip = "Enter " + openHeader.DimensionDataType.ToString().ToLower() + " value";
            tb.KeyDown += TextBoxKeyDown;
            tb.HorizontalAlignment = HorizontalAlignment.Stretch;
            // Losing focus commits the typed text through validation.
            tb.LostFocus += (s, e) => Textbox_LostFocus(s, e, true);
            return tb;
        }

        private void Textbox_LostFocus(object sender, RoutedEventArgs e, bool commit)
        {
            var tb = sender as HeaderElementTextBox;

            (tb.HeaderElement as IEditingPropertiesProvider).InEdit = false;

            var border = tb.Parent as Border;
            var label = tb.Tag as HeaderElementLabel;

            // Tag is cleared after the first close, so a later LostFocus, raised once the box has
            // left the Border, does not commit a second time.
            if (border != null && label != null)
            {
                HandleTextBoxChanged(border, label, tb, commit);
            }

        }

        private void HandleTextBoxChanged(Border border, HeaderElementLabel label, HeaderElementTextBox tb, bool commit)
        {
            // The label is restored before validation. The detached text box still carries the
            // Text to validate.
            border.Child = label;
            if (commit)
            {
                // null is passed because the event arguments are not used.
                TextBoxValueValidation(tb, null);
            }
            tb.Tag = null;
        }

        private void TextBoxKeyDown(object sender, KeyEventArgs e)
        {
            var tb = sender as TextBox;

            // Tab with non-empty text commits at once. Tab with empty text falls through to the
            // ordinary LostFocus commit when focus leaves.
            if (e.Key == Key.Tab && !string.IsNullOrEmpty(tb.Text))
            {
                Textbox_LostFocus(tb, null, true);
            }

            // Enter closes without validation, so the typed text is not applied to Value.
            if (e.Key == Key.Enter)
            {
                Textbox_LostFocus(tb, null, false);
            }
        }

        private void DatePickerKeyDown(object sender, KeyEventArgs e)
        {
            // Enter only closes the picker. Any date change was already handled by
            // SelectedDateChanged.
            if (e.Key == Key.Enter)
            {
                CloseDatePicker(sender as HeaderElementDatePicker);
            }
        }

        private void TextBoxValueValidation(object sender, RoutedEventArgs e)
        {
            IEventBus eventBus = ServiceLocator.Current.GetInstance<IEventBus>();

            var tbox = sender as HeaderElementTextBox;
            var openHeader = tbox.HeaderElement as IOpenHeaderElement;

            // ConvertToEdit both checks the text against the data type and normalizes it. The
            // normalized text is what gets converted back and shown.
            if (dataValidator.ConvertToEdit(tbox.Text, openHeader.DimensionDataType, out string showText))
            {

                var previousValue = openHeader.Value;
                openHeader.Value = dataValidator.ConvertBack(showText, openHeader.DimensionDataType);

                tbox.Text = showText;

                (tbox.HeaderElement as IEditingPropertiesProvider).ValueIncorrect = false;

                // The duplicate check runs after the new Value is applied and ValueIncorrect is
                // cleared.
                if (tbox.TableManager.IsContextDuplicated(tbox.HeaderElement))
                {

                    // The reverted text is shown in display format rather than edit format.
                    dataValidator.ConvertToDisplay(previousValue, openHeader.DimensionDataType, out string onErrorShowText);
                    tbox.Text = onErrorShowText;
                    openHeader.Value = previousValue;

                    var messageObj = new ServiceLocatorHelper().MessageProvider.GetMessageStructure("OpenAxisValueManagementElementFactory_CombinationExists");
                    var messageBox = new CustomMessageBox(messageObj);
                    messageBox.Show();
                }
                else
                {
                    eventBus.PublishEvent(new TableDataChangedEvent(tbox.TableManager.Key));
                }
            }
            else
            {
                // When conversion fails, Value and ValueIncorrect are left untouched and no event
                // is published. Only a message is shown.
                var incorrectTypeMessageObj = new ServiceLocatorHelper().MessageProvider.GetMessageStructure("OpenAxisValueManagementElementFactory_IncorrectType");
                var incorrectTypeMessageBox = new CustomMessageBox(incorrectTypeMessageObj);
                incorrectTypeMessageBox.Show();
            }
        }

        /// <summary>
        /// One converter instance is shared by every handler of this factory.
        /// </summary>
        private DataTypeValidator dataValidator = new DataTypeValidator();
    }
}
