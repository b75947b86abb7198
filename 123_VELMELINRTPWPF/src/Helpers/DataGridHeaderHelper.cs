/*
 * Builds WPF DataTemplates for data grid column headers: a Grid holding a text block with optional
 * small triangle shapes and, for filterable columns, a per-column filter context menu. The text
 * block, shapes and menu are created once when a template is requested, and the Grid's Loaded
 * handler captures and attaches them. Menus are cached in the control manager by column code.
 * Opening a menu is refused while context data is incomplete or a row is in edit. The apply button
 * reads every cached menu's FilterSelector, builds Filter objects and publishes an
 * ApplyFilterEvent, and each selector's FilterApplied flag bolds its header text.
 */
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTP.DDS.Helpers;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.ViewStructure.DDSRepositoryToViewStructureMapper;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Converters;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Extensions;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace VELMELIN.RTP.WPF.Helpers
{
    public class DataGridHeaderHelper
    {
        /// <summary>
        /// Runs on each Loaded of a header Grid built from the template. The text block and shapes
        /// are single instances captured when the template was built, and a WPF element can have
        /// only one parent. Once they sit in one Grid, any later Loaded returns at the parent check
        /// and that Grid gets nothing added.
        /// </summary>
        private void HeaderGridLoaded(object sender, RoutedEventArgs e, TextBlock textBlock, Polygon leftPolygon,
            FrameworkElement rightPolygon, bool left, bool right, ContextMenu contextMenu = null)
        {
            var grid = sender as Grid;

            if (rightPolygon.Parent != null || leftPolygon.Parent != null || textBlock.Parent != null) return;

            var columnDefinitions = new List<ColumnDefinition>
            {
                new(),
                new(),
                new()
            };
            columnDefinitions[0].Width = new GridLength(1, GridUnitType.Auto);
            columnDefinitions[2].Width = new GridLength(1, GridUnitType.Auto);
            columnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);

            // The left and right flags decide which shapes are added, while the text block is
            // always added; each shape already carries its Grid column from its factory method.
            if (left) grid.Children.Add(leftPolygon);

            grid.Children.Add(textBlock);

            if (right) grid.Children.Add(rightPolygon);

            // Only GetHeadersTemplate passes a menu; the no-menu template leaves the Grid's
            // ContextMenu untouched.
            if (contextMenu != null)
            {
                grid.ContextMenu = contextMenu;
            }
        }
        
        /// <summary>
        /// Returns the filter context menu cached under columnCode, creating it on first request.
        /// On a cache hit every other argument is ignored, so the menu keeps the list items and
        /// data type from its first build.
        /// </summary>
        private ContextMenu GetHeaderContextMenu(string columnCode, DataType dataType, IEnumerable<object> values, 
            List<IMemberElement> memberElements,ITableManager tableManager, IControlManager controlManager) 
        {
            List<ListViewItem> items;

            if (!controlManager.ContextMenus.ContainsKey(columnCode))
            {
                var contextMenu = new ContextMenu();
                var controlTemplate = new ControlTemplate();

                var dataGridContextMenuHelper = new ContextMenuHelper(columnCode, dataType, tableManager,
                    controlTemplate, memberElements);
                contextMenu.Tag = dataGridContextMenuHelper;

                // The menu's visual tree is a FilterSelector created from this factory. Its list
                // items are built here once and handed to it when it loads.
                FrameworkElementFactory factory = new FrameworkElementFactory(typeof(FilterSelector));

                items = new List<ListViewItem>();
                foreach (var value in values)
                {
                    var item = new ListViewItem();
                    item.SetBinding(ListViewItem.ContentProperty, new Binding("DisplayValue"));
                    item.SetBinding(ListViewItem.IsSelectedProperty, new Binding("IsSelected"));
                    
                    // The cast to dynamic makes the FilterItem constructor overload be chosen at
                    // run time from the value's actual type.
                    item.DataContext = new FilterItem((dynamic)value, dataType, memberElements);
                    
                    items.Add(item);
                }
                // Loaded passes the prebuilt items and this menu to ContextMenuLoaded, which sets
                // them up only on the first load.
                factory.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler((s, e) =>
                {

                    ContextMenuLoaded(s, e, items, tableManager, controlManager, columnCode, contextMenu);
                }));

                controlTemplate.VisualTree = factory;
                
                contextMenu.Template = controlTemplate;
                contextMenu.Opened += ContextMenuOpened;

                // Stored before the lookup below, so a first request and later requests return the
                // same instance.
                controlManager.ContextMenus.Add(columnCode, contextMenu);
            }

            return controlManager.ContextMenus[columnCode];
        }

        /// <summary>
        /// Handles Opened for every cached menu. If the table context is not fully filled, or a row
        /// is open in edit, the template is set to null so nothing shows and a message box explains
        /// why. Otherwise the helper's MenuTemplate is restored, so a menu blanked by an earlier
        /// refusal can show again once the condition clears.
        /// </summary>
        private void ContextMenuOpened(object sender, RoutedEventArgs e)
        {
            var contextMenu = sender as ContextMenu;
            var dataGridContextMenuHelper = contextMenu.Tag as ContextMenuHelper;
            if (!dataGridContextMenuHelper.TableManager.TableStructure.AllContextFilled() ||
                 dataGridContextMenuHelper.TableManager.TableStructure.OpenRowInEdit())
            {
                //First remove the template to not show any context menu
                contextMenu.Template = null;

                var message = new ServiceLocatorHelper().MessageProvider.GetMessageStructure("NotAllContextDataFilled_NoTable");
                var cm = new CustomMessageBox(message);
                cm.Show();
            }
            else
            {
                //since each control has its own context menu and makes no sense to show all
                contextMenu.Template = dataGridContextMenuHelper.MenuTemplate;
            }
        }

        /// <summary>
        /// Collects filters from every cached context menu, not just the one whose button was
        /// pressed, so one apply publishes the full filter set for the table. Nothing happens when
        /// the menu's template is null, the state ContextMenuOpened leaves after a refusal.
        /// </summary>
        private void FiltersApply(object sender, RoutedEventArgs e, ITableManager tableManager, IControlManager controlManager, string code)
        {
            var eventBus = ServiceLocator.Current.GetInstance<IEventBus>();

            if (((sender as ContextMenu).Template) != null)
            {
                var allFilters = new List<Filter>();

                var visualTreeHelper = new VisualTreeHelpers();

                foreach (var keyValuePair in controlManager.ContextMenus)
                {
                    // Each menu's selector is found by the name filterSelector in its visual tree.
                    // Every selected list item becomes a Filter on that menu's column key with the
                    // item's CrtValue.
                    var filterSelector = visualTreeHelper.FindVisualChild(keyValuePair.Value, "filterSelector") as FilterSelector;

                    var filterValuesSelected = filterSelector.listView.Items.Cast<ListViewItem>().Where(item => item.IsSelected);

                    foreach (var selectedItem in filterValuesSelected)
                    {
                        allFilters.Add(new Filter(keyValuePair.Key, (selectedItem.DataContext as FilterItem).CrtValue));
                    }

                    var lessText = filterSelector.lessTextBox.Text;
                    var greaterText = filterSelector.greaterTextBox.Text;
                    var lessDate = filterSelector.lessDatePicker.SelectedDate;
                    var greaterDate = filterSelector.greaterDatePicker.SelectedDate;
                    // The "less" box holds the lower bound, so it becomes GreaterThanOrEqual. For
                    // example, less=10 and greater=20 keep values from 10 to 20. Text that is
                    // not a number adds no bound.
                    if (decimal.TryParse(lessText, out var lessValue))
                    {
                        allFilters.Add(new Filter(keyValuePair.Key, lessValue, Filter.ComparatorEnum.GreaterThanOrEqual));
                    }
                    if (decimal.TryParse(greaterText, out var greaterValue))
                    {
                        allFilters.Add(new Filter(keyValuePair.Key, greaterValue, Filter.ComparatorEnum.LowerThanOrEqual));
                    }
                    if (lessDate.HasValue)
                    {
                        allFilters.Add(new Filter(keyValuePair.Key, lessDate.Value, Filter.ComparatorEnum.GreaterThanOrEqual));
                    }
                    if (greaterDate.HasValue)
                    {
                        allFilters.Add(new Filter(keyValuePair.Key, greaterDate.Value, Filter.ComparatorEnum.LowerThanOrEqual));
                    }

                    // This flag drives the bold header text through the binding set in
                    // GetHeadersTemplate. Any non-empty bound text counts, whether or not it
                    // parsed as a number.
                    filterSelector.FilterApplied = filterValuesSelected.Count() > 0
                        || !string.IsNullOrEmpty(lessText)
                        || !string.IsNullOrEmpty(greaterText)
                        || lessDate.HasValue
                        || greaterDate.HasValue;
                }

                // Published once with the whole list, which is empty when no menu has a selection
                // or bound.
                eventBus.PublishEvent(new ApplyFilterEvent(tableManager, controlManager, allFilters));
            }
        }

        /// <summary>
        /// Handles the FilterSelector's Loaded, which can fire again on later showings. Tag values
        /// on the selector and on its apply button mark one-time setup, so the list source is set
        /// once and the Click handler is attached once, rather than publishing several times per
        /// click.
        /// </summary>
        private void ContextMenuLoaded(object sender, RoutedEventArgs e, List<ListViewItem> list, ITableManager tableManager, 
            IControlManager controlManager,
            string columnCode, ContextMenu cm)
        {
            FilterSelector filterSelector = sender as FilterSelector;
            if(filterSelector.Tag == null)
            {
                filterSelector.listView.ItemsSource = list;
                filterSelector.Tag = true;
            }
            var applyButton = filterSelector.applyButton;
            if(applyButton.Tag == null)
            {
                applyButton.Tag = true;
                // The menu, not the button, is passed as sender so FiltersApply can check whether
                // the menu's template was blanked.
                applyButton.Click += (ss, ee) => FiltersApply(cm, ee, tableManager, controlManager, columnCode);
                var dataType = (cm.Tag as ContextMenuHelper).DataType;
                // The numeric bound boxes stay visible only for Integer, Decimal, Monetary and
                // Percentage, and the date pickers only for Date. Any other type shows just the
                // value list.
                switch (dataType)
                {
                    case DataType.Integer:
                    case DataType.Decimal:
                    case DataType.Monetary:
                    case DataType.Percentage:
                        break;
                    default:
                        filterSelector.lessNumericGroup.Visibility = Visibility.Collapsed;
                        filterSelector.greaterNumericGroup.Visibility = Visibility.Collapsed;
                        break;
                }
                if (dataType != DataType.Date)
                {
                    filterSelector.lessDateGroup.Visibility = Visibility.Collapsed;
                    filterSelector.greaterDateGroup.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Builds a triangle pointing right, 4 wide and 8 tall, filled black at 15% opacity and
        /// placed in grid column 0.
        /// </summary>
        private Polygon GetLeftPolygon()
        {
            var leftPolygon = new Polygon
            {
                Points = new PointCollection(new List<Point>
                {
                    new Point(0,0),
                    new Point(4,4),
                    new Point(0,8)
                }),
                Opacity = 0.15,
                Fill = Brushes.Black,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(2, 0, 0, 0)
            };
            Grid.SetColumn(leftPolygon, 0);

            return leftPolygon;
        }

        /// <summary>
        /// Builds the mirror of the left triangle, pointing left, placed in grid column 2.
        /// </summary>
        private Polygon GetRightPolygon()
        {
            var rightPolygon = new Polygon
            {
                Points = new PointCollection(new List<Point>
                {
                    new Point(4,0),
                    new Point(0,4),
                    new Point(4,8)
                }),
                Opacity = 0.15,
                Fill = Brushes.Black,
                HorizontalAlignment = HorizontalAlignment.Right,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(0, 0, 2, 0)
            };
            Grid.SetColumn(rightPolygon, 2);

            return rightPolygon;
        }

        /// <summary>
        /// Builds the marker for filterable columns: a funnel shape next to the right triangle. The
        /// funnel spans x from -4 to 6 along its top edge at y=-4, narrows to x 0 to 2 at y=0, then
        /// runs as a stem 2 wide down to y=8. The stack takes column 2 in place of the triangle.
        /// </summary>
        private FrameworkElement GetFilterableIndicatorWithRightPolygon()
        {
            var firstPolygon = new Polygon();
            firstPolygon.Points = new PointCollection(new List<Point>
            {
                new Point(0,8),
                new Point(2,8),
                new Point(2,0),
                new Point(6,-4),
                new Point(-4,-4),
                new Point(0,0)
            });
            firstPolygon.Opacity = 0.15;
            firstPolygon.Fill = Brushes.Black;
            firstPolygon.HorizontalAlignment = HorizontalAlignment.Right;
            firstPolygon.VerticalAlignment = VerticalAlignment.Center;
            firstPolygon.Margin = new Thickness(0, 0, 2, 0);

            Polygon secondPolygon = GetRightPolygon();

            var stack = new StackPanel
            {
                Orientation = Orientation.Horizontal,
            };
            stack.Children.Add(firstPolygon);
            stack.Children.Add(secondPolygon);
            Grid.SetColumn(stack, 2);
            stack.HorizontalAlignment = HorizontalAlignment.Right;

            return stack;
        }

        /// <summary>
        /// The header text is centered and trimmed at a word boundary with an ellipsis when the
        /// column is narrow; the tooltip keeps the full name.
        /// </summary>
        private TextBlock GetTextBlock(string columnName) => new TextBlock
        {
            Name = "textBlock",
            Text = columnName,
            HorizontalAlignment = HorizontalAlignment.Stretch,
            VerticalAlignment = VerticalAlignment.Stretch,
            TextAlignment = TextAlignment.Center,
            ToolTip = columnName,
            Padding = new Thickness(6, 6, 8, 0),
            TextTrimming = TextTrimming.WordEllipsis
        };

        /// <summary>
        /// Builds the header template without a filter menu, using code directly as the displayed
        /// text.
        /// </summary>
        public DataTemplate GetHeadersTemplateNoContextMenu(string code, bool left, bool right)
        {
            var leftPolygon = GetLeftPolygon();
            var rightPolygon = GetRightPolygon();
            var textBlock = GetTextBlock(code);

            var template = new DataTemplate();

            var factory = new FrameworkElementFactory(typeof(Grid));
            factory.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler((sender, e) =>
            {
                HeaderGridLoaded(sender, e, textBlock, leftPolygon, rightPolygon, left, right);
            }));

            template.VisualTree = factory;

            return template;
        }

        /// <summary>
        /// Builds the header template for a filterable column. label only sets the displayed text
        /// and falls back to code. dbID keys both the column values read from the repository and
        /// the cached context menu.
        /// </summary>
        public DataTemplate GetHeadersTemplate(string code, string dbID, bool left, bool right, DataType dataType, 
            ITableManager tableManager, IControlManager controlManager, List<IMemberElement> memberElements, string label = null)
        {
            #region polygon

            var leftPolygon = GetLeftPolygon();
            var rightPolygon = GetFilterableIndicatorWithRightPolygon();

            if(label == null)
            {
                label = code;
            }
            var textBlock = GetTextBlock(label);

            #endregion

            var template = new DataTemplate();

            var factory = new FrameworkElementFactory(typeof(Grid));

            // The distinct values of this column across all repository rows become the menu's
            // selectable filter items.
            var columnValues = GetAllValues(tableManager.CRTRepository.UnderlyingRepository, dbID);

            var contextMenu = GetHeaderContextMenu(dbID, dataType, columnValues, memberElements, tableManager, controlManager);
            

            // First throws if the menu's visual tree yields no FilterSelector. The binding makes
            // the header's FontWeight follow that selector's FilterApplied through the converter,
            // so applying a filter on the column changes its header weight.
            var child = new VisualTreeHelpers().FindVisualChildren<FilterSelector>(contextMenu).First();            
            var binding = new Binding("FilterApplied");
            binding.Source = child;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Converter = new FitlerAppliedToFontWeightConverter();
            textBlock.SetBinding(TextBlock.FontWeightProperty, binding);

            factory.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler((sender, e) =>
            {
                HeaderGridLoaded(sender, e, textBlock, leftPolygon, rightPolygon, left, right, contextMenu);

            }));

            template.VisualTree = factory;

            return template;
        }

        /// <summary>
        /// Distinct uses the default equality comparer, so equal boxed values appear once, and a
        /// null cell value also appears only once.
        /// </summary>
        private IEnumerable<object> GetAllValues(IDDSRepository ddsRepository, string code)
        {
            return ddsRepository.Rows.Select(r => r[code]).Distinct();
        }
    }
}
