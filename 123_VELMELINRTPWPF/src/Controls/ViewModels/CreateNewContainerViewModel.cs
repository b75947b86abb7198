/*
 * View model for a dialog that creates a container file. The user picks a save path and one entry
 * built from the licensed package. At construction, each taxonomy's production builds that match
 * the running application version are found. For each of them, the database collection with the
 * highest data-container version is keyed by a display name. CreateContainerCommand does no work
 * itself; its value is its enable check, which Path and ComboSelectedIndex re-raise when they
 * change. Callers then read Path and SelectedDatabaseCollection.
 */
using System.Collections.Generic;
using System.Linq;
using VELMELIN.Particles.Licensing.ContainerUtility;
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using VELMELIN.RTP.WPF.Components.Licensing.Helpers;
using VELMELIN.RTP.WPF.Helpers;
using Microsoft.Win32;

namespace VELMELIN.RTP.WPF.Controls.ViewModels
{
    using System.ComponentModel;

    using Command = GalaSoft.MvvmLight.Command;

    public class CreateNewContainerViewModel : INotifyPropertyChanged
    {
        private string path;
        private int _comboSelectedIndex;
        private readonly IReadOnlyDictionary<string, IDatabaseCollection> _containerMapping;

        public event PropertyChangedEventHandler PropertyChanged;

        public CreateNewContainerViewModel()
        {
            // The execute action is empty, so the command only reports OkCanExecute.
            CreateContainerCommand = new Command.RelayCommand(() => { }, OkCanExecute);
            SetPathCommand = new Command.RelayCommand(SetPath);
            var serviceLocatorHelper = new ServiceLocatorHelper();

            _containerMapping = GetContainerMapping(serviceLocatorHelper);
        }

        private IReadOnlyDictionary<string, IDatabaseCollection> GetContainerMapping(ServiceLocatorHelper serviceLocatorHelper)
        {
            var package = new ServiceLocatorHelper().LicenseHelper.GetPackage(serviceLocatorHelper.SettingsProvider.SelectedPackageGUID);
            var dictionary = new Dictionary<string, IDatabaseCollection>();

            // With no package the dictionary stays empty, and the combo box has no items.
            if (package != null)
            {
                foreach (var taxonomy in package.Framework.Taxonomies)
                {
                    foreach (var applicationBuild in taxonomy.ApplicationBuilds.Where(x => x.Version == new ApplicationVersionHelper().ApplicationVersion && x.ApplicationType == ApplicationType.Production))
                    {
                        // The maximum is recomputed for each element. For example, versions 1, 3
                        // and 2 pick 3, and on a tie the first one wins. First throws if a build
                        // has no collections.
                        var databaseCollection = applicationBuild.DatabaseCollections.First(x => x.DataContainer.Version == applicationBuild.DatabaseCollections.Max(y => y.DataContainer.Version));
                        // Add throws if two builds produce the same name and version.
                        dictionary.Add($"{taxonomy.Name}, version: {databaseCollection.DataContainer.Version}", databaseCollection);
                    }
                }
            }

            return dictionary;
        }

        public Command.RelayCommand CreateContainerCommand { get; }

        public Command.RelayCommand SetPathCommand { get; }

        public string Path
        {
            get => path;
            set
            {
                path = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Path)));
                CreateContainerCommand.RaiseCanExecuteChanged();
            }
        }

        public IEnumerable<string> ComboBoxItems => _containerMapping.Keys;

        public int ComboSelectedIndex
        {
            get => _comboSelectedIndex;
            set
            {
                _comboSelectedIndex = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ComboSelectedIndex)));
                CreateContainerCommand.RaiseCanExecuteChanged();
            }
        }

        public string SelectedContainerName { get; set; }

        /// <summary>
        /// This throws if SelectedContainerName is null or is not one of the ComboBoxItems keys.
        /// </summary>
        public IDatabaseCollection SelectedDatabaseCollection => _containerMapping[SelectedContainerName];

        private bool OkCanExecute()
        {
            // The index defaults to 0, so until it is set to -1 only Path decides.
            return !string.IsNullOrEmpty(Path) && ComboSelectedIndex >= 0;
        }

        private void SetPath()
        {
            var dialog = new SaveFileDialog();
            dialog.CheckFileExists = false;
            dialog.CreatePrompt = false;
            dialog.Filter = "Container file|*.db";
            dialog.Title = "Create container file";
            dialog.ValidateNames = true;

            // Path changes only when the user confirms, so cancelling keeps the previous path.
            // CheckFileExists is false, so a new file name is accepted.
            var result = dialog.ShowDialog(System.Windows.Application.Current.MainWindow);
            if (result.HasValue && result.Value)
                Path = dialog.FileName;
        }
    }
}
