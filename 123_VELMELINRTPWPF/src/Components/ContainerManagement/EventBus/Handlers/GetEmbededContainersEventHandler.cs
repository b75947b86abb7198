/*
 * Makes sure the containers of a database collection are present locally, and downloads them if
 * the user agrees. Both event types pass their collection and aborter to one shared routine, which
 * returns without doing anything when the collection is already available. Otherwise it closes the
 * loading window and asks the user. If the user agrees, it reopens the loading window with a
 * downloading message and downloads the collection under the current license. A download that
 * succeeds leaves the orchestration running.
 */
using VELMELIN.Particles.Licensing.ContainerUtility;
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Components.ContainerManagement.EventBus.Events;
using VELMELIN.RTP.WPF.Components.LoadingWindow.EventBus.Events;
using VELMELIN.RTP.WPF.Components.Settings.Controls.ViewModels;
using VELMELIN.RTP.WPF.Components.Settings.Controls.Views;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Helpers;
using log4net;
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;

namespace VELMELIN.RTP.WPF.Components.ContainerManagement.EventBus.Handlers
{
	public class GetEmbededContainersEventHandler : EventHandlerBase, IEventHandler<GetEmbededContainersByDatabaseEvent>, IEventHandler, IEventHandler<GetEmbededContainersByDatabaseCollectionEvent>
	{
		private ILog _logger = LogManager.GetLogger(typeof(GetEmbededContainersEventHandler));

		public GetEmbededContainersEventHandler(IEventBus eventBus)
			: base(eventBus)
		{
		}

		public void Handle(GetEmbededContainersByDatabaseEvent _event)
		{
			GetEmbededContainers(_event.EventInput.DatabaseCollection, _event.OrchestrationAborter);
		}

		public void Handle(GetEmbededContainersByDatabaseCollectionEvent _event)
		{
			GetEmbededContainers(_event.EventInput.SelectedDatabaseCollection, _event.OrchestrationAborter);
		}

		private void GetEmbededContainers(IDatabaseCollection databaseCollection, IOrchestrationAborter orchestrationAborter)
		{
			try
			{
				var serviceLocator = new ServiceLocatorHelper();
				var containerUtility = serviceLocator.ContainerUtility;
				if (!containerUtility.IsDatabaseCollectionAvailable(databaseCollection))
				{
					base.eventBus.PublishEvent(new LoadingWindowCloseEvent(true));
					// Any answer other than Yes aborts the orchestration.
					if (new CustomMessageBox(new ServiceLocatorHelper().MessageProvider.GetMessageStructure("GetEmbededContainersEventHandler_ContainersMissing")).Show() == System.Windows.Forms.DialogResult.Yes)
					{
						base.eventBus.PublishEvent(new LoadingWindowOpenEvent(new ServiceLocatorHelper().MessageProvider.GetMessageStructure("GetEmbededContainersEventHandler_Downloading").Message));
						try
						{
							// Creates the folder for the data container's file before the download
							// starts, and CreateDirectory does nothing if the folder already
							// exists.
							System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(containerUtility.GetDatabasePath(databaseCollection.DataContainer)));
							containerUtility.DownloadDatabaseCollection(serviceLocator.LicenseHelper.GetLicense(), databaseCollection);
						}
						catch (ContainerDownloadingException ex)
						{
							// A failed download is logged with the validation container's name,
							// and the user may open the settings window. The run is aborted
							// whatever the answer.
							_logger.Error("Downloading database collection failed: " + databaseCollection.ValidationContainer.Name + ". " + ex.InternalErrorMessage, ex);
							if (new CustomMessageBox(new ServiceLocatorHelper().MessageProvider.GetMessageStructure("GetEmbededContainersEventHandler_ErrorDownloading")).Show() == System.Windows.Forms.DialogResult.Yes)
							{
								// The settings dialog is shown modally through the application
								// dispatcher so that it runs on the UI thread.
								System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
								{
									new SettingsWindow().ShowDialog();
								});
							}
							orchestrationAborter.Abort();
						}
					}
					else
					{
						orchestrationAborter.Abort();
					}
				}
			}
			catch (Exception)
			{
				// Other exceptions abort the orchestration and are rethrown. A
				// ContainerDownloadingException is handled above and does not reach this point.
				orchestrationAborter.Abort();
				throw;
			}
		}
	}
}
