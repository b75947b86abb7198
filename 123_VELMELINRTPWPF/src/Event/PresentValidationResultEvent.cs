/*
 * Immutable event that pairs a validation result with an AvalonDock DockingManager; both values
 * are set once in the constructor and exposed read-only.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.WPF.Components.Validations.Controls.Models;
using Xceed.Wpf.AvalonDock;

namespace VELMELIN.RTP.WPF.Event;

public class PresentValidationResultEvent: IEvent
{
    public PresentValidationResultEvent(ValidationResult validationResult, DockingManager dockingManager)
    {
        ValidationResult = validationResult;
        DockingManager = dockingManager;
    }

    public ValidationResult ValidationResult { get; }
    public DockingManager DockingManager { get; }
}
