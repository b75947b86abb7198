/*
 * Fills the gaps in a generated table with blank bordered cells. Each position whose flag in
 * CheckedTableHeaders is false gets a Label holding an empty TextBlock, while positions flagged
 * true are left alone, so the caller marks filled positions before calling. One method fills the
 * body and adds each blank to the Grid of its own row. The other fills the row header area of a
 * single Grid. Borders come from TableGeneratorBorderChecker with an empty label, so blanks get
 * the empty-cell border pattern.
 */
namespace VELMELIN.RTP.WPF.Controls.Generators
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public class TableGeneratorFillHelper
    {
        /// <summary>
        /// CheckedTableHeaders is indexed [row, column] and must span at least gridsOfRows.Count by
        /// DataTableColumns.Count, or an IndexOutOfRangeException is thrown. If either list is
        /// empty, nothing is added.
        /// </summary>
        public void FillHeadersByNullLabels(bool[,] CheckedTableHeaders, List<Grid> gridsOfRows, List<DataGridTemplateColumn> DataTableColumns, double RowHeaderWidth)
        {
            for (int i = 0; i < gridsOfRows.Count; i++)
            {
                for (int j = 0; j < DataTableColumns.Count; j++)
                {
                    if (CheckedTableHeaders[i, j] == false)
                    {
                        Label l = new Label();
                        // The label takes grid row i inside gridsOfRows[i], and column j.
                        Grid.SetRow(l, i);
                        Grid.SetColumn(l, j);
                        l.HorizontalAlignment = HorizontalAlignment.Stretch;
                        l.BorderBrush = Brushes.Black;
                        TableGeneratorBorderChecker tgbc = new TableGeneratorBorderChecker();
                        Thickness th = tgbc.CheckBorder(i, j, "", gridsOfRows);
                        // Cells in the last row grid get a zero bottom edge.
                        if (i == gridsOfRows.Count - 1)
                        {
                            th.Bottom = TableGeneratorConstants.BORDER_THICKNESS_NULL;
                        }

                        l.BorderThickness = th;
                        // Only first-column blanks are shifted right by RowHeaderWidth. For
                        // example, 80 gives a left margin of 80, with the other sides at
                        // BORDER_THICKNESS_NULL.
                        if (j == 0)
                        {
                            l.Margin = new Thickness(RowHeaderWidth, TableGeneratorConstants.BORDER_THICKNESS_NULL, TableGeneratorConstants.BORDER_THICKNESS_NULL, TableGeneratorConstants.BORDER_THICKNESS_NULL);
                        }

                        // The TextBlock starts empty. Wrapping with overflow plus character
                        // ellipsis lets any text placed in it later wrap, and be trimmed with an
                        // ellipsis where it still does not fit.
                        System.Windows.Controls.TextBlock lt = new System.Windows.Controls.TextBlock();

                        lt.TextWrapping = TextWrapping.WrapWithOverflow;
                        lt.TextTrimming = TextTrimming.CharacterEllipsis;

                        l.Content = lt;

                        gridsOfRows[i].Children.Add(l);
                    }
                }
            }
        }

        /// <summary>
        /// Works the same as the body fill, but covers howManyRows rows by
        /// RowHeaderDataGridColumns.Count columns and adds every blank to the one grid.
        /// CheckedTableHeaders must cover that range.
        /// </summary>
        public void FillRowHeadersByNullLabels(bool[,] CheckedTableHeaders, int howManyRows, Grid grid, List<DataGridTextColumn> RowHeaderDataGridColumns)
        {
            for (int i = 0; i < howManyRows; i++)
            {
                for (int j = 0; j < RowHeaderDataGridColumns.Count; j++)
                {
                    if (CheckedTableHeaders[i, j] == false)
                    {
                        Label l = new Label();
                        Grid.SetRow(l, i);
                        Grid.SetColumn(l, j);
                        l.HorizontalAlignment = HorizontalAlignment.Stretch;
                        l.BorderBrush = Brushes.Black;
                        TableGeneratorBorderChecker tgbc = new TableGeneratorBorderChecker();
                        // With an empty label, the checker yields Top 0, Left 0, Bottom one-half
                        // and Right 0 on every row.
                        l.BorderThickness = tgbc.CheckBorderRowHeader(i, j, "", howManyRows, RowHeaderDataGridColumns);
                        System.Windows.Controls.TextBlock lt = new System.Windows.Controls.TextBlock();

                        lt.TextWrapping = TextWrapping.WrapWithOverflow;
                        lt.TextTrimming = TextTrimming.CharacterEllipsis;

                        l.Content = lt;

                        grid.Children.Add(l);
                    }
                }
            }
        }
    }
}
