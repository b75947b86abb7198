/*
 * Decides whether the opened database's container is allowed under the selected license package.
 * If it is not, the handler shows a message and aborts the orchestration. The check runs in
 * stages. First it reads container info from the database and looks up the package by its GUID.
 * Then it finds a taxonomy for the container in that package. Finally it asks for the application
 * build that matches the running version, and for a database collection for the container in that
 * build. The orchestration goes on only when both the taxonomy and the database collection are
 * non-null.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.ContainerManagement.Helpers;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Components.Licensing.Helpers;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Handlers
{
    public class CheckContainerAgainstLicenseEventHandler : IEventHandler<CheckContainerAgainstLicenseEvent>
    {
        public void Handle(CheckContainerAgainstLicenseEvent _event)
        {
            // Any message for the user has already been shown inside the check, so this method
            // only has to abort.
            if (!IsContainerValidForLicense(_event.DatabaseInput.Database, _event.SelectedPackageGUID))
            {
                _event.OrchestrationAborter.Abort();
                return;
            }
        }

        /// <summary>
        /// Returns true only on the single path where both lookups succeed. Each false path shows
        /// its own message box before falling through to the final return false.
        /// </summary>
        private bool IsContainerValidForLicense(IDatabase database, string selectedPackageGUID)
        {
            // One locator helper serves both the license helper and the message provider used
            // below.
            var serviceLocatorHelper = new ServiceLocatorHelper();

            var containerInfo = GetContainerInfo(database);
            var licenseHelper = serviceLocatorHelper.LicenseHelper;
            var package = licenseHelper.GetPackage(selectedPackageGUID);
            // A null taxonomy means the package does not cover this container, which leads to the
            // NotAllowed message in the else branch.
            var taxonomy = licenseHelper.GetTaxonomyOrDefault(containerInfo, package);
            if (taxonomy != null)
            {
                var appVersion = new ApplicationVersionHelper().ApplicationVersion;
                // The build is chosen from the taxonomy plus the running application version
                // string. The same string is the third argument of the NotSupported message.
                var applicationBuild = licenseHelper.GetApplicationBuild(taxonomy, appVersion);
                var databaseCollctionOfDefaultDataContainer = licenseHelper.GetDatabaseCollectionOfDefault(containerInfo, applicationBuild);
                if (databaseCollctionOfDefaultDataContainer != null)
                {
                    return true;
                }
                else
                {
                    var messageStructure = serviceLocatorHelper.MessageProvider.GetMessageStructure("CheckContainerAgainstLicenseEventHandler_NotSupported");
                    // The arguments go in this order: taxonomy name, container version,
                    // application version. The message structure's placeholders must expect that
                    // order.
                    var message = new CustomMessageBox(messageStructure, new string[] { containerInfo.TaxonomyName, containerInfo.ContainerVersion.ToString(), appVersion });
                    message.Show();
                }
            }
            else
            {
                var messageStructure = serviceLocatorHelper.MessageProvider.GetMessageStructure("CheckContainerAgainstLicenseEventHandler_NotAllowed");
                // Only the taxonomy name is passed here, since no build lookup took place on this
                // path.
                var message = new CustomMessageBox(messageStructure, new string[] { containerInfo.TaxonomyName });
                message.Show();
            }
            return false;
        }

        private ContainerInfo GetContainerInfo(IDatabase database)
        {
            var containerInfo = new ContainerInfoHelper().GetContainerInfo(database);

            return containerInfo;
        }
    }
}
