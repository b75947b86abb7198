/*
 * Chooses the editing template for a data grid cell. It reads the cell's view model from the row's
 * CellDynamicObject, using the column header text as the key. Cells marked for removal or shaded
 * fall back to the read-only display template. Any other cell causes a table data change to be
 * published on the event bus, then gets a date, enumeration, boolean or string editor based on its
 * data type.
 */
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Controls.DataTemplates;
using VELMELIN.RTP.WPF.Controls.Models;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Helpers.CellDynamicObject;
using CommonServiceLocator;
using System.Windows;
using System.Windows.Controls;

namespace VELMELIN.RTP.WPF.Controls.TemplateSelectors
{
    using System.Windows;
    using System.Windows.Controls;

    public class DataGridCellEditTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Passed to the date, enumeration and boolean editors; the string editor is built without
        /// it.
        /// </summary>
        private readonly DataGrid table;

        /// <summary>
        /// Identifies this table in the TableDataChangedEvent published when an editable cell
        /// enters edit mode.
        /// </summary>
        private readonly string tableKey;

        public DataGridCellEditTemplateSelector(string tableKey, DataGrid table)
        {
            this.tableKey = tableKey;
            this.table = table;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The container passed to the template is the cell's ContentPresenter, whose parent is
            // the DataGridCell itself.
            DataGridCell cell = (((ContentPresenter)container)?.Parent as DataGridCell);
            CellViewModelExtension cellExtension = ((CellDynamicObject)cell.DataContext).GetCell(cell.Column.Header.ToString()) as CellViewModelExtension;

            if (cellExtension != null)
            {
                // Removed or shaded cells reuse the display template, so they stay read-only.
                if (cellExtension.ToBeRemoved || cellExtension.isShaded)
                {
                    return new DataGridCellTemplateSelector().SelectTemplate(item, container);
                }

                // Published before the editor template is returned, so listeners hear of the
                // change as editing starts.
                ServiceLocator.Current.GetInstance<IEventBus>().PublishEvent(new TableDataChangedEvent(this.tableKey));
            }

            switch (cellExtension.dataType)
            {
                case DataType.DATE:
                    return new DataGridDateCellEditTemplate().GetDataTemplate(cell.Column.Header.ToString(), cellExtension, this.table);
                case DataType.ENUMERATION:
                    return new DataGridEnumerationCellEditTemplate().GetDataTemplate(cell.Column.Header.ToString(), cellExtension, this.table);
                case DataType.BOOLEAN:
                // TRUE is handled the same way as BOOLEAN.
                case DataType.TRUE:
                    return new DataGridBoolCellEditTemplate().GetDataTemplate(cell.Column.Header.ToString(), cellExtension, this.table);
                default:
                    return new DataGridStringCellEditTemplate().GetDataTemplate(cell.Column.Header.ToString(), cellExtension);
            }
        }
    }
}
