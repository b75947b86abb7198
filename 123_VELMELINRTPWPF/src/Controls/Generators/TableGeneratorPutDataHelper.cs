/*
 * Builds the WPF header cells of a table from a tree of header elements: column headers go into
 * one Grid per header row, and row headers go into a single Grid. An element of one of three kinds
 * becomes a cell. Semi-open elements get a label and a combo box, open elements a label and a
 * value-management control, and closed elements a text label; spans come from
 * NonAbstractUnderCount and border thickness from TableGeneratorBorderChecker. Both layouts walk
 * the tree depth-first and keep their position in instance fields, which persist between calls on
 * the same instance. The column walk moves right at each leaf; the row walk moves down at each
 * leaf and right at each nesting level, stepping back after each sibling list.
 */
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTK.ViewStructure.Builder.Helpers;
using VELMELIN.RTP.WPF.Controls.Custom;
using VELMELIN.RTP.WPF.Controls.Extensions;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VELMELIN.RTP.WPF.Helpers.Interfaces;

namespace VELMELIN.RTP.WPF.Controls.Generators;

/// <summary>
/// The layout cursors below are instance fields shared by every recursive frame, so each call
/// continues from where the previous one left them rather than from zero.
/// </summary>
public class TableGeneratorPutDataHelper
{
    /// <summary>
    /// Builds the combo box for semi-open elements; both the column and the row header paths use
    /// it.
    /// </summary>
    private readonly SemiOpenAxisComboBoxFactory soaComboFactory = new();

    /// <summary>
    /// Supplies the value-editing control for open elements. Column headers wrap it in a small
    /// bordered box, while row headers set it directly as the border's child.
    /// </summary>
    private readonly OpenAxisValueManagementElementFactory openHeaderElementFactory =
        new();

    /// <summary>
    /// Provides NonAbstractUnderCount, which sets every cell's span, and GetDepth, which sizes the
    /// row-header column count.
    /// </summary>
    private readonly TableStructureHelpers tableStructureHelpers = new();
    /// <summary>
    /// Header row index into gridsOfRows for the column layout. It is reset to 0 for each top-level
    /// column, restored to the saved level for each sibling, and raised by one when a child has
    /// children of its own.
    /// </summary>
    private int row;
    /// <summary>
    /// Grid column for the column layout. It only increases, at each leaf and after a non-abstract
    /// closed parent's own cell, and nothing here sets it back, so it keeps counting across calls
    /// on the same instance.
    /// </summary>
    private int column;
    /// <summary>
    /// Grid row for the row-header layout; it advances after each leaf and after each non-abstract
    /// closed parent.
    /// </summary>
    private int rowH;
    /// <summary>
    /// Grid column for the row-header layout. It goes up by one per nesting level and is set back
    /// to the parent's column after each sibling list.
    /// </summary>
    private int colH;
    /// <summary>
    /// Row-header column count, taken from the tree depth on the first call that finds it 0 and
    /// kept afterwards. Closed leaves use it to stretch to the right edge.
    /// </summary>
    private int columnsCount;

    /// <summary>
    /// Depth recorded by CheckNodeLevel. It is a field so that a match found in a deep recursive
    /// frame stays visible to every outer frame.
    /// </summary>
    private int checkedLevel;

