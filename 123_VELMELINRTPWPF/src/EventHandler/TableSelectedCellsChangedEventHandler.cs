/*
 * Mirrors a new cell selection into the shared cell properties view model. On the UI thread it
 * sets the view model's table manager to the event's manager and replaces the contents of its
 * Cells collection with the selected cells.
 */
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Helpers;
using System.Linq;
using System.Windows;

namespace VELMELIN.RTP.WPF.EventHandler
{
    public class TableSelectedCellsChangedEventHandler : EventHandlerBase, IEventHandler<TableSelectedCellsChangedEvent>
    {
        public TableSelectedCellsChangedEventHandler(IEventBus eventBus) : base(eventBus)
        {
        }

        public void Handle(TableSelectedCellsChangedEvent _event)
        {
            ServiceLocatorHelper serviceLocator = new();

            Controls.Models.ICellPropertiesViewModel viewModel = serviceLocator.GetInstance<Controls.Models.ICellPropertiesViewModel>();

            Application.Current.Dispatcher.Invoke(() =>
            {
                viewModel.TableManager = _event.TableManager;
                // The selection is turned into a list before Cells is cleared, so the event's
                // sequence is enumerated only once.
                var selectedCells = _event.SelectedCells.ToList();

                //clear existing cells and add new ones
                viewModel.Cells.Clear();
                selectedCells.ForEach(viewModel.Cells.Add);
            });
        }

    }
}
