namespace VELMELIN.RTP.WPF.Components.Validations.EventBus.Handlers
{
    using System.Windows;
    using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
    using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
    using VELMELIN.RTP.WPF.Components.Validations.Controls.ViewModels;
    using VELMELIN.RTP.WPF.Components.Validations.EventBus.Events;
    using VELMELIN.RTP.WPF.Helpers;

    /// <summary>
    /// Hands the results of a validation run to the results grid, which shows them in the docking
    /// manager given when a row is opened.
    /// </summary>
    public class ValidationResultsUpdateEventHandler : EventHandlerBase, IEventHandler<ValidationResultsUpdateEvent>
    {
        public ValidationResultsUpdateEventHandler(IEventBus eventBus) : base(eventBus) { }

        public void Handle(ValidationResultsUpdateEvent _event)
        {
            var viewModel = new ServiceLocatorHelper().GetInstance<ValidationResultsDataGridViewModel>();

            Application.Current.Dispatcher.Invoke(() =>
            {
                // Cleared results come without a docking manager; the last one is kept.
                if (_event.DockingManager != null)
                {
                    viewModel.DockingManager = _event.DockingManager;
                }

                viewModel.ValidationResultsRepository = _event.ValidationResultsRepository;
            });
        }
    }
}