    /// <summary>
    /// Places each top-level column header in row 0 at the current column, then lets the private
    /// overload fill its descendants in the rows below. gridsOfRows needs a Grid for every header
    /// row the tree reaches, because indexing a List past its end throws. Elements of none of the
    /// three kinds get no cell but still move the cursors.
    /// </summary>
    public void PutDataToColumGrid(DataGrid table, List<Grid> gridsOfRows,
        IReadOnlyCollection<IHeaderElement> tableColumns, ITableManager tableManager)
    {
        for (var i = 0; i < tableColumns.Count; i++)
        {
            bool hasText = true;
            // Every top-level header starts in the first header row; the recursion below moves row
            // down only for descendants.
            row = 0;

            // Semi-open: a black-bordered horizontal panel holding the "label (code)" text and a
            // combo box preset to the element's selected member.
            if (tableColumns.ToList()[i] is ISemiOpenHeaderElement headerElementSemiOpen)
            {
                Border border = new();

                TableGeneratorBorderChecker checkBorder = new TableGeneratorBorderChecker();
                // Thickness comes from the cell's position, its label and the grids as they stand
                // before this cell is added, so the order of adding matters.
                border.BorderThickness =
                    checkBorder.CheckBorder(row, column,
                        headerElementSemiOpen.CurrentLanguageLabel, gridsOfRows);
                // The leftmost header cell is pushed right by the DataGrid's row header width,
                // lining it up past the row header area.
                if (column == 0)
                {
                    border.Margin = new Thickness(table.RowHeaderWidth, 0, 0, 0);
                }
                
                border.BorderBrush = Brushes.Black;

                StackPanel stackPanel = new();
                stackPanel.Orientation = Orientation.Horizontal;
                stackPanel.Margin = new Thickness(0, 5, 5, 5);

                // The cell spans as many grid columns as NonAbstractUnderCount reports for the
                // element; a result of 0 or 1 keeps the default single column.
                var nonAbstractUnderCount =
                    tableStructureHelpers.NonAbstractUnderCount(tableColumns.ToList()[i],true);
                
                if (nonAbstractUnderCount > 1)
                {
                    Grid.SetColumnSpan(border, nonAbstractUnderCount);
                }

                // The cell is placed at the current cursors without advancing column. Column moves
                // only when the recursion reaches a leaf, so a parent and its first descendant
                // start in the same column.
                Grid.SetRow(border, row);
                Grid.SetColumn(border, column);

                Label headerLabel = new Label();
                // The text reads "label (code)", and the tooltip repeats the full text.
                headerLabel.Content = headerElementSemiOpen.CurrentLanguageLabel + " (" +
                                      headerElementSemiOpen.Code + ")";
                headerLabel.ToolTip = headerLabel.Content;
                stackPanel.Children.Add(headerLabel);


                // The combo is built for this element and table manager; its initial selection is
                // the model's SelectedMember.
                HeaderElementComboBox headerElementCombo =
                    soaComboFactory.Get(headerElementSemiOpen, tableManager);
                headerElementCombo.SelectedItem = headerElementSemiOpen.SelectedMember;
                stackPanel.Children.Add(headerElementCombo);

                border.Child = stackPanel;
                // Added to the Grid of the current header row, which is row 0 here.
                gridsOfRows[row].Children.Add(border);
            }
            else if (tableColumns.ToList()[i] is IOpenHeaderElement)
            {
                // Open: the same bordered panel, but with a fixed 30-unit-high gray box holding
                // the factory's value-management control instead of a combo.
                IOpenHeaderElement openHeaderElement = tableColumns.ToList()[i] as IOpenHeaderElement;
                Border border = new();

                TableGeneratorBorderChecker tableGeneratorBorderChecker = new TableGeneratorBorderChecker();
                border.BorderThickness =
                    tableGeneratorBorderChecker
                        .CheckBorder(row, column, openHeaderElement.CurrentLanguageLabel,
                            gridsOfRows);
                border.BorderBrush = Brushes.Black;

                if (column == 0)
                {
                    border.Margin = new Thickness(table.RowHeaderWidth, 0, 0, 0);
                }

                StackPanel stackPanel = new();
                stackPanel.Orientation = Orientation.Horizontal;
                stackPanel.Margin = new Thickness(0, 5, 15, 5);

                Label headerLabel = new Label();
                stackPanel.Children.Add(headerLabel);

                var nonAbstractUnderCount =
                    tableStructureHelpers.NonAbstractUnderCount(tableColumns.ToList()[i],true);
                if (nonAbstractUnderCount > 1)
                {
                    Grid.SetColumnSpan(border, nonAbstractUnderCount);
                }

                Grid.SetRow(border, row);
                Grid.SetColumn(border, column);

                headerLabel.Content = openHeaderElement.CurrentLanguageLabel + " (" +
                                      openHeaderElement.Code + ")";
                headerLabel.ToolTip = headerLabel.Content;

                // This inner box frames the value control with a light-gray line and sets it
                // slightly apart from the label.
                Border borderForValueManagement = new();
                borderForValueManagement.Height = 30;
                borderForValueManagement.Margin = new Thickness(5, 0, 0, 0);
                borderForValueManagement.BorderThickness = new Thickness(1);
                borderForValueManagement.BorderBrush = Brushes.LightGray;
                borderForValueManagement.Child =
                    openHeaderElementFactory.Get(openHeaderElement, tableManager);
                stackPanel.Children.Add(borderForValueManagement);

                border.Child = stackPanel;
                gridsOfRows[row].Children.Add(border);
            }
            else if (tableColumns.ToList()[i] is IClosedHeaderElement)
            {
                // Closed: a centered Label holding a non-wrapping, word-ellipsis TextBlock, with
                // no factory control.
                Label label = new();
                var nonAbstractUnderCount =
                    tableStructureHelpers.NonAbstractUnderCount(tableColumns.ToList()[i],true);
                if (nonAbstractUnderCount > 1)
                {
                    Grid.SetColumnSpan(label, nonAbstractUnderCount);
                }

                label.SetValue(Grid.RowProperty, i);
                Grid.SetRow(label, row);
                Grid.SetColumn(label, column);
                label.HorizontalAlignment = HorizontalAlignment.Center;
                label.BorderBrush = Brushes.Black;

                if (column == 0)
                {
                    label.Margin = new Thickness(table.RowHeaderWidth, 0, 0, 0);
                }

                TextBlock text = new();
                text.TextWrapping = TextWrapping.NoWrap;
                text.TextTrimming = TextTrimming.WordEllipsis;

                IClosedHeaderElement newClosedHeaderElement = tableColumns.ToList()[i] as IClosedHeaderElement;
                // A closed element with an empty Label collection shows no text and gets zero
                // border thickness instead of a checked border, leaving a blank, borderless cell.
                if (newClosedHeaderElement!.Label.Count == 0)
                {
                    text.Text = "";
                    hasText = false;
                }
                else
                {
                    text.Text = newClosedHeaderElement.CurrentLanguageLabel;
                }

                if (hasText)
                {
                    TableGeneratorBorderChecker tableGeneratorBorderChecker = new TableGeneratorBorderChecker();
                    label.BorderThickness =
                        tableGeneratorBorderChecker.CheckBorder(row, column, text.Text, gridsOfRows);
                }
                else
                    label.BorderThickness = new Thickness(0);

                label.Content = text;
                // A tooltip is set only when there is text, so blank cells show none.
                if (!string.IsNullOrEmpty(text.Text))
                {
                    label.ToolTip = text.Text;
                }

                gridsOfRows[row].Children.Add(label);
            }

            // Children go one header row below their parent. The overload then walks them, and if
            // this element is a leaf it only advances column.
            row++;
            PutDataToColumGrid(table, gridsOfRows, tableColumns.ToList()[i], tableColumns, tableManager);
        }
    }

