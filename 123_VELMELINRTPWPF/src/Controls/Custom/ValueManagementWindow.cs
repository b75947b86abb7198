/*
 * Base window for managing the values of an open header's combo box. It shows a list of the
 * combo's values, + and - buttons beside it and a SELECT button below. Subclasses supply the edit
 * row template, the double-click that starts an edit and the commit in EnterOnListEdit. They share
 * this class's edit state: inEdit, the edit row, the edit box, resetComboValue and
 * comboValueInEdit. SELECT commits any open edit before copying the list's selection into the
 * combo and closing. Closing mid-edit puts the removed combo value back.
 */
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTK.ViewStructure;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using log4net;
using VELMELIN.RTK.Utilities.Enums;
using System.Windows.Input;
using System.Windows.Media;
using VELMELIN.RTK.ViewStructure.Helpers;

namespace VELMELIN.RTP.WPF.Controls.Custom
{
    public abstract class ValueManagementWindow : Window
    {
        protected HeaderElementComboBox srcComboBox;
        protected IOpenHeaderElement openHeader;
        /// <summary>
        /// True while an edit row is in the list; the add button and the double-click handler check
        /// it so only one edit runs at a time.
        /// </summary>
        protected bool inEdit;
        /// <summary>
        /// True when the value being edited was the combo's selection, so the combo selects
        /// whatever replaces it.
        /// </summary>
        protected bool resetComboValue;
        /// <summary>
        /// Set by the subclass when its edit row's TextBox loads; null until then.
        /// </summary>
        protected TextBox editBox;
        protected ListView listView;
        protected ILog logger;
        protected ListViewItem elementInEdit;
        // The source combo's value taken out for the edit in progress, or null for a new value.
        protected string comboValueInEdit;
        protected DataTypeValidator dataValidator;
        protected abstract DataTemplate GetEditBoxTemplate();

        protected abstract void ListViewMouseDoubleClick(object sender, MouseButtonEventArgs e);

        protected abstract void EnterOnListEdit();

        public ValueManagementWindow(HeaderElementComboBox srcCombo)
        {
            srcComboBox = srcCombo;
            openHeader = srcCombo.HeaderElement as IOpenHeaderElement;

            InitWindow();

            Grid grid = InitGrid();
            listView = InitListView();

            InitButtons(grid);

            grid.Children.Add(listView);
            AddChild(grid);

            logger = LogManager.GetLogger(typeof(ValueManagementWindow));
            dataValidator = new DataTypeValidator();
        }

        /// <summary>
        /// Closing the window during an edit cancels it, so the value taken out of the source
        /// combo for the edit goes back there.
        /// </summary>
        protected override void OnClosed(System.EventArgs e)
        {
            // Nothing is restored for a new value or when the value is already back in the combo;
            // like EnterOnListEdit, it goes in at index 1, behind the combo's first item.
            if (inEdit && comboValueInEdit != null && !srcComboBox.Items.Contains(comboValueInEdit))
            {
                srcComboBox.Items.Insert(1, comboValueInEdit);
                if (resetComboValue)
                {
                    srcComboBox.SelectedItem = comboValueInEdit;
                }
            }
            base.OnClosed(e);
        }

        protected void AddButtonClicked(object sender, RoutedEventArgs e)
        {
            if (!inEdit)
            {
                // The prompt uses the data type's name in lower case and is placed at the top and
                // selected. The double-click handler, called here with null arguments, then turns
                // it into an edit row.
                string newElement = "Enter " + openHeader.DimensionDataType.ToString().ToLower() + " value...";
                listView.Items.Insert(0, newElement);
                listView.SelectedItem = newElement;
                ListViewMouseDoubleClick(null, null);
            }
        }

