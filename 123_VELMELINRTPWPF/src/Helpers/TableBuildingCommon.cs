using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Controls.Generators;
using VELMELIN.RTP.WPF.Helpers.Interfaces;

namespace VELMELIN.RTP.WPF.Helpers
{
    /// <summary>
    /// Puts a table's headers and data grid into the second row of its TableView: the row headers
    /// in the first column and the column headers above the data grid in the second. The sheets
    /// panel keeps the first row.
    /// </summary>
    public class TableBuildingCommon
    {
        public void GenerateTableHeadersAndDataGrid(IEventBus eventBus, ITableManager tableManager, IControlManager controlManager)
        {
            var tableGenerator = new TableGenerator(tableManager, controlManager);

            Application.Current.Dispatcher.Invoke(() =>
            {
                var table = tableGenerator.GenerateTableWithColumns();
                var rowHeaders = tableGenerator.GenerateRowHeadersForTable(tableManager.TableStructure);

                // The control manager finds the data grid by this name.
                table.Children.OfType<DataGrid>().Single().Name = "TableDataGrid";

                Grid.SetRow(rowHeaders, 1);
                Grid.SetColumn(rowHeaders, 0);
                Grid.SetRow(table, 1);
                Grid.SetColumn(table, 1);

                controlManager.TableView.TableViewGrid.Children.Add(rowHeaders);
                controlManager.TableView.TableViewGrid.Children.Add(table);
            });
        }
    }
}