    /// <summary>
    /// Walks one element's children depth-first at the current row and column. For example, take a
    /// top-level abstract closed A with leaf children B and C, then a leaf D. A goes to (0,0) and
    /// row becomes 1. B goes to (1,0), and as a leaf moves column to 1. C goes to (1,1) and moves
    /// column to 2. D then goes to (0,2) and moves column to 3.
    /// </summary>
    private void PutDataToColumGrid(DataGrid table, List<Grid> gridsOfRows, IHeaderElement tableColumn,
        IReadOnlyCollection<IHeaderElement> tableColumns, ITableManager tableManager)
    {
        // A leaf has finished its column, so the cursor moves one to the right. Leaves are the
        // only elements that consume a column this way.
        if (tableColumn.Children.Count == 0)
        {
            column++;
            return;
        }

        // A non-abstract closed parent gets an empty cell of its own in the current row and then
        // shifts column by one, so its children start one column to the right. If A in the example
        // were non-abstract, an empty cell would land at (1,0) and B and C would move to columns 1
        // and 2.
        if (tableColumn is IClosedHeaderElement headerElement && !headerElement.IsAbstractHeader)
        {
            // When row equals the grid count, one past the last header row, it is pulled back to
            // the last row so the index below stays in range. With 3 grids and row 3, the cell
            // goes into row 2, and checkRow below saves this lowered value for the children.
            if (gridsOfRows.Count == row)
            {
                row--;
            }
            
            Label label = new();

            Grid.SetRow(label, row);
            Grid.SetColumn(label, column);
            label.HorizontalAlignment = HorizontalAlignment.Center;
            if (column == 0)
            {
                label.Margin = new Thickness(table.RowHeaderWidth, 0, 0, 0);
            }

            label.BorderBrush = Brushes.Black;
            
            // No label text means no border. Otherwise the checker is given an empty text, since
            // this cell never shows any.
            if (tableColumn.Label.Count == 0)
            {
                label.BorderThickness = new Thickness(0);
            }
            else
            {
                TableGeneratorBorderChecker tableGeneratorBorderChecker = new TableGeneratorBorderChecker();
                label.BorderThickness = tableGeneratorBorderChecker.CheckBorder(row, column,
                    "", gridsOfRows);
            }

            TextBlock text = new TextBlock();
            text.TextWrapping = TextWrapping.NoWrap;
            text.TextTrimming = TextTrimming.WordEllipsis;

            label.Content = text;

            gridsOfRows[row].Children.Add(label);
            column++;
        }

        // All children start from the same header row. checkRow saves it because a child's own
        // recursion may leave row further down.
        int checkRow = row;

        for (var i = 0; i < tableColumn.Children.Count; i++)
        {   
            row = checkRow;
            // Child cells of every kind are built like the top-level ones, but at the restored row
            // and the current column.
            if (tableColumn.Children.ToList()[i] is ISemiOpenHeaderElement)
            {
                ISemiOpenHeaderElement headerElementSemiOpen = tableColumn.Children.ToList()[i] as ISemiOpenHeaderElement;
                Border border = new();

                if (column == 0)
                {
                    border.Margin = new Thickness(table.RowHeaderWidth, 0, 0, 0);
                }

                TableGeneratorBorderChecker tableGeneratorBorderChecker = new TableGeneratorBorderChecker();
                border.BorderThickness =
                    tableGeneratorBorderChecker.CheckBorder(row, column,
                        headerElementSemiOpen.CurrentLanguageLabel, gridsOfRows);
                border.BorderBrush = Brushes.Black;
                
                StackPanel stackPanel = new();
                stackPanel.Orientation = Orientation.Horizontal;
                stackPanel.Margin = new Thickness(0, 5, 15, 5);

                
                var nonAbstractUnderCount =
                    tableStructureHelpers.NonAbstractUnderCount(tableColumn.Children.ToList()[i],true);
                
                if (nonAbstractUnderCount > 1)
                {
                    Grid.SetColumnSpan(border, nonAbstractUnderCount);
                }

                Grid.SetRow(border, row);
                Grid.SetColumn(border, column);

                Label headerLabel = new();
                stackPanel.Children.Add(headerLabel);

                headerLabel.Content = headerElementSemiOpen.CurrentLanguageLabel + " (" +
                                      headerElementSemiOpen.Code + ")";
                headerLabel.ToolTip = headerLabel.Content;

                HeaderElementComboBox headerElementCombo =
                    soaComboFactory.Get(headerElementSemiOpen, tableManager);
                headerElementCombo.SelectedItem = headerElementSemiOpen.SelectedMember;
                stackPanel.Children.Add(headerElementCombo);

                border.Child = stackPanel;
                gridsOfRows[row].Children.Add(border);
            }
            else if (tableColumn.Children.ToList()[i] is IOpenHeaderElement)
            {
                IOpenHeaderElement openHeaderElement = tableColumn.Children.ToList()[i] as IOpenHeaderElement;
                Border border = new();

                if (column == 0)
                {
                    border.Margin = new Thickness(table.RowHeaderWidth, 0, 0, 0);
                }

                TableGeneratorBorderChecker tableGeneratorBorderChecker = new TableGeneratorBorderChecker();
                border.BorderThickness =
                    tableGeneratorBorderChecker
                        .CheckBorder(row, column, openHeaderElement.CurrentLanguageLabel,
                            gridsOfRows);
                border.BorderBrush = Brushes.Black;

                StackPanel stackPanel = new();
                stackPanel.Orientation = Orientation.Horizontal;
                stackPanel.Margin = new Thickness(0, 5, 15, 5);

                Label headerLabel = new Label();
                stackPanel.Children.Add(headerLabel);

                var nonAbstractUnderCount =
                    tableStructureHelpers.NonAbstractUnderCount(tableColumn.Children.ToList()[i],true);
                if (nonAbstractUnderCount > 1)
                {
                    Grid.SetColumnSpan(border, nonAbstractUnderCount);
                }

                Grid.SetRow(border, row);
                Grid.SetColumn(border, column);

                headerLabel.Content = openHeaderElement.CurrentLanguageLabel + " (" +
                                      openHeaderElement.Code + ")";
                headerLabel.ToolTip = headerLabel.Content;

                Border borderForValueManagement = new();
                borderForValueManagement.Height = 30;
                borderForValueManagement.Margin = new Thickness(5, 0, 0, 0);
                borderForValueManagement.BorderThickness = new Thickness(1);
                borderForValueManagement.BorderBrush = Brushes.LightGray;
                borderForValueManagement.Child =
                    openHeaderElementFactory.Get(openHeaderElement, tableManager);
                stackPanel.Children.Add(borderForValueManagement);

                border.Child = stackPanel;
                gridsOfRows[row].Children.Add(border);
            }
            else if (tableColumn.Children.ToList()[i] is IClosedHeaderElement)
            {
                // Unlike the top-level closed case, the text and the checked border are always
                // used here, even when the Label collection is empty.
                IClosedHeaderElement newClosedHeaderElement =
                    tableColumn.Children.ToList()[i] as IClosedHeaderElement;
                Label label = new();

                var nonAbstractUnderCount =
                    tableStructureHelpers.NonAbstractUnderCount(tableColumn.Children.ToList()[i],true);
                if (nonAbstractUnderCount > 1)
                {
                    Grid.SetColumnSpan(label, nonAbstractUnderCount);
                }

                if (column == 0)
                {
                    label.Margin = new Thickness(table.RowHeaderWidth, 0, 0, 0);
                }

                label.SetValue(Grid.RowProperty, i);
                Grid.SetRow(label, row);
                Grid.SetColumn(label, column);
                label.HorizontalAlignment = HorizontalAlignment.Center;
                label.BorderBrush = Brushes.Black;
                TextBlock text = new();
                text.TextWrapping = TextWrapping.NoWrap;
                text.TextTrimming = TextTrimming.WordEllipsis;
                text.Text = newClosedHeaderElement!.CurrentLanguageLabel;

                TableGeneratorBorderChecker tableGeneratorBorderChecker =
                    new TableGeneratorBorderChecker();
                label.BorderThickness =
                    tableGeneratorBorderChecker.CheckBorder(row, column, text.Text, gridsOfRows);
                label.Content = text;
                if (!string.IsNullOrEmpty(text.Text))
                {
                    text.ToolTip = text.Text;
                }

                gridsOfRows[row].Children.Add(label);
            }

            // Only a child with children of its own pushes row down, so its descendants land in
            // the next header row while leaf siblings stay on this one.
            if (tableColumn.Children.ToList()[i].Children.Count > 0)
            {
                row++;
            }

            // The recursion advances column for a leaf child or lays out the grandchildren, so the
            // next sibling starts to the right of everything this child used.
            PutDataToColumGrid(table, gridsOfRows, tableColumn.Children.ToList()[i], tableColumns, tableManager);
        }
    }

