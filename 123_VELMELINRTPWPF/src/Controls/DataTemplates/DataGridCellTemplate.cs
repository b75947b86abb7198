/*
 * Builds the read-only display template for a grid cell: a StackPanel holding a TextBlock bound to
 * the row's column. Dates, enumerations and Boolean-style types also get a small gray drop-down
 * marker. The text comes from DisplayValueConverter, which gets the flattened enumeration members
 * for enumeration cells and the data type otherwise; the background comes from
 * ValueToBackgroundConverter. Numeric types are right-aligned, and other types are left-aligned
 * with a right margin. Shaded cells are painted gray and get no text binding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTK.ViewStructure.Helpers;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Converters;
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.Controls.DataTemplates
{
    public class DataGridCellTemplate
    {
        public DataTemplate GetDataTemplate(string columnName, ICell cell)
        {
            var cellTemplate = new DataTemplate();

            var stackPanel = new FrameworkElementFactory(typeof(StackPanel));
            stackPanel.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
            stackPanel.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Stretch);
            stackPanel.AppendChild(this.CreateTextBlock(columnName, cell));
            // The marker is added for exactly these four types; all other types show only text.
            if (new List<DataType>
                {
                    DataType.BOOLEAN, DataType.DATE, DataType.ENUMERATION, DataType.TRUE,
                }.Contains(cell.dataType))
            {
                stackPanel.AppendChild(this.DrawTriangle());
            }

            cellTemplate.VisualTree = stackPanel;
            return cellTemplate;
        }

        /// <summary>
        /// Points (0,-15), (6,-15) and (3,-9) make a downward triangle 6 wide and 6 high. The
        /// negative Y values draw it above the polygon's own layout position, and the right margin
        /// of 5 keeps it off the cell edge.
        /// </summary>
        private FrameworkElementFactory DrawTriangle()
        {
            var pathPoint = new List<Point>();
            pathPoint.Add(new Point(0, -15));
            pathPoint.Add(new Point(6, -15));
            pathPoint.Add(new Point(3, -9));

            var polygon = new FrameworkElementFactory(typeof(Polygon));
            polygon.SetValue(Polygon.StrokeProperty, Brushes.Gray);
            polygon.SetValue(Polygon.FillProperty, Brushes.Gray);

            polygon.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);
            polygon.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
            polygon.SetValue(Polygon.PointsProperty, new PointCollection(pathPoint));
            polygon.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 0, 5, 0));
            return polygon;
        }

        private FrameworkElementFactory CreateTextBlock(string columnName, ICell cell)
        {
            var textBlock = new FrameworkElementFactory(typeof(TextBlock));

            List<IMemberElement> flattenedMembers = null;
            // Single throws unless exactly one header in the cell's address is a closed
            // enumeration header.
            if (cell.dataType == DataType.ENUMERATION)
            {
                var enumElement = cell.address.Single(header => header is IEnumerationClosedHeaderElement) as IEnumerationClosedHeaderElement;
                // Flattened so that nested members reach the converter as one list.
                flattenedMembers = new HierarchyHelpers().FlattenMemberElementHierarchy(enumElement.Members);
            }

            textBlock.SetValue(TextBlock.PaddingProperty, new Thickness(7));
            if (cell.dataType == DataType.INTEGER || cell.dataType == DataType.MONETARY || cell.dataType == DataType.PERCENTAGE || cell.dataType == DataType.DECIMAL)
            {
                textBlock.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Right);
            }
            else
            {
                textBlock.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Left);
                // The 20 right margin leaves room for the marker, which sits within the rightmost
                // 11 units (margin 5 plus width 6).
                textBlock.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 0, 20, 0));
            }

            textBlock.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
            textBlock.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Stretch);

            // Background property
            var backgroundColor = new Binding(columnName);
            // Bound to the same column as the text, with the data type as parameter, so the color
            // follows the value.
            backgroundColor.Converter = new ValueToBackgroundConverter();
            backgroundColor.ConverterParameter = cell.dataType;
            textBlock.SetBinding(TextBlock.BackgroundProperty, backgroundColor);

            // Text property
            if (cell.isShaded)
            {
                // Returning before the text binding means shaded cells display no value.
                textBlock.SetValue(TextBlock.BackgroundProperty, Brushes.Gray);
                return textBlock;
            }

            var binding = new Binding(columnName);
            binding.Converter = new DisplayValueConverter();
            // Enumeration cells pass the member list instead of the data type; every other type
            // passes its DataType.
            binding.ConverterParameter = flattenedMembers != null ? flattenedMembers : (object)cell.dataType;
            textBlock.SetBinding(TextBlock.TextProperty, binding);
            textBlock.SetValue(TextBlock.ForegroundProperty, Brushes.Black);
            return textBlock;
        }
    }
}
