/*
 * Picks the display template for a data grid cell by looking up the cell's data in the row under
 * the column header text. When that data is a CellViewModelExtension, the cell's Background is
 * bound to the model's Background, so colour changes on the model appear on the cell.
 */
using VELMELIN.RTP.WPF.Controls.DataTemplates;
using VELMELIN.RTP.WPF.Controls.Models;
using VELMELIN.RTP.WPF.Helpers.CellDynamicObject;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace VELMELIN.RTP.WPF.Controls.TemplateSelectors
{
    using System.Windows.Controls;

    public class DataGridCellTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var cell = ((container as ContentPresenter)?.Parent as DataGridCell);
            var dataCell = ((CellDynamicObject)cell.DataContext).GetCell(cell.Column.Header.ToString());
            var cellExtension = dataCell as CellViewModelExtension;

            if (cellExtension != null)
            {
                // The source is set explicitly because the cell's DataContext is the whole row
                // object, not this cell's model.
                var binding = new Binding("Background") { Source = cellExtension };
                cell.SetBinding(Control.BackgroundProperty, binding);
            }

            // Cells whose data is not an extension still get the display template, just without
            // the background binding.
            return new DataGridCellTemplate().GetDataTemplate(cell.Column.Header.ToString(), dataCell);
        }
    }
}
