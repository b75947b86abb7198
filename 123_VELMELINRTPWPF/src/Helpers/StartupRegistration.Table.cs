/*
 * Registers the cell properties view model in the locator, then the handlers covering a table's
 * life on the bus: choosing it from a list, building its control, rendering, showing cells, data
 * and structure changes, selection, expansion, sheet context, filtering, warnings and validation
 * results. RegisterEventHandlers runs this group last.
 */
using GalaSoft.MvvmLight.Ioc;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Controls.Models;
using VELMELIN.RTP.WPF.Controls.ViewModels;
using VELMELIN.RTP.WPF.EventHandler;

namespace VELMELIN.RTP.WPF.Helpers
{
    public static partial class StartupRegistration
    {
        static partial void RegisterTableEventHandlers(IEventBus eventBus)
        {
            // The cell properties panel's view model, which TableSelectedCellsChangedEventHandler
            // fills.
            SimpleIoc.Default.Register<ICellPropertiesViewModel, CellPropertiesViewModel>();

            // All of these receive the bus except TabClosingEventHandler and
            // UpdateWarningMessageEventHandler.
            eventBus.RegisterEventHandler(new ErrorEventHandler(eventBus));
            eventBus.RegisterEventHandler(new TableListElementClickedEventHandler(eventBus));
            // A table control is built by three handlers, registered in the order start, process,
            // finished.
            eventBus.RegisterEventHandler(new BuildTableControlStartEventHandler(eventBus));
            eventBus.RegisterEventHandler(new BuildTableControlProcessEventHandler(eventBus));
            eventBus.RegisterEventHandler(new BuildTableControlFinishedEventHandler(eventBus));
            eventBus.RegisterEventHandler(new ControlTabRenderingRequiredEventHandler(eventBus));
            // DisplayCellEventHandler is where the table build and the structure change both end,
            // as LoadingWindowHelper notes for its owners.
            eventBus.RegisterEventHandler(new DisplayCellEventHandler(eventBus));
            eventBus.RegisterEventHandler(new TableDataChangedEventHandler(eventBus));
            eventBus.RegisterEventHandler(new TabClosingEventHandler());
            eventBus.RegisterEventHandler(new TableStructureChangedEventHandler(eventBus));
            eventBus.RegisterEventHandler(new TableSelectedCellsChangedEventHandler(eventBus));
            eventBus.RegisterEventHandler(new ExpandTableStructureEventHandler(eventBus));
            eventBus.RegisterEventHandler(new SheetContextAppliedEventHandler(eventBus));
            eventBus.RegisterEventHandler(new ApplyFilterEventHandler(eventBus));
            eventBus.RegisterEventHandler(new UpdateWarningMessageEventHandler());
            eventBus.RegisterEventHandler(new PresentValidationResultEventHandler(eventBus));
        }
    }
}
