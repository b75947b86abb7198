using VELMELIN.Particles.Validation.Engine.Repositories;
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using Xceed.Wpf.AvalonDock;

namespace VELMELIN.RTP.WPF.Components.Validations.EventBus.Events
{
    /// <summary>
    /// Carries the results of a validation run to the results grid; the docking manager is the one
    /// the results are later shown in, and may be null when the results are only cleared.
    /// </summary>
    public class ValidationResultsUpdateEvent : IEvent
    {
        public ValidationResultsUpdateEvent(IValidationResultsRepository validationResultsRepository, DockingManager dockingManager)
        {
            ValidationResultsRepository = validationResultsRepository;
            DockingManager = dockingManager;
        }

        public IValidationResultsRepository ValidationResultsRepository { get; }

        public DockingManager DockingManager { get; }
    }
}