        private void InitButtons(Grid grid)
        {
            StackPanel stack = new StackPanel();

            Button addButton = new Button();
            addButton.Content = "+";
            addButton.Width = 30;
            addButton.Height = 30;
            addButton.Margin = new Thickness(5);
            addButton.Click += AddButtonClicked;


            Button removeButton = new Button();
            removeButton.Content = "-";
            removeButton.Width = 30;
            removeButton.Height = 30;
            removeButton.Margin = new Thickness(5);
            removeButton.Click += RemoveButtonClicked;

            Button selectButton = new Button();
            selectButton.Content = "SELECT";
            selectButton.Margin = new Thickness(5);
            selectButton.Click += SelectButtonClicked;
            Grid.SetRow(selectButton, 1);
            Grid.SetColumnSpan(selectButton, 2);

            stack.Children.Add(addButton);
            stack.Children.Add(removeButton);

            Grid.SetColumn(stack, 1);
            grid.Children.Add(stack);
            grid.Children.Add(selectButton);
        }

        private void SelectButtonClicked(object sender, RoutedEventArgs e)
        {
            if (inEdit)
            {
                EnterOnListEdit();
            }
            // Checked again rather than written as an else: a successful commit clears inEdit and
            // lets the selection go through, while a failed one keeps the window open.
            if (!inEdit)
            {
                if (listView.SelectedIndex != -1)
                {
                    srcComboBox.SelectedItem = listView.SelectedItem;
                    Close();
                }
                else
                {
                    logger.Debug("No item selected!");
                }
            }
        }

        private ListView InitListView()
        {
            ListView listView = new ListView();
            listView.Margin = new Thickness(5, 5, 0, 0);
            foreach (var item in srcComboBox.Items)
            {
                // The combo's first item is left out of the list; the rest of the code keeps it in
                // front by inserting values at index 1.
                if (item != srcComboBox.Items.GetItemAt(0))
                    listView.Items.Add(item);
            }
            listView.MouseDoubleClick += ListViewMouseDoubleClick;

            listView.SelectionMode = SelectionMode.Single;

            var dataTemplate = new DataTemplate();
            dataTemplate.DataType = typeof(string);

            FrameworkElementFactory textBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
            textBlockFactory.SetBinding(TextBlock.TextProperty, new Binding());
            textBlockFactory.SetValue(TextBox.TextWrappingProperty, TextWrapping.Wrap);
            dataTemplate.VisualTree = textBlockFactory;
            listView.ItemTemplate = dataTemplate;
            // Without a horizontal scroll bar the items are limited to the list's width, so the
            // TextBlocks wrap.
            listView.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);
            return listView;
        }

        private Grid InitGrid()
        {
            Grid grid = new Grid();
            grid.HorizontalAlignment = HorizontalAlignment.Stretch;
            //two colums - one for common listview, second for add button
            ColumnDefinition column0 = new ColumnDefinition();
            ColumnDefinition column1 = new ColumnDefinition();
            column1.Width = new GridLength(40);
            //two rows, one for list view, second for select button
            RowDefinition row0 = new RowDefinition();
            RowDefinition row1 = new RowDefinition();
            row1.Height = new GridLength(30);

            grid.ColumnDefinitions.Add(column0);
            grid.ColumnDefinitions.Add(column1);
            grid.RowDefinitions.Add(row0);
            grid.RowDefinitions.Add(row1);
            return grid;
        }

        private void InitWindow()
        {
            Width = 270;
            Height = 350;
            Title = "Manage Values";
        }

        private void RemoveButtonClicked(object sender, RoutedEventArgs e)
        {
            if (listView.SelectedIndex < 0)
            {
                return;
            }
            if (srcComboBox.Items.Contains(listView.SelectedItem))
            {
                // remove from combo
                srcComboBox.Items.Remove(listView.SelectedItem);
            }
            else
            {
                // Only an item that is absent from the combo, such as the edit row, lands here,
                // and removing it ends the edit.
                inEdit = false;
            }
            var index = listView.SelectedIndex;
            listView.Items.Remove(listView.SelectedItem);
            // The same index stays selected, stepping back one when the last item was removed:
            // removing index 2 of three selects index 1, and removing the only item gives -1, no
            // selection.
            listView.SelectedIndex = index == listView.Items.Count ? index - 1 : index;
        }
    }
}