    /// <summary>
    /// Places row headers into one Grid, with rows running down per leaf and columns running right
    /// per nesting level; parents span rows via SetRowSpan. For example, take a non-abstract closed
    /// X with leaves Y and Z, then a leaf W. X goes to (0,0), then colH becomes 1 and rowH becomes
    /// 1. Y goes to (1,1) and Z to (2,1), and colH resets to 0. W goes to (3,0), and colH ends at
    /// -1.
    /// </summary>
    public void PutDataToRowHeaders(List<DataGridTextColumn> RowHeaderDataGridColumns,
        IReadOnlyCollection<IHeaderElement> RowTableElems, Grid gridToPutData,
        IReadOnlyCollection<IHeaderElement> treeNodeCollection, int maxRow,
        ITableManager tableManager)
    {
        // Computed only while the field is still 0, so later recursive calls and calls on the same
        // instance reuse the first depth.
        if (columnsCount == 0)
        {
            columnsCount = tableStructureHelpers.GetDepth(treeNodeCollection);
        }
        
        if (treeNodeCollection != null)
        {
            foreach (IHeaderElement elem in treeNodeCollection)
            {
                // Leaf: one cell, then rowH moves down one row.
                if (elem.Children.Count == 0)
                {
                    if (elem is ISemiOpenHeaderElement)
                    {
                        ISemiOpenHeaderElement headerElementSemiOpen = elem as ISemiOpenHeaderElement;
                        Border border = new();
                        TableGeneratorBorderChecker tableGeneratorBorderChecker = new TableGeneratorBorderChecker();
                        border.BorderThickness =
                            tableGeneratorBorderChecker.CheckBorderRowHeader(rowH, colH,
                                headerElementSemiOpen.CurrentLanguageLabel, maxRow
                                , RowHeaderDataGridColumns);
                        border.BorderBrush = Brushes.Black;

                        var nonAbstractUnderCount = tableStructureHelpers.NonAbstractUnderCount(elem,true);
                        if (nonAbstractUnderCount > 1)
                        {
                            Grid.SetRowSpan(border, nonAbstractUnderCount);
                        }

                        Grid.SetRow(border, rowH);
                        Grid.SetColumn(border, colH);

                        HeaderElementComboBox headerElementCombo =
                            soaComboFactory.Get(headerElementSemiOpen, tableManager);
                        headerElementCombo.SelectedItem = headerElementSemiOpen.SelectedMember;
                        border.Child = headerElementCombo;
                        gridToPutData.Children.Add(border);
                    }
                    else if (elem is IOpenHeaderElement)
                    {
                        IOpenHeaderElement openHeaderElement = elem as IOpenHeaderElement;
                        Border border = new();
                        TableGeneratorBorderChecker tableGeneratorBorderChecker = new TableGeneratorBorderChecker();
                        border.BorderThickness =
                            tableGeneratorBorderChecker.CheckBorderRowHeader(rowH, colH,
                                openHeaderElement.CurrentLanguageLabel, maxRow,
                                RowHeaderDataGridColumns);
                        border.BorderBrush = Brushes.Black;

                        var nonAbstractUnderCount = tableStructureHelpers.NonAbstractUnderCount(elem,true);
                        if (nonAbstractUnderCount > 1)
                        {
                            Grid.SetRowSpan(border, nonAbstractUnderCount);
                        }

                        Grid.SetRow(border, rowH);
                        Grid.SetColumn(border, colH);

                        var valueManagementElement = openHeaderElementFactory.Get(openHeaderElement, tableManager);
                        Grid.SetColumn(valueManagementElement, 1);
                        border.Child = valueManagementElement;
                        gridToPutData.Children.Add(border);
                    }
                    else if (elem is IClosedHeaderElement)
                    {
                        IClosedHeaderElement closedHeaderElement = elem as IClosedHeaderElement;
                        Label label = new();

                        var nonAbstractUnderCount =  tableStructureHelpers.NonAbstractUnderCount(elem,true);
                        if (nonAbstractUnderCount > 1)
                        {
                            Grid.SetRowSpan(label, nonAbstractUnderCount);
                        }
                        else
                        {
                            // A closed leaf that does not span several rows stretches across all
                            // remaining columns. With columnsCount 3 and colH 1 it spans 2,
                            // reaching the right edge.
                            Grid.SetColumnSpan(label,columnsCount-colH);
                        }
                        Grid.SetRow(label, rowH);
                        Grid.SetColumn(label, colH);
                        label.HorizontalAlignment = HorizontalAlignment.Center;
                        label.BorderBrush = Brushes.Black;
                        TextBlock text = new TextBlock();
                        text.TextWrapping = TextWrapping.NoWrap;
                        text.TextTrimming = TextTrimming.WordEllipsis;
                        text.Text = closedHeaderElement.CurrentLanguageLabel;
                        TableGeneratorBorderChecker tableGeneratorBorderChecker = new TableGeneratorBorderChecker();
                        label.BorderThickness =
                            tableGeneratorBorderChecker.CheckBorderRowHeader(rowH, colH, text.Text,
                                maxRow, RowHeaderDataGridColumns);
                        label.Content = text;
                        if (!string.IsNullOrEmpty(text.Text))
                        {
                            text.ToolTip = text.Text;
                        }

                        gridToPutData.Children.Add(label);
                    }

                    // Every leaf takes exactly one row, whatever its kind.
                    rowH++;
                }
                else
                {
                    // Parents are built like leaves of the same kind, except that closed parents
                    // never get the stretch-to-edge column span.
                    if (elem is ISemiOpenHeaderElement)
                    {
                        ISemiOpenHeaderElement headerElementSemiOpen = elem as ISemiOpenHeaderElement;
                        Border border = new();
                        TableGeneratorBorderChecker tableGeneratorBorderChecker = new TableGeneratorBorderChecker();
                        border.BorderThickness =
                            tableGeneratorBorderChecker.CheckBorderRowHeader(rowH, colH,
                                headerElementSemiOpen.CurrentLanguageLabel, maxRow,
                                RowHeaderDataGridColumns);
                        border.BorderBrush = Brushes.Black;

                        var nonAbstractUnderCount = tableStructureHelpers.NonAbstractUnderCount(elem,true);
                        if (nonAbstractUnderCount > 1)
                        {
                            Grid.SetRowSpan(border, nonAbstractUnderCount);
                        }

                        Grid.SetRow(border, rowH);
                        Grid.SetColumn(border, colH);

                        HeaderElementComboBox headerElementCombo =
                            soaComboFactory.Get(headerElementSemiOpen, tableManager);
                        headerElementCombo.SelectedItem = headerElementSemiOpen.SelectedMember;
                        border.Child = headerElementCombo;
                        gridToPutData.Children.Add(border);
                    }
                    else if (elem is IOpenHeaderElement)
                    {
                        IOpenHeaderElement openHeaderElement = elem as IOpenHeaderElement;
                        Border border = new();
                        TableGeneratorBorderChecker tableGeneratorBorderChecker = new TableGeneratorBorderChecker();
                        border.BorderThickness =
                            tableGeneratorBorderChecker.CheckBorderRowHeader(rowH, colH,
                                openHeaderElement.CurrentLanguageLabel, maxRow,
                                RowHeaderDataGridColumns);
                        border.BorderBrush = Brushes.Black;

                        var nonAbstractUnderCount = tableStructureHelpers.NonAbstractUnderCount(elem,true);
                        if (nonAbstractUnderCount > 1)
                        {
                            Grid.SetRowSpan(border, nonAbstractUnderCount);
                        }

                        Grid.SetRow(border, rowH);
                        Grid.SetColumn(border, colH);

                        var valueManagementElement = openHeaderElementFactory.Get(openHeaderElement, tableManager);
                        Grid.SetColumn(valueManagementElement, 1);
                        border.Child = valueManagementElement;
                        gridToPutData.Children.Add(border);
                    }
                    else if (elem is IClosedHeaderElement)
                    {
                        Label label = new();

                        var nonAbstractUnderCount = tableStructureHelpers.NonAbstractUnderCount(elem,true);
                        if (nonAbstractUnderCount > 1)
                        {
                            Grid.SetRowSpan(label, nonAbstractUnderCount);
                        }

                        Grid.SetRow(label, rowH);
                        Grid.SetColumn(label, colH);
                        label.HorizontalAlignment = HorizontalAlignment.Center;
                        label.BorderBrush = Brushes.Black;
                        TextBlock text = new TextBlock();
                        text.TextWrapping = TextWrapping.NoWrap;
                        text.TextTrimming = TextTrimming.WordEllipsis;
                        IClosedHeaderElement closedHeaderElement = elem as IClosedHeaderElement;
                        text.Text = closedHeaderElement!.CurrentLanguageLabel;
                        TableGeneratorBorderChecker tableGeneratorBorderChecker = new TableGeneratorBorderChecker();
                        label.BorderThickness =
                            tableGeneratorBorderChecker.CheckBorderRowHeader(rowH, colH, text.Text,
                                maxRow, RowHeaderDataGridColumns);
                        label.Content = text;
                        if (!string.IsNullOrEmpty(text.Text))
                        {
                            text.ToolTip = text.Text;
                        }

                        gridToPutData.Children.Add(label);
                    }

                    // Before descending, each level moves one column right. A non-abstract closed
                    // parent also keeps its row to itself, so its first child starts one row
                    // lower. Abstract and non-closed parents share their row with their first
                    // child.
                    if (elem is IClosedHeaderElement)
                    {
                        if ((elem as IClosedHeaderElement).IsAbstractHeader)
                        {
                            colH++;
                        }
                        else
                        {
                            colH++;
                            rowH++;
                        }
                    }
                    else
                    {
                        colH++;
                    }

                    // The recursion lays out the children and, on return, sets colH back to this
                    // parent's column for the next sibling.
                    PutDataToRowHeaders(RowHeaderDataGridColumns, RowTableElems, gridToPutData,
                        elem.Children, maxRow, tableManager);
                }
            }

            // After a sibling list, colH becomes the last sibling's depth in RowTableElems minus
            // one, which is the parent's column. In the example, Z at depth 1 gives 0, and the
            // top-level W at depth 0 gives -1. Enumerable.Last throws on an empty collection.
            colH = CheckNodeLevelStart(RowTableElems, treeNodeCollection.ToList().Last(), 0) - 1;
        }
    }

