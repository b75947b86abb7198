/*
 * Creates the combo boxes that pick a member of a semi-open table header and keeps them consistent
 * when a pick changes. Get fills a HeaderElementComboBox with the header's flattened member
 * hierarchy. It also gives the combo a template selector over the table's headers of the same
 * orientation, or over the sheet contexts for sheets. For other orientations, a selection change
 * updates the header's member, reverts it with a message when the table manager reports a
 * duplicated context, refreshes sibling combos' selectors and publishes TableDataChangedEvent.
 */
using VELMELIN.RTK.ViewStructure.Helpers;
using System.Windows.Controls;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using VELMELIN.RTP.WPF.Converters;
using System.Windows.Data;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Controls.TemplateSelectors;
using System.Linq;
using System.Windows;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTK.Utilities.Enums;
using System.Collections.Generic;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Extensions;
using CommonServiceLocator;

namespace VELMELIN.RTP.WPF.Controls.Custom
{
    public class SemiOpenAxisComboBoxFactory
    {
        public HeaderElementComboBox Get(ISemiOpenHeaderElement semiOpenHeader, ITableManager tableManager)
        {
            HeaderElementComboBox combo = new HeaderElementComboBox(semiOpenHeader, tableManager);
            combo.MaxHeight = 23;
            combo.Margin = new Thickness(5, 0, 5, 0);
            combo.ItemsSource = new HierarchyHelpers().FlattenMemberElementHierarchy(semiOpenHeader.Members);
            combo.SetValue(TextSearch.TextPathProperty, "CurrentLanguageLabel");
            Binding binding = new Binding("IsAbstractHeader");
            binding.Converter = new IsAbstractIsEnabledConverter();
            var style = new Style();
            style.TargetType = typeof(ComboBoxItem);
            // Each item's IsEnabled is bound to that item's own IsAbstractHeader through
            // IsAbstractIsEnabledConverter.
            style.Setters.Add(new Setter(ComboBoxItem.IsEnabledProperty, binding));
            combo.ItemContainerStyle = style;
            if (semiOpenHeader.Orientation != HeaderOrientation.SHEETS)
            {
                IReadOnlyCollection<IHeaderElement> collection = OrientationToCollection(semiOpenHeader.Orientation, tableManager.TableStructure);
                combo.ItemTemplateSelector = new ComboBoxTemplateSelector(collection);
            }
            else
            {
                combo.ItemTemplateSelector = new ComboBoxTemplateSelector(tableManager.GetAllSheetContext());
            }
            combo.HorizontalAlignment = HorizontalAlignment.Stretch;
            combo.Loaded += ComboBoxLoaded;
            // Sheet combos get no selection handler, so picking a sheet member neither updates the
            // header nor publishes a data change here.
            if (semiOpenHeader.Orientation != HeaderOrientation.SHEETS)
                combo.SelectionChanged += ComboSelectionChanged;
            return combo;
        }


        /// <summary>
        /// Any orientation other than COLUMNS or ROWS maps to the sheet headers.
        /// </summary>
        private IReadOnlyCollection<IHeaderElement> OrientationToCollection(HeaderOrientation orientation, ITableStructure tableStructure)
        {
            if (orientation == HeaderOrientation.COLUMNS)
                return tableStructure.Columns;
            else if (orientation == HeaderOrientation.ROWS)
                return tableStructure.Rows;
            else
                return tableStructure.Sheets;
        }


        private void ComboBoxLoaded(object sender, RoutedEventArgs e)
        {
            // The combo's template must contain a ScrollViewer named DropDownScrollViewer;
            // otherwise the lookup gives null and the subscription throws.
            ComboBox combo = sender as ComboBox;
            (combo.Template.FindName("DropDownScrollViewer", combo) as ScrollViewer).ScrollChanged += ComboBoxScrollChanged;
        }

        private void ComboBoxScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Marking the scroll event handled stops it from bubbling out of the drop-down to
            // scrollable parents.
            e.Handled = true;
        }

        internal void ComboSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            HeaderElementComboBox combo = sender as HeaderElementComboBox;
            // Only a single removed or added item counts. On the first selection nothing is
            // removed, so oldMember is null and no data change is published below.
            IMemberElement oldMember = e.RemovedItems.Count == 1 ? e.RemovedItems[0] as IMemberElement : null;
            IMemberElement newMember = e.AddedItems.Count == 1 ? e.AddedItems[0] as IMemberElement : null;
            var semiOpenHeader = combo.HeaderElement as ISemiOpenHeaderElement;
            semiOpenHeader.SelectedMember = newMember;
            // The member is written first so the duplicate check sees the new combination; on a
            // clash both combo and header go back to the old member, and assigning SelectedItem
            // raises this handler again.
            if (combo.TableManager.IsContextDuplicated(semiOpenHeader)) {
                combo.SelectedItem = oldMember;
                semiOpenHeader.SelectedMember = oldMember;
                CustomMessageBox messageBox = new CustomMessageBox(new ServiceLocatorHelper().MessageProvider.GetMessageStructure("OpenAxisValueManagementElementFactory_CombinationExists"));
                messageBox.Show();
            }

            ITableStructure tableStructure = combo.TableManager.TableStructure;
            TableView tableView = (combo.TableManager as IControlManager).TableView;
            foreach (HeaderElementComboBox com in new VisualTreeHelpers().FindVisualChildren<HeaderElementComboBox>(tableView).Where((com) => com.HeaderElement != null && com.HeaderElement.Orientation == semiOpenHeader.Orientation))
            {
                // Every combo of the same orientation gets a new selector built from the current
                // columns, or from the rows for any other orientation.
                com.ItemTemplateSelector = new ComboBoxTemplateSelector(semiOpenHeader.Orientation == HeaderOrientation.COLUMNS ? tableStructure.Columns : tableStructure.Rows);
            }
            if (oldMember != null)
            {
                ServiceLocator.Current.GetInstance<IEventBus>().PublishEvent(new TableDataChangedEvent(tableStructure.Key));
            }
        }
    }
}
