/*
 * Event that bundles the table and control managers, the sheet combo boxes, the closed sheet
 * headers, a logger and optional completion callbacks, all fixed at construction.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.WPF.Controls.Extensions;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using VELMELIN.RTK.ViewStructure;
using log4net;

namespace VELMELIN.RTP.WPF.Event;

public class SheetContextAppliedEvent : IEvent
{
    public ILog logger;

    public SheetContextAppliedEvent(ITableManager tableManager,
        IControlManager controlManager,
        List<HeaderElementComboBox> sheetComboBoxes,
        ILog logger,
        List<IClosedHeaderElement> closedSheetHeaders,
        IEnumerable<OnFinishEventCallback> onFinishEventHandlers = null)
    {
        TableManager = tableManager;
        ControlManager = controlManager;
        ClosedSheetHeaders = closedSheetHeaders;
        ComboBoxes = sheetComboBoxes;
        this.logger = logger;
        // A null callback list becomes an empty list, so handlers can enumerate
        // OnFinishEventHandlers without a null check.
        OnFinishEventHandlers = onFinishEventHandlers ?? new List<OnFinishEventCallback>();
    }

    public List<HeaderElementComboBox> ComboBoxes { get; }
    public List<IClosedHeaderElement> ClosedSheetHeaders { get; }
    public IControlManager ControlManager { get; }
    public ITableManager TableManager { get; }
    public IEnumerable<OnFinishEventCallback> OnFinishEventHandlers { get; }
}