    /// <summary>
    /// Clears checkedLevel before each search, because CheckNodeLevel records a leaf match only
    /// while it is 0 and always returns a nonzero recorded value.
    /// </summary>
    private int CheckNodeLevelStart(IReadOnlyCollection<IHeaderElement> treeNodeCollection,
        IHeaderElement elem, int level = 0)
    {
        checkedLevel = 0;
        return CheckNodeLevel(treeNodeCollection, elem, 0);
    }

    /// <summary>
    /// Depth-first search returning elem's depth in the tree, with top-level nodes at 0. When
    /// nothing is found, a call returns the level it was given; the caller passes level+1 and
    /// decrements the result, so level is back at its own depth for the next sibling. For example,
    /// a leaf under a top-level parent is recorded as 1 and returned by every frame.
    /// </summary>
    private int CheckNodeLevel(IReadOnlyCollection<IHeaderElement> treeNodeCollection,
        IHeaderElement elem, int level = 0)
    {
        foreach (IHeaderElement node in treeNodeCollection)
        {
            if (node.Children.Any())
            {
                // A matching parent overwrites checkedLevel even if a match was already recorded,
                // whereas a leaf match counts only while none is recorded.
                if (node.Equals(elem))
                {
                    checkedLevel = level;
                }

                level = CheckNodeLevel(node.Children, elem, level + 1);
                level--;
            }
            else
            {
                if (node.Equals(elem) && checkedLevel == 0)
                {
                    checkedLevel = level;
                }
            }
        }

        // A match at depth 0 leaves checkedLevel 0, so the top call returns level, which is 0 both
        // for that match and when elem is not found.
        if (checkedLevel > 0)
        {
            return checkedLevel;
        }

        return level;
    }
}
