using System.Windows;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.Settings;
using VELMELIN.RTP.WPF.Components.Licensing.Controls.PackageSelector.ViewModels;
using VELMELIN.RTP.WPF.Components.Licensing.Controls.PackageSelector.Views;
using VELMELIN.RTP.WPF.Components.Licensing.EventBus.Events;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.Components.Licensing.EventBus.Handlers
{
    public class OpenPackageSelectorWindowEventHandler : IEventHandler<OpenPackageSelectorWindowEvent>
    {
        /// <remarks>
        /// Only the <see cref="OpenPackageSelectorWindowEvent"/> is raised and therefore <see cref="OpenPackageSelectorOrchestrationBuilder"/> has to define the rest of the orchestration.
        /// </remarks> 
        public void Handle(OpenPackageSelectorWindowEvent _event)
        {
            var serviceLocatorHelper = new ServiceLocatorHelper();
            SettingsProvider settings = serviceLocatorHelper.GetInstance<SettingsProvider>();

            // show package selection window
            Application.Current.Dispatcher.Invoke(() =>
            {
                PackageSelectorWindow packageSelectorWindow = new() { Owner = Application.Current.MainWindow };
                PackageSelectorViewModel packageSelectorViewModel = new(packageSelectorWindow);

                packageSelectorWindow.DataContext = packageSelectorViewModel;

                ReloadLicenseMode refreshMode = _event.RefreshOnline ? ReloadLicenseMode.Online : ReloadLicenseMode.Offline;
                packageSelectorWindow.Loaded += (sender, e) => { packageSelectorViewModel.ReloadLicenseInformation(refreshMode); };

                packageSelectorWindow.ShowDialog();

                Application.Current.MainWindow.IsEnabled = !string.IsNullOrEmpty(settings.SelectedPackageGUID);
            });

            // if a package was selected, its GUID is stored in the settings
            if (!string.IsNullOrEmpty(settings.SelectedPackageGUID))
            {
                // register containerUtility for selected Package
                serviceLocatorHelper.RegisterContainerUtility(null);
            }
            else
            {
                // show error text because no package is selected
                new CustomMessageBox(serviceLocatorHelper.MessageProvider.GetMessageStructure("PackageSelectorViewModel_NoPackageSelected")).Show();
            }
        }
    }
}
