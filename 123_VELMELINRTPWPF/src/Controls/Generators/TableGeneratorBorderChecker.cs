/*
 * Computes the border thickness of generated table cells, with one method for body cells and one
 * for row header cells. Each method builds a new Thickness from the TableGeneratorConstants
 * values, using the cell's row, column and label text, and returns it for the caller to assign. No
 * state is kept between calls.
 */
namespace VELMELIN.RTP.WPF.Controls.Generators
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// There are no fields, so a new instance per cell gives the same results as one shared
    /// instance.
    /// </summary>
    public class TableGeneratorBorderChecker
    {
        /// <summary>
        /// For a body cell, the bottom edge is always BORDER_THICKNESS_NULL and the right edge is
        /// always one-half. The top and left edges depend on the label, the row and the column, as
        /// set below.
        /// </summary>
        public Thickness CheckBorder(int actualRow, int actualColumn, string label, List<Grid> gridsOfRows)
        {
            Thickness actualBorder = new Thickness();

            //checking hide/show border for collections of the columns to create table blocks
            if (actualRow == 0)
            {
                actualBorder.Top = TableGeneratorConstants.BORDER_THICKNESS_ONE_HALF;
            }
            else
            {
                actualBorder.Top = TableGeneratorConstants.BORDER_THICKNESS_NULL;
            }

            // Top is one-half when the cell has text or is in row 0, and zero only for an empty
            // label below row 0. For example, row 2, column 1 with label "" gives Top 0, Left 0,
            // Right one-half and Bottom 0.
            if (string.IsNullOrEmpty(label) && actualRow > 0)
            {
                actualBorder.Top = TableGeneratorConstants.BORDER_THICKNESS_NULL;
            }
            else
            {
                actualBorder.Top = TableGeneratorConstants.BORDER_THICKNESS_ONE_HALF;
            }
            actualBorder.Bottom = TableGeneratorConstants.BORDER_THICKNESS_NULL;

            //checking hide/show border for single columns
            if (actualColumn == 0)
            {
                actualBorder.Left = TableGeneratorConstants.BORDER_THICKNESS_ONE_HALF;
            }
            else
            {
                actualBorder.Left = TableGeneratorConstants.BORDER_THICKNESS_NULL;
            }

            actualBorder.Right = TableGeneratorConstants.BORDER_THICKNESS_ONE_HALF;

            return actualBorder;
        }

        /// <summary>
        /// Row header cells always get zero top and right edges. Their left and bottom edges are
        /// decided by the label test below.
        /// </summary>
        public Thickness CheckBorderRowHeader(int actualRow, int actualColumn, string label, int maxRow, List<DataGridTextColumn> RowHeaderDataGridColumns)
        {
            Thickness actualBorder = new Thickness();

            actualBorder.Top = TableGeneratorConstants.BORDER_THICKNESS_NULL;

            //checking if is last row to add border to the bottom
            if (actualRow == maxRow)
            {
                actualBorder.Bottom = TableGeneratorConstants.BORDER_THICKNESS_UNITY;
            }
            else
            {
                actualBorder.Bottom = TableGeneratorConstants.BORDER_THICKNESS_NULL;
            }

            //show as header
            if (string.IsNullOrEmpty(label))
            {
                actualBorder.Left = TableGeneratorConstants.BORDER_THICKNESS_NULL;
                actualBorder.Bottom = TableGeneratorConstants.BORDER_THICKNESS_ONE_HALF;
            }
            else //show as cell
            {
                actualBorder.Left = TableGeneratorConstants.BORDER_THICKNESS_ONE_HALF;
                actualBorder.Bottom = TableGeneratorConstants.BORDER_THICKNESS_UNITY;
            }

            actualBorder.Right = TableGeneratorConstants.BORDER_THICKNESS_NULL;

            return actualBorder;
        }
    }
}
