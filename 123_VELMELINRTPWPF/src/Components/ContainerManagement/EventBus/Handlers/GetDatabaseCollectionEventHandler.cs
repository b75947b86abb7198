/*
 * Finds the licensed database collection that matches the container in an opened database and
 * stores it in the event's output. The handler reads the container's taxonomy name and version
 * from the database and matches them against the package selected in settings. The resulting
 * taxonomy and the running application version then pick the application build, and the collection
 * returned comes from that build.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.ContainerManagement.EventBus.Events;
using VELMELIN.RTP.WPF.Components.ContainerManagement.Helpers;
using VELMELIN.RTP.WPF.Components.Licensing.Helpers;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Helpers;
using IDatabase = VELMELIN.DAL.Connector.IDatabase;

namespace VELMELIN.RTP.WPF.Components.ContainerManagement.EventBus.Handlers
{
	public class GetDatabaseCollectionEventHandler : IEventHandler<GetDatabaseCollectionEvent>, IEventHandler
	{
		public void Handle(GetDatabaseCollectionEvent _event)
		{
			try
			{
				_event.EventOutput.DatabaseCollection = GetDatabaseCollection(_event.DatabaseInput.Database, _event);
			}
			catch
			{
				// Any exception aborts the orchestration before it is rethrown, so later steps do
				// not run without an output.
				_event.OrchestrationAborter.Abort();
				throw;
			}
		}

		private IDatabaseCollection? GetDatabaseCollection(IDatabase database, GetDatabaseCollectionEvent _event)
		{
			var serviceLocator = new ServiceLocatorHelper();
			var licenseHelper = serviceLocator.LicenseHelper;
			var containerInfoHelper = new ContainerInfoHelper();

			ContainerInfo containerInfo = containerInfoHelper.GetContainerInfo(database);
			IPackage package = licenseHelper.GetPackage(serviceLocator.SettingsProvider.SelectedPackageGUID);
			ITaxonomy taxonomy = licenseHelper.GetTaxonomyOrDefault(containerInfo, package);
			// When no taxonomy matches, a message filled with the taxonomy name and version is
			// shown, the run is aborted, and the output is left null instead of an exception being
			// thrown.
			if (taxonomy is null)
			{
				new CustomMessageBox(serviceLocator.MessageProvider.GetMessageStructure("GetDatabaseCollectionEventHandler"), new string[]
				{
					containerInfo.TaxonomyName,
					containerInfo.ContainerVersion.ToString()
				}).Show();
				_event.OrchestrationAborter.Abort();
				return null;
			}

			IApplicationBuild applicationBuild = licenseHelper.GetApplicationBuild(taxonomy, new ApplicationVersionHelper().ApplicationVersion);
			return licenseHelper.GetDatabaseCollectionOfDefault(containerInfo, applicationBuild);
		}
	}
}
