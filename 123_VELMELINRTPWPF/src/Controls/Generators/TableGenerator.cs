/*
 * Builds a WPF table view from the table manager's structure. The view has a main DataGrid with a
 * stack of per-level header grids above it for nested column headers, and a separate left-side
 * grid that holds nested row headers. GenerateTableWithColumns has to run before
 * GenerateRowHeadersForTable, because the row-header side binds its corner height to
 * ColumnHeadersGrid and sizes its rows from the main grid's RowHeight. Header grid columns bind
 * their widths to DataGrid columns' ActualWidth, so headers follow column resizing. Scroll offsets
 * are copied between the main grid and header viewers captured on load, and button clicks and cell
 * selection are published as events on the event bus.
 */
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTK.ViewStructure.Builder.Helpers;
using VELMELIN.RTK.ViewStructure.Helpers;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Controls.Models;
using VELMELIN.RTP.WPF.Converters;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using CommonServiceLocator;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using ItemsPanelTemplate = System.Windows.Controls.ItemsPanelTemplate;
using OrderedDictionary = System.Collections.Specialized.OrderedDictionary;
using SetterBase = System.Windows.SetterBase;

namespace VELMELIN.RTP.WPF.Controls.Generators
{
    /// <summary>
    /// Holds every control it builds in fields, so header grids, bindings and scroll handlers all
    /// refer to the same instances across both generate calls.
    /// </summary>
    public class TableGenerator
    {

        /// <summary>
        /// Outer container for column headers, with one auto-height row per header level; the
        /// row-header corner binds its height to this grid's ActualHeight.
        /// </summary>
        Grid ColumnHeadersGrid;
        /// <summary>
        /// One grid per column-header level, index 0 at the top; each gets one column definition
        /// per data column, so a header cell can span several data columns.
        /// </summary>
        List<Grid> gridsOfRows;
        /// <summary>
        /// Main data grid; the constructor's instance is replaced in GenerateTableWithColumns and
        /// later read for RowHeight and for its internal ScrollViewer.
        /// </summary>
        DataGrid table;
        private ColumnGenerator columnGenerator = new ColumnGenerator();
        private VisualTreeHelpers visualTree = new VisualTreeHelpers();
        private TableStructureHelpers tableStructureHelpers = new TableStructureHelpers();
        private HierarchyHelpers hierarchyHelpers = new HierarchyHelpers();
        /// <summary>
        /// Data columns returned by ColumnGenerator; their count and ActualWidth set the header
        /// grids' columns and the width of the emptiness matrix.
        /// </summary>
        private List<DataGridTemplateColumn> DataTableColumns;
        /// <summary>
        /// Number of column-header nesting levels, taken from GetDepth on the column structure.
        /// </summary>
        private int columnsDepth;
        private DataGrid RowHeaderDataGrid;
        /// <summary>
        /// One text column per row-header level; each column's ActualWidth drives the matching
        /// column of the left-side header grids.
        /// </summary>
        private List<DataGridTextColumn> RowHeaderDataGridColumns;
        IReadOnlyCollection<IHeaderElement> RowTableElems;
        /// <summary>
        /// Leaf row elements in order; Row_Loaded indexes this list by data-row index to show each
        /// row's code.
        /// </summary>
        private IReadOnlyCollection<IHeaderElement> RowHeadersCollection;
        private int rowsDepth;
        /// <summary>
        /// True when the first row element at the deepest level is closed; only then do data rows
        /// show a code in their row header.
        /// </summary>
        private bool rowCodeApplies;
        /// <summary>
        /// Row-header and column-header viewers, set when they load; until then the main grid's
        /// scroll handler cannot forward offsets to them.
        /// </summary>
        private ScrollViewer YHeaders;
        private ScrollViewer XHeaders;
        private ITableManager tableManager;
        private IControlManager controlManager;

