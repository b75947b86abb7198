using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Controls.Models;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Extensions;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.CellDynamicObject;
using VELMELIN.RTK.Utilities.Enums;
using CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace VELMELIN.RTP.WPF.Commands
{
    /// <summary>
    /// Toggles removal marks on the rows of the selected cells. Cells marked in their row are
    /// restored, and the others are marked.
    /// </summary>
    public class RemoveRowCommand : Command, ICommand
    {
        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            var document = (parameter as Xceed.Wpf.AvalonDock.DockingManager)?.GetActiveTabOrFloatingWindow();
            return document != null && document.TableManager.CanAddRemoveRow();
        }

        public void Execute(object parameter)
        {
            ExtendedLayoutDocument document = (parameter as Xceed.Wpf.AvalonDock.DockingManager)?.GetActiveTabOrFloatingWindow();
            DataGrid dg = document.ControlManager.TableDataGrid;
            // Rows are visited through the grid's own columns, so only columns shown in the grid
            // are toggled.
            MarkRowsOfSelectedCellsToRemove(dg, document.TableManager.TableStructure);

            ServiceLocator.Current.GetInstance<IEventBus>().PublishEvent(new TableDataChangedEvent(document.TableManager.Key));
        }

        private void MarkRowsOfSelectedCellsToRemove(DataGrid dg, VELMELIN.RTK.ViewStructure.ITableStructure tableStructure)
        {
            List<CellDynamicObject> visitedDynamicObjects = new List<CellDynamicObject>();

            foreach (var selectedCell in dg.SelectedCells)
            {
                CellDynamicObject dynamicObject = selectedCell.Item as CellDynamicObject;

                // A row with several selected cells is toggled only once.
                if (!visitedDynamicObjects.Contains(dynamicObject))
                {
                    visitedDynamicObjects.Add(dynamicObject);

                    foreach (var column in dg.Columns)
                    {
                        // The cell is looked up by the column header text. A result that is not a
                        // CellViewModelExtension gives null, and the next line then throws.
                        CellViewModelExtension cell = dynamicObject.GetCell(column.Header.ToString()) as CellViewModelExtension;
                        // Decided by the row mark alone, so a cell marked through its column keeps
                        // that mark.
                        if (!cell.removeInRow)
                        {
                            //mark the row of this cell to be removed
                            cell.RemoveInRow();

                            //mark the header element of this cell that belongs to this row to be removed
                            foreach (VELMELIN.RTK.ViewStructure.IHeaderElement headerElement in cell.address.Where(e => e is VELMELIN.RTK.ViewStructure.IRemovableElement && e.Orientation == HeaderOrientation.ROWS))
                            {
                                (headerElement as VELMELIN.RTK.ViewStructure.IRemovableElement).IsMarkedToRemove = true;
                            }
                        }
                        else
                        {
                            // Restores the cell and clears the marks on its Y header elements.
                            cell.UndoRemoveInRow();

                            //unmark the header element of this cell that belongs to this row to be removed
                            foreach (var headerElement in cell.address.Where(e => e is VELMELIN.RTK.ViewStructure.IRemovableElement && e.Orientation == HeaderOrientation.ROWS))
                            {
                                (headerElement as VELMELIN.RTK.ViewStructure.IRemovableElement).IsMarkedToRemove = false;
                            }
                        }
                    }
                }
            }
        }

        public override void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, new EventArgs());
        }
    }
}
