using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Controls.Models;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Extensions;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.CellDynamicObject;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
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
    /// Toggles removal marks on the columns of the selected cells. A cell already marked in its
    /// column is restored, and one not marked there is marked.
    /// </summary>
    public class RemoveColumnCommand : Command, ICommand
    {
        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            var document = (parameter as Xceed.Wpf.AvalonDock.DockingManager)?.GetActiveTabOrFloatingWindow();
            return document != null && document.TableManager.CanAddRemoveColumn();
        }

        public void Execute(object parameter)
        {
            ExtendedLayoutDocument document = (parameter as Xceed.Wpf.AvalonDock.DockingManager)?.GetActiveTabOrFloatingWindow();
            DataGrid dg = document.ControlManager.TableDataGrid;
            MarkColumnsOfSelectedCellsToRemove(dg, document.TableManager);

            // Published after all marks are set, so listeners see the final state.
            ServiceLocator.Current.GetInstance<IEventBus>().PublishEvent(new TableDataChangedEvent(document.TableManager.Key));
        }

        private void MarkColumnsOfSelectedCellsToRemove(DataGrid dg, ITableManager tableManager)
        {
            List<VELMELIN.RTK.ViewStructure.IHeaderElement> visitedColumns = new List<VELMELIN.RTK.ViewStructure.IHeaderElement>();
            // The Z header elements of the first selected cell give the sheet. Only cells on that
            // sheet are toggled, in every column visited.
            List<VELMELIN.RTK.ViewStructure.IHeaderElement> context = new List<VELMELIN.RTK.ViewStructure.IHeaderElement>();

            foreach (var selectedCell in dg.SelectedCells)
            {
                VELMELIN.RTK.ViewStructure.ICell modelCell = (selectedCell.Item as CellDynamicObject).GetCell(selectedCell.Column.Header.ToString());

                if (!context.Any())
                {
                    context.AddRange(modelCell.address.Where(el => el.Orientation == HeaderOrientation.SHEETS));
                }

                // Single throws unless exactly one table column appears in the cell's address.
                VELMELIN.RTK.ViewStructure.IHeaderElement column = tableManager.TableStructure.Columns.Single(col => modelCell.address.Contains(col));
                // Each column is toggled once, however many of its cells are selected.
                if (!visitedColumns.Contains(column))
                    visitedColumns.Add(column);
            }

            foreach (var rootHeader in visitedColumns)
            {
                // Every cell here must be a CellViewModelExtension, or the cast in the foreach
                // below throws.
                IEnumerable<VELMELIN.RTK.ViewStructure.ICell> cells = tableManager.Cells.Where(cell => cell.address.Any(el => el.Equals(rootHeader)) && context.All(sheet => cell.address.Contains(sheet)));
                foreach (CellViewModelExtension cell in cells)
                {
                    // The toggle is decided per cell by its column mark alone, so a cell marked
                    // through its row keeps that mark.
                    if (!cell.removeInColumn)
                    {
                        //mark the column of this cell to be removed
                        cell.RemoveInColumn();

                        //mark the header element of this cell that belongs to this column to be removed
                        foreach (VELMELIN.RTK.ViewStructure.IHeaderElement headerElement in cell.address.Where(e => e is VELMELIN.RTK.ViewStructure.IRemovableElement && e.Orientation == HeaderOrientation.COLUMNS))
                        {
                            (headerElement as VELMELIN.RTK.ViewStructure.IRemovableElement).IsMarkedToRemove = true;
                        }
                    }
                    else
                    {
                        // Restores the cell and clears the marks on its X header elements.
                        cell.UndoRemoveInColumn();

                        //unmark the header element of this cell that belongs to this column to be removed
                        foreach (VELMELIN.RTK.ViewStructure.IHeaderElement headerElement in cell.address.Where(e => e is VELMELIN.RTK.ViewStructure.IRemovableElement && e.Orientation == HeaderOrientation.COLUMNS))
                        {
                            (headerElement as VELMELIN.RTK.ViewStructure.IRemovableElement).IsMarkedToRemove = false;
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