        /// <summary>
        /// DispatcherObjects belong to the thread that creates them, so the controls are created on
        /// the application's UI thread through Dispatcher.Invoke.
        /// </summary>
        public TableGenerator(ITableManager tableManager, IControlManager controlManager)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                ColumnHeadersGrid = new Grid();
                gridsOfRows = new List<Grid>();
                table = new DataGrid();
                DataTableColumns = new List<DataGridTemplateColumn>();
                RowHeaderDataGrid = new DataGrid();
                RowHeaderDataGridColumns = new List<DataGridTextColumn>();
                RowTableElems = new List<IHeaderElement>();
            });

            this.tableManager = tableManager;
            this.controlManager = controlManager;
        }

        /// <summary>
        /// Returns a two-row grid, with the column-header ScrollViewer in auto row 0 and the main
        /// DataGrid in star row 1.
        /// </summary>
        public Grid GenerateTableWithColumns()
        {
            var tableStructure = tableManager.TableStructure;
            // Looks at the first row element at the deepest level of the row tree; if it is
            // closed, row headers later display element codes.
            rowCodeApplies = tableStructureHelpers.GetFirstInDepth(
                tableStructure.Rows, 
                tableStructureHelpers.GetDepth(tableStructure.Rows)) is IClosedHeaderElement;
            table = GenerateDataGrid();
            var tableColumns = tableStructure.Columns;
            DataTableColumns = columnGenerator.GenerateDataGrid(
                table, 
                tableColumns, 
                tableManager,
                controlManager).ToList();
            Grid applicableTable = new Grid
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch
            };
            // Row 0 sizes to the header stack and row 1 takes the remaining height for the data
            // grid.
            applicableTable.RowDefinitions.Add(
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            applicableTable.RowDefinitions.Add(
                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            ScrollViewer headerScrollViewer = new ScrollViewer();
            // Scrollbars are hidden because this viewer is moved only in code, from
            // DataGridScrollChanged through XHeaders.
            headerScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            headerScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            headerScrollViewer.SetValue(Grid.RowProperty, 0);
            headerScrollViewer.Loaded += XScrollViewer_Loaded;
            // The right margin equals the system vertical scrollbar width, which keeps the headers
            // off the area beside the main grid's always-visible vertical scrollbar.
            ColumnHeadersGrid = new Grid
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Top,
                Margin = new Thickness(0,0, SystemParameters.VerticalScrollBarWidth, 0)
            };
            // Adds one auto row and one level grid per depth; for example, a depth of 2 gives two
            // stacked grids in gridsOfRows.
            columnsDepth = tableStructureHelpers.GetDepth(tableColumns);
            for (int i = 0; i < columnsDepth; i++)
            {
                ColumnHeadersGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                Grid grid = new Grid();
                Grid.SetRow(grid, i);
                ColumnHeadersGrid.Children.Add(grid);
                this.gridsOfRows.Add(grid);
            }

            // Needs gridsOfRows and columnsDepth from the loop above, since it adds column
            // definitions to each level grid.
            this.GenerateDefinitions(tableColumns, DataTableColumns.Count);

            var putDataHelper = new TableGeneratorPutDataHelper();
            // Header cells are placed before the matrix is computed, so the matrix reflects only
            // real headers.
            putDataHelper.PutDataToColumGrid(table, this.gridsOfRows, tableColumns, tableManager);

            var fillHelper = new TableGeneratorFillHelper();
            // The matrix marks the level/column slots that are already covered; the fill helper
            // puts empty labels in the rest.
            fillHelper.FillHeadersByNullLabels(CheckTableHeadersIsEmpty(), this.gridsOfRows, DataTableColumns, table.RowHeaderWidth);
            // The column add button is offered only when the first top-level column element is not
            // closed.
            if (!(tableColumns.First() is IClosedHeaderElement))
            {
                this.AddAddColumnButton(ColumnHeadersGrid, tableStructure.Key);
            }                
            headerScrollViewer.Content = ColumnHeadersGrid;
            applicableTable.Children.Add(headerScrollViewer);
            applicableTable.Children.Add(table);
            return applicableTable;
        }

        /// <summary>
        /// ColumnHeadersGrid has no columns of its own before this, so the two auto columns leave
        /// the level grids in column 0 and put the button in column 1, spanning every level row.
        /// </summary>
        private void AddAddColumnButton(Grid columnHeadersGrid, string tableKey)
        {
            columnHeadersGrid.ColumnDefinitions.Add(
                   new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) });
            columnHeadersGrid.ColumnDefinitions.Add(
                    new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) });

            Button button = GetAddButton(HeaderOrientation.COLUMNS, tableKey);

            Grid.SetColumn(button, columnHeadersGrid.ColumnDefinitions.Count - 1);
            Grid.SetRowSpan(button, columnHeadersGrid.RowDefinitions.Count);

            columnHeadersGrid.Children.Add(button);
        }

        /// <summary>
        /// The orientation is stored in Tag so that one click handler serves both buttons; column
        /// buttons get a fixed width, and row buttons a fixed height.
        /// </summary>
        private Button GetAddButton(HeaderOrientation orientation, string tableKey)
        {
            Button button = new Button();
            button.Tag = orientation;
            button.Margin = new Thickness(2);
            if (orientation == HeaderOrientation.COLUMNS)
                button.Width = 15;
            else
                button.Height = 15;
            button.Background = Brushes.White;
            button.Content = "＋";
            button.FontSize = 10;
            button.Click += AddRowColumnClicked;
            // The button's template is applied once it is loaded, so its ContentPresenter is looked up then;
            // if none is found, First() throws.
            button.Loaded += (s, e) => visualTree.FindVisualChildren<ContentPresenter>(button).First().Margin = new Thickness(0);
            return button;
        }

        /// <summary>
        /// Reads the orientation back from the Tag set in GetAddButton and publishes an expand
        /// request carrying both managers.
        /// </summary>
        private void AddRowColumnClicked(object sender, RoutedEventArgs e)
        {
            HeaderOrientation headerOrientation = (HeaderOrientation)(sender as Button).Tag;
            ServiceLocator.Current.GetInstance<IEventBus>()
                .PublishEvent(new ExpandTableStructureEvent(headerOrientation, tableManager, controlManager));
        }

        /// <summary>
        /// Returns matrix[level, dataColumn], true where some header cell covers that slot; for
        /// example, a child at column 2 with span 3 marks columns 2, 3 and 4 on its level.
        /// </summary>
        private bool[,] CheckTableHeadersIsEmpty()
        {
            bool[,] matrix = new bool[gridsOfRows.Count, DataTableColumns.Count];
            for (int i = 0; i < gridsOfRows.Count; i++)
            {
                for (int j = 0; j < gridsOfRows[i].Children.Count; j++)
                {
                    int positionOfColumn = Grid.GetColumn(gridsOfRows[i].Children[j]);
                    int colspan = Grid.GetColumnSpan(gridsOfRows[i].Children[j]);
                    for (int k = positionOfColumn; k < colspan+positionOfColumn; k++)
                    {
                        matrix[i, k] = true;
                    }
                }
            }
            return matrix;
        }

        /// <summary>
        /// Configures the main data grid, which sits in row 1 of the grid returned by
        /// GenerateTableWithColumns.
        /// </summary>
        private DataGrid GenerateDataGrid()
        {
            DataGrid table = new DataGrid();

            // With CanContentScroll false the grid scrolls by pixels, so its offsets can be copied
            // directly to the header viewers, whose content is measured in pixels.
            table.SetValue(ScrollViewer.CanContentScrollProperty, false);
            table.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Visible);
            table.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Visible);
            table.SetValue(Grid.RowProperty, 1);

            table.HeadersVisibility = DataGridHeadersVisibility.All;

            // The lambda reads the rowCodeApplies field when each row loads, not when the handler
            // is attached.
            table.LoadingRow += (s, e) => Table_LoadingRow(s, e, rowCodeApplies);
            table.Loaded += DataGridLoaded;
            Grid.SetRow(table, 1);
            // The same 55 is passed to the first header column's width converter and to the fill
            // helper.
            table.RowHeaderWidth = 55;
            table.ColumnHeaderHeight = 30;
            table.CanUserResizeRows = false;
            // Each row of the left-side header subgrid uses this height, so its cells line up with
            // the data rows.
            table.RowHeight = 33;
            table.VerticalContentAlignment = VerticalAlignment.Stretch;
            table.CanUserReorderColumns = false;
            table.AutoGenerateColumns = false;
            table.CanUserAddRows = false;
            table.CanUserDeleteRows = false;
            table.SelectionUnit = DataGridSelectionUnit.CellOrRowHeader;
            // AddHandler catches the ScrollChanged event that bubbles up from the grid's internal
            // ScrollViewer.
            table.AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(DataGridScrollChanged));
            table.BorderBrush = Brushes.Black;
            table.MinColumnWidth = 70;
            table.AlternatingRowBackground = Brushes.AliceBlue;
            table.AlternationCount = 2;
            table.SelectedCellsChanged += Table_SelectedCellsChanged;
            return table;
        }

        /// <summary>
        /// Maps each selected cell to its model cell by using the column header text as the key;
        /// items that are not CellDynamicObject give null entries.
        /// </summary>
        private void Table_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // LINQ defers the Select, so the mapping runs only when a receiver of the event
            // enumerates it.
            IEnumerable<IModelCell> selectedCells = (sender as DataGrid)
                .SelectedCells
                .Select(x => (x.Item as Helpers.CellDynamicObject.CellDynamicObject)?.GetCell(x.Column.Header.ToString()) as IModelCell);

            new ServiceLocatorHelper()
                .GetInstance<IEventBus>()
                .PublishEvent(new TableSelectedCellsChangedEvent(selectedCells, tableManager, controlManager));
        }

        /// <summary>
        /// Switches every column to star width when the columns would not fill the space; for
        /// example, a first column 100 wide with 5 columns gives 500, which is less than 800 - 55 =
        /// 745, so all columns stretch.
        /// </summary>
        private void DataGridLoaded(object sender, RoutedEventArgs e)
        {
            DataGrid table = sender as DataGrid;
            if (table.Columns.First().Width.Value * table.Columns.Count < table.ActualWidth - table.RowHeaderWidth)
            {

                foreach (var column in table.Columns)
                {
                    column.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                }

            }

        }

        /// <summary>
        /// The row header visual exists only after the row itself loads, so the styling is deferred
        /// to the row's Loaded event.
        /// </summary>
        void Table_LoadingRow(object sender, DataGridRowEventArgs e, bool rowCodeApplies)
        {
            e.Row.Loaded += (ss, ee) => Row_Loaded(ss, ee, rowCodeApplies);
        }

        /// <summary>
        /// Styles the row header and gives it a centred TextBlock template; when rowCodeApplies
        /// holds, the text is the code of the leaf at this row's index, so row index 2 shows the
        /// third leaf's code.
        /// </summary>
        void Row_Loaded(object sender, RoutedEventArgs e, bool rowCodeApplies)
        {
            DataGridRow row = sender as DataGridRow;
            // First() throws if the row's template has no DataGridRowHeader.
            var rowHeader = visualTree.FindVisualChildren<DataGridRowHeader>(row).First();

            rowHeader.Background = Brushes.WhiteSmoke;
            rowHeader.BorderThickness = new Thickness(0, 0, 1, 1);
            rowHeader.BorderBrush = Brushes.Black;

            var dataTemplate = new DataTemplate();

            var fef = new FrameworkElementFactory(typeof(TextBlock));
            if (rowCodeApplies)
            {
                fef.SetValue(TextBlock.TextProperty, RowHeadersCollection.ToList()[row.GetIndex()].Code);
            }
            fef.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            fef.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
            fef.SetValue(TextBlock.MarginProperty, new Thickness(0, 5, 0, 0));
            fef.SetValue(TextBlock.BackgroundProperty, System.Windows.Media.Brushes.WhiteSmoke);

            dataTemplate.VisualTree = fef;
            rowHeader.ContentTemplate = dataTemplate;
            // Every StackPanel inside the row is turned vertical.
            foreach (var stackPanel in visualTree.FindVisualChildren<StackPanel>(row))
            {
                stackPanel.Orientation = System.Windows.Controls.Orientation.Vertical;
            }
        }

        /// <summary>
        /// For each header level, adds one column per data column and binds its width to that data
        /// column's ActualWidth, so header cells follow resizing.
        /// </summary>
        public void GenerateDefinitions(IReadOnlyCollection<IHeaderElement> tableColumns, int maxColumn)
        {
            for (int i = 0; i < columnsDepth; i++)
            {
                for (int j = 0; j < maxColumn; j++)
                {
                    ColumnDefinition columnDefinition = new ColumnDefinition();
                    // The fixed width is only a starting value; the binding set below replaces it.
                    columnDefinition.Width = new GridLength(DataTableColumns[j].ActualWidth);
                    if (j == 0)
                    {
                        // The first column also passes RowHeaderWidth to
                        // ColumnHeadersWidthConverter, so its width is derived from both the data
                        // column and the row-header area.
                        Binding binding = new Binding("ActualWidth");
                        binding.Converter = new ColumnHeadersWidthConverter();
                        binding.ConverterParameter = this.table.RowHeaderWidth;
                        binding.Source = DataTableColumns[j];
                        columnDefinition.SetBinding(ColumnDefinition.WidthProperty, binding);
                    }
                    else
                    {
                        Binding binding = new Binding("ActualWidth");
                        binding.Source = DataTableColumns[j];
                        columnDefinition.SetBinding(ColumnDefinition.WidthProperty, binding);
                    }

                  this.gridsOfRows[i].ColumnDefinitions.Add(columnDefinition);
                }
            }
        }

        /// <summary>
        /// Builds the left side: row 0 matches the column-header height, row 1 holds the row-header
        /// DataGrid, and row 2 holds a hidden-scrollbar viewer with the row-header cells.
        /// </summary>
        public Grid GenerateRowHeadersForTable(ITableStructure tableStructure)
        {
            IReadOnlyCollection<IHeaderElement> tableRows = tableStructure.Rows;
            RowTableElems = tableRows;
            rowsDepth = tableStructureHelpers.GetDepth(tableRows);
            Grid grid = new Grid();
            // The bottom margin equals the scrollbar width, matching the main grid's
            // always-visible horizontal scrollbar.
            grid.Margin = new Thickness(0, 0, 0, SystemParameters.VerticalScrollBarWidth);
            // This must come before the loops below, because it fills RowHeaderDataGridColumns,
            // which they index by level.
            RowHeaderDataGrid = GenerateDataGridForRowHeaders(tableRows);
            //Generator of header grid for rows showing and define size
            for (int i = 0; i < rowsDepth; i++)
            {
                ColumnDefinition columnDefinitionRowHeaderGrid = new ColumnDefinition();
                columnDefinitionRowHeaderGrid.Width = new GridLength(RowHeaderDataGridColumns[i].ActualWidth);
                Binding bindingRowHeaderGridSize = new Binding("ActualWidth");
                bindingRowHeaderGridSize.Source = RowHeaderDataGridColumns[i];
                columnDefinitionRowHeaderGrid.SetBinding(ColumnDefinition.WidthProperty, bindingRowHeaderGridSize);
                grid.ColumnDefinitions.Add(columnDefinitionRowHeaderGrid);
            }

            RowDefinition rowCornerDefinition = new RowDefinition();
            Binding bindingcorners = new Binding("ActualHeight");
            bindingcorners.Source = this.ColumnHeadersGrid;
            // Binding to ColumnHeadersGrid's ActualHeight keeps the corner exactly as tall as the
            // column-header stack, so row headers start level with the data rows.
            rowCornerDefinition.SetBinding(RowDefinition.HeightProperty, bindingcorners);
            grid.RowDefinitions.Add(rowCornerDefinition);


            //Generator of definitino of rows for RowHeader grid
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            ScrollViewer headerScrollViewerY = new ScrollViewer();
            headerScrollViewerY.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            headerScrollViewerY.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            headerScrollViewerY.SetValue(Grid.RowProperty, 1);
            headerScrollViewerY.Loaded += YScrollViewer_Loaded;
            headerScrollViewerY.ScrollChanged += RowHeadersScrollChanged;

            // This replaces the row 1 set above, so the viewer sits in the star row 2 and spans
            // every level column.
            Grid.SetRow(headerScrollViewerY, 2);
            Grid.SetColumnSpan(headerScrollViewerY, tableStructureHelpers.GetDepth(tableRows));


            Grid subgrid = new Grid
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Top
            };

            // The cell subgrid repeats the same bound column widths so that its cells align under
            // the DataGrid's column headers.
            for (int i = 0; i < rowsDepth; i++)
            {
                ColumnDefinition columnDefinition = new ColumnDefinition();
                columnDefinition.Width = new GridLength(RowHeaderDataGridColumns[i].ActualWidth);
                Binding widthBinding = new Binding("ActualWidth");
                widthBinding.Source = RowHeaderDataGridColumns[i];
                columnDefinition.SetBinding(ColumnDefinition.WidthProperty, widthBinding);
                subgrid.ColumnDefinitions.Add(columnDefinition);
            }

            // Each subgrid row uses the main grid's RowHeight (33 once GenerateTableWithColumns
            // has run), keeping header rows level with data rows.
            int numberRowsNeeded = CheckHowManyRowsIs(tableRows);

            for (int i = 0; i < numberRowsNeeded; i++)
            {
                RowDefinition rowDefinition = new RowDefinition();
                rowDefinition.Height = new GridLength(table.RowHeight);
                subgrid.RowDefinitions.Add(rowDefinition);
            }

            var putDataHelper = new TableGeneratorPutDataHelper();
            putDataHelper.PutDataToRowHeaders(this.RowHeaderDataGridColumns, this.RowTableElems, subgrid, tableRows, numberRowsNeeded, tableManager);

            // Computed after the cells are placed, so only real row-header cells count as filled
            // before the fill helper adds empty labels.
            var matrix = CheckTableRowHeadersIsEmpty(tableRows, subgrid);
            var fillHelper = new TableGeneratorFillHelper();
            fillHelper.FillRowHeadersByNullLabels(matrix, numberRowsNeeded, subgrid, RowHeaderDataGridColumns);

            // The row add button is offered only when the first top-level row element is not
            // closed.
            if (!(tableRows.First() is IClosedHeaderElement))
            {
                this.AddAddRowButton(subgrid, grid, tableStructure.Key);
            }

            headerScrollViewerY.Content = subgrid;
            grid.Children.Add(headerScrollViewerY);
            grid.Children.Add(RowHeaderDataGrid);
            return grid;
        }

        /// <summary>
        /// Appends one more row below the header rows and puts the button there, spanning every
        /// level column.
        /// </summary>
        private void AddAddRowButton(Grid rowHeadersGrid, Grid leftSideGrid, string tableKey)
        {
            rowHeadersGrid.RowDefinitions.Add(new RowDefinition());

            Button button = GetAddButton(HeaderOrientation.ROWS, tableKey);

            Grid.SetColumnSpan(button, rowHeadersGrid.ColumnDefinitions.Count);
            Grid.SetRow(button, rowHeadersGrid.RowDefinitions.Count - 1);

            rowHeadersGrid.Children.Add(button);
        }

        /// <summary>
        /// Makes the main grid follow the row-header viewer; its internal ScrollViewer is taken as
        /// the first child of its first visual child, and nothing happens if that is not a
        /// ScrollViewer.
        /// </summary>
        private void RowHeadersScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if ((System.Windows.Media.VisualTreeHelper.GetChild(System.Windows.Media.VisualTreeHelper.GetChild(table, 0), 0) is ScrollViewer mainTableContentHost))
            {
                //ak je tam zmena v y osi
                if (e.VerticalChange != 0d)
                {
                    // The header viewer is clamped to the main grid's range; for example, with a
                    // scrollable height of 400 an offset of 450 snaps the header back to 400 and
                    // does not move the main grid.
                    if (e.VerticalOffset > mainTableContentHost.ScrollableHeight)
                    {
                        (sender as ScrollViewer).ScrollToVerticalOffset(mainTableContentHost.ScrollableHeight); return;
                    }
                    mainTableContentHost.ScrollToVerticalOffset(e.VerticalOffset);
                }
            }
        }

        /// <summary>
        /// Creates one text column per row level, with each header template built from the first
        /// element at that depth (level i + 1).
        /// </summary>
        private DataGrid GenerateDataGridForRowHeaders(IReadOnlyCollection<IHeaderElement> tableRows)
        {
            DataGrid rowHeaderDataGrid = new DataGrid();
            rowHeaderDataGrid.SetValue(ScrollViewer.CanContentScrollProperty, true);
            rowHeaderDataGrid.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            rowHeaderDataGrid.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            rowHeaderDataGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
            rowHeaderDataGrid.VerticalAlignment = VerticalAlignment.Top;
            Grid.SetRow(rowHeaderDataGrid, 1);
            Grid.SetColumnSpan(rowHeaderDataGrid, rowsDepth);
            rowHeaderDataGrid.RowHeaderWidth = 0;
            rowHeaderDataGrid.ColumnHeaderHeight = 30;
            rowHeaderDataGrid.HeadersVisibility = DataGridHeadersVisibility.All;
            rowHeaderDataGrid.RowHeight = 30;
            rowHeaderDataGrid.CanUserReorderColumns = false;
            rowHeaderDataGrid.AutoGenerateColumns = false;
            rowHeaderDataGrid.CanUserAddRows = false;
            rowHeaderDataGrid.CanUserDeleteRows = false;
            rowHeaderDataGrid.BorderThickness = new Thickness(1, 1, 0, 0);
            rowHeaderDataGrid.BorderBrush = Brushes.Black;

            Style columnHeaderStyle = new Style();
            columnHeaderStyle.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(0, 0, 0.75, 1)));
            columnHeaderStyle.Setters.Add(new Setter(Control.BorderBrushProperty, Brushes.Black));
            columnHeaderStyle.Setters.Add(new Setter(Control.BackgroundProperty, Brushes.White));
            columnHeaderStyle.Setters.Add(new Setter(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch));
            columnHeaderStyle.Setters.Add(new Setter(Control.VerticalContentAlignmentProperty, VerticalAlignment.Stretch));

            var helper = new Helpers.DataGridHeaderHelper();
            for (int i = 0; i < rowsDepth; i++)
            {
                var firstElement = tableStructureHelpers.GetFirstInDepth(tableRows, i + 1);
                DataGridTextColumn headerColumn = new DataGridTextColumn();
                headerColumn.HeaderStyle = columnHeaderStyle;

                // Closed levels get an empty header with no context menu; other levels get a
                // "label (code)" header.
                if (firstElement is IClosedHeaderElement)
                {
                    headerColumn.HeaderTemplate = helper.GetHeadersTemplateNoContextMenu("", i != 0, true);
                }
                else
                {
                    DataType dataType = DataType.NaN;
                    string code = firstElement.Code;
                    string headerID = firstElement.DatabaseID.ToString();
                    string label = $"{firstElement.CurrentLanguageLabel} ({code})";
                    List<IMemberElement> memberElements = null;
                    // Open elements supply their dimension data type, and semi-open elements
                    // supply their flattened member list; any other element keeps NaN and null.
                    if (firstElement is IOpenHeaderElement openHeaderElement) dataType = openHeaderElement.DimensionDataType;
                    else if (firstElement is ISemiOpenHeaderElement semiOpenHeaderElement)
                    {
                        memberElements = hierarchyHelpers.FlattenMemberElementHierarchy(semiOpenHeaderElement.Members);
                        var theElement = semiOpenHeaderElement.Members.First();
                    }

                    headerColumn.HeaderTemplate = helper.GetHeadersTemplate(
                        code,
                        headerID,
                        i != 0,
                        true,
                        dataType,
                        tableManager,
                        controlManager,
                        memberElements,
                        label);
                }

            headerColumn.MinWidth = 70;
                headerColumn.Width = 85;
            rowHeaderDataGrid.Columns.Add(headerColumn);
            RowHeaderDataGridColumns.Add(headerColumn);
            }

            // Keeps only row-oriented leaves, in the order GetAllLeafInCollection gives, which
            // Row_Loaded relies on to match data-row indexes.
            RowHeadersCollection = columnGenerator.GetAllLeafInCollection(tableRows)
                .Where(item => item.Orientation == HeaderOrientation.ROWS).ToList();

            return rowHeaderDataGrid;
        }

        /// <summary>
        /// Adds up the non-abstract descendants of each top-level node, counting at least 1 per
        /// node; for example, nodes with 3, 0 and 2 give 3 + 1 + 2 = 6 rows.
        /// </summary>
        private int CheckHowManyRowsIs(IReadOnlyCollection<IHeaderElement> treeNodeCollection)
        {
            int count = 0;
            foreach (var treeNode in treeNodeCollection)
            {
                int underCount = tableStructureHelpers.NonAbstractUnderCount(treeNode, true);
                count += underCount == 0 ? 1 : underCount;
            }
            return count;
        }

        /// <summary>
        /// Marks matrix[row, level] for every row that a placed cell spans in its column; rows at
        /// or beyond the child count are skipped.
        /// </summary>
        private bool[,] CheckTableRowHeadersIsEmpty(IReadOnlyCollection<IHeaderElement> tablerows, Grid grid)
        {
            int rows = CheckHowManyRowsIs(tablerows);
            bool[,] matrix = new bool[grid.Children.Count, this.RowHeaderDataGridColumns.Count];

            for (int i = 0; i < grid.Children.Count; i++)
            {

                int positionOfRow = Grid.GetRow(grid.Children[i]);
                int positionOfColumn = Grid.GetColumn(grid.Children[i]);
                int rowsspan = Grid.GetRowSpan(grid.Children[i]);
                for (int j = positionOfRow; j < rowsspan + positionOfRow; j++)
                {
                    if (j < grid.Children.Count)
                    {
                        matrix[j, positionOfColumn] = true;
                    }
                }
            }
            return matrix;
        }

        /// <summary>
        /// Copies the main grid's vertical offset to the row-header viewer and its horizontal
        /// offset to the column-header viewer, so both follow the data.
        /// </summary>
        private void DataGridScrollChanged(object sender, RoutedEventArgs e)
        {
            ScrollChangedEventArgs eChanged = (ScrollChangedEventArgs)e;
            ScrollViewer selectedDataGridMainTable = e.OriginalSource as ScrollViewer;

            if (eChanged.VerticalChange != 0d)
            {

                if (YHeaders != null)
                {
                    YHeaders.ScrollToVerticalOffset(eChanged.VerticalOffset);
                }
                else
                {
                    selectedDataGridMainTable.ScrollToVerticalOffset(-eChanged.VerticalOffset);
                }

            }

            if (eChanged.HorizontalChange != 0d)
            {

                if (XHeaders != null)
                {
                    XHeaders.ScrollToHorizontalOffset(eChanged.HorizontalOffset);
                }
                else
                {
                    selectedDataGridMainTable.ScrollToHorizontalOffset(-eChanged.HorizontalOffset);
                }
            }
        }

        /// <summary>
        /// Captures the row-header viewer once it has loaded, so DataGridScrollChanged can forward
        /// vertical offsets to it.
        /// </summary>
        private void YScrollViewer_Loaded(object sender, System.EventArgs e)
        {
            this.YHeaders = sender as ScrollViewer;
        }

        /// <summary>
        /// Captures the column-header viewer once it has loaded, so horizontal offsets can be
        /// forwarded to it.
        /// </summary>
        private void XScrollViewer_Loaded(object sender, System.EventArgs e)
        {
            this.XHeaders = sender as ScrollViewer;
        }

        private void datagrid1_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
