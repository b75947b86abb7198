/*
 * Holds the two opened connections for the licence-check step of an orchestration, together with
 * the aborter a handler can call to stop the run. The licence utility and the selected package
 * GUID are not stored. They are read through the service locator helper each time they are
 * accessed.
 */
using VELMELIN.Particles.Licensing.LicenseFile;
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events.Outputs;
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events
{
    public class CheckContainerAgainstLicenseEvent : IOrchestrationEvent
    {
        public IOrchestrationAborter OrchestrationAborter;

        private readonly ServiceLocatorHelper _serviceLocatorHelper = new ServiceLocatorHelper();

        public CheckContainerAgainstLicenseEvent(DatabaseOutput databaseInput, IOrchestrationAborter orchestrationAborter)
        {
            OrchestrationAborter = orchestrationAborter;
            DatabaseInput = databaseInput;
        }

        public bool IgnoreAbort => false;

        public DatabaseOutput DatabaseInput { get; }

        /// <summary>
        /// These two properties go to the helper on every read, so they reflect what is registered
        /// or saved when the handler reads them, not when the event was built.
        /// </summary>
        public ILicenseUtility LicenseUtility => _serviceLocatorHelper.LicenseUtility;
        public string SelectedPackageGUID => _serviceLocatorHelper.SettingsProvider.SelectedPackageGUID;
    }
}
