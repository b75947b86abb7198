/*
 * Builds the in-place editor for enumeration cells: an already-open ComboBox listing the flattened
 * members of the cell's closed enumeration header, with a blank EmptyMemberElement first. The
 * selection binds two-way to the column through ValueToMemberElementConverter, which gets the same
 * list used as ItemsSource, so the bound value maps to an item in that list. Once loaded, the
 * combo shows PresentationLabel and searches typed text against CurrentLanguageLabel. It also
 * enables each item through its IsAbstractHeader flag, stops drop-down scroll events from bubbling
 * up, and commits the grid edit on each selection change.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTK.ViewStructure.Helpers;
using VELMELIN.RTP.WPF.Converters;

namespace VELMELIN.RTP.WPF.Controls.DataTemplates
{
    public class DataGridEnumerationCellEditTemplate
    {
        public System.Windows.DataTemplate GetDataTemplate(string columnName, VELMELIN.RTK.ViewStructure.ICell cell, DataGrid table)
        {
            var cellTemplate = new DataTemplate();

            var comboFactory = new FrameworkElementFactory(typeof(ComboBox));

            // Single throws unless exactly one header in the cell's address is a closed
            // enumeration header.
            var enumElement = cell.address.Single(header => header is IEnumerationClosedHeaderElement) as IEnumerationClosedHeaderElement;

            comboFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Stretch);
            comboFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
            comboFactory.SetValue(Control.PaddingProperty, new Thickness(5));
            // Tag carries the header element on every created combo.
            comboFactory.SetValue(FrameworkElement.TagProperty, enumElement);
            comboFactory.SetValue(ComboBox.IsDropDownOpenProperty, true);
            var flatenedMembers = new HierarchyHelpers().FlattenMemberElementHierarchy(enumElement.Members);
            // Inserted into the same list later passed to the converter, so the blank entry is
            // also a value the converter can map.
            flatenedMembers.Insert(0, new EmptyMemberElement());
            comboFactory.SetValue(ItemsControl.ItemsSourceProperty, flatenedMembers);
            comboFactory.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler((sender, e) => this.ComboBoxLoaded(sender, e, table)));
            cellTemplate.VisualTree = comboFactory;

            // Shaded combos still get the Loaded handler but no binding, so they are gray,
            // disabled and show no selection.
            if (cell.isShaded)
            {
                comboFactory.SetValue(Control.BackgroundProperty, System.Windows.Media.Brushes.Gray);
                comboFactory.SetValue(UIElement.IsEnabledProperty, false);
                return cellTemplate;
            }

            var binding = new Binding(columnName);
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Converter = new ValueToMemberElementConverter();
            binding.ConverterParameter = flatenedMembers;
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

            combo.DisplayMemberPath = "PresentationLabel";
            combo.SetValue(TextSearch.TextPathProperty, "CurrentLanguageLabel");

            // Set through the item container style, so each item's enabled state follows its own
            // IsAbstractHeader through IsAbstractIsEnabledConverter.
            var binding = new Binding("IsAbstractHeader");
            binding.Converter = new IsAbstractIsEnabledConverter();
            var style = new Style()
            {
                TargetType = typeof(ComboBoxItem)
            };

            style.Setters.Add(new Setter(UIElement.IsEnabledProperty, binding));

            combo.ItemContainerStyle = style;
            // DropDownScrollViewer is looked up by name in the combo's control template.
            var scrollViewer = combo.Template.FindName("DropDownScrollViewer", combo) as ScrollViewer;
            scrollViewer.ScrollChanged += this.ComboBoxScrollChanged;
            combo.SelectionChanged += (s, ee) => this.ComboSelectionChanged(s, ee, table);
        }

        private void ComboBoxScrollChanged(object sender, System.Windows.Controls.ScrollChangedEventArgs e)
        {
            // Marking the bubbling ScrollChanged event handled stops it from reaching ancestors
            // such as the DataGrid.
            e.Handled = true;
        }

        /// <summary>
        /// A blank member: empty strings, zero ids, no parent, not an abstract header, and new
        /// empty collections on each access.
        /// </summary>
        public class EmptyMemberElement : IMemberElement
        {
            public IReadOnlyCollection<IMemberElement> Children => new List<IMemberElement>().AsReadOnly();

            public string CrtMemberCode => string.Empty;

            public string CurrentLanguageLabel => string.Empty;

            public int DatabaseID => 0;

            public IReadOnlyDictionary<string, string> Description => new Dictionary<string, string>();

            public string DimensionCode => string.Empty;

            public int DimensionID => 0;

            public string DimensionOwner => string.Empty;

            public string DomainCode => string.Empty;

            public int DomainID => 0;

            public string DomainOwner => string.Empty;

            public bool IsAbstractHeader => false;

            public IReadOnlyDictionary<string, string> Label => new Dictionary<string, string>();

            public int Level => 0;

            public string MemberCode => string.Empty;

            public string MemberOwner => string.Empty;

            public IElement Parent => null;

            public string PresentationLabel => string.Empty;

            /// <summary>
            /// Reading this through the interface throws NotSupportedException.
            /// </summary>
            IEnumerable<string> ILabelPresentationProvider.CurrentLanguage => throw new System.NotSupportedException();

            /// <summary>
            /// Every instance returns the same hash; Equals is not overridden, so two instances
            /// still compare by reference.
            /// </summary>
            public override int GetHashCode()
            {
                return -30018;
            }
        }
    }
}
