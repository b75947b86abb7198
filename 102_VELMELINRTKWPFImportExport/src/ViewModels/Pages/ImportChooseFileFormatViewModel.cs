/*
 * Backs the import wizard page where the user picks a file format and then a file of that format.
 * Changing the format clears any chosen file, and the browse command stays disabled until a format
 * is selected, so a file always matches the current format. CanGoNext needs a real file path plus
 * an available format.
 */
using VELMELIN.RTK.WPF.ImportExport.Interfaces;
using VELMELIN.RTK.WPF.Utilities;
using Microsoft.Win32;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

namespace VELMELIN.RTK.WPF.ImportExport.ViewModels.Pages
{
	internal class ImportChooseFileFormatViewModel : IPageViewModel, INotifyPropertyChanged, IPageNotifications
    {
        private IFileFormat _selectedFormat;

		private IEnumerable<IFileFormat> _fileFormatList;

		private string _fileLocation;

		public IFileFormat SelectedFormat
		{
			get
			{
				return _selectedFormat;
			}
			set
			{
				_selectedFormat = value;
				// Clears the previous choice so a file picked for another format cannot be carried
				// over.
				FileLocation = null;
                OnPropertyChanged("SelectedFormat");
				// Asks WPF to re-evaluate command availability, since the browse command depends
				// on the format.
				CommandManager.InvalidateRequerySuggested();
			}
		}

		public IEnumerable<IFileFormat> FileFormatList
		{
			get
			{
				return _fileFormatList;
			}
			private set
			{
				_fileFormatList = value;
				OnPropertyChanged("FileFormatList");
			}
		}

		public string FileLocation
		{
			get
			{
				if (!string.IsNullOrEmpty(_fileLocation))
				{
					return _fileLocation;
				}
				// Placeholder text shown when no file is chosen; CanGoNext reads the backing
				// field, so this text never counts as a path.
				return "Choose a file to import";
			}
			set
			{
                _fileLocation = value;
				OnPropertyChanged("FileLocation");
			}
		}

		public ICommand BrowseLocationCommand
		{
			get;
			private set;
		}

		public bool CanGoNext => !string.IsNullOrEmpty(_fileLocation) && _selectedFormat != null && _selectedFormat.IsAvailable;

		public bool CanFinish
		{
			get
			{
				return false;
			}
		}

		public string WindowTitle
		{
			get
			{
				return string.Empty;
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		public void PageDidAppear()
		{
		}

		public void PageWillAppear()
		{
		}

		public ImportChooseFileFormatViewModel(IEnumerable<IFileFormat> fileFormats)
		{
            // Browsing is only possible once a format is chosen, which BrowseFileLocation relies
            // on when it reads SelectedFormat.
            BrowseLocationCommand = new CommandHandler(BrowseFileLocation, parameter => _selectedFormat is not null);

            FileFormatList = fileFormats;
        }

        private void BrowseFileLocation(object parameter)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog
			{
				Filter = SelectedFormat.FullName + "|" + SelectedFormat.FileExtensions,
			};
			bool? dialogResult = openFileDialog.ShowDialog();
			if (dialogResult.GetValueOrDefault())
			{
				FileLocation = openFileDialog.FileName;
			}
		}
	}
}
