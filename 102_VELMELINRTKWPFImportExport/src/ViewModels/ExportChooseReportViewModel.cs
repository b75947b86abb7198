/*
 * Drives the export wizard page where the user picks a report, an output format and optional
 * Arelle validation settings for XBRL output. The format, the Arelle flag and the EBA flag feed
 * computed flags (EnableValidationOptions, EnableEBACheckbox, EnableDisclosureSystem), so each
 * setter raises change events for the flags that depend on it. CanGoNext combines these flags with
 * the selections to decide whether the wizard may advance. Taxonomy zip files are collected
 * through a file dialog and listed in an observable collection the view binds to.
 */
using VELMELIN.Particles.Arelle;
using VELMELIN.Particles.Arelle.Validator;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.ImportExport.Interfaces;
using VELMELIN.RTK.WPF.Utilities;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace VELMELIN.RTK.WPF.ImportExport.ViewModels
{
	public class ExportChooseReportViewModel : IPageViewModel, INotifyPropertyChanged
    {
		private bool _enableArelleValidation;

		private bool _validateEBAFilingRules;

		private IFileFormat _selectedFormat;

		private IReport _selectedReport;

		private IEnumerable<IReport> _reportList;

		private IEnumerable<IFileFormat> _fileFormatList;

		private bool _canSelectReports = true;

		private ObservableCollection<FileInfo> _taxonomies;

		private FileInfo _selectedTaxonomy;

		private IDisclosureSystem _selectedDisclosureSystem;

		public bool CanSelectReports
		{
			get
			{
				return _canSelectReports;
			}
			set
			{
				_canSelectReports = value;
				OnPropertyChanged("CanSelectReports");
			}
		}

		public IFileFormat SelectedFormat
		{
			get
			{
				return _selectedFormat;
			}
			set
			{
				// An unavailable format is stored as null, which keeps CanGoNext false until an
				// available format is chosen.
				_selectedFormat = (value.IsAvailable ? value : null);
				OnPropertyChanged("SelectedFormat");
				// The computed flags below read _selectedFormat and raise no events of their own,
				// so bindings to them refresh only through these calls.
				OnPropertyChanged("EnableValidationOptions");
				OnPropertyChanged("EnableEBACheckbox");
				OnPropertyChanged("EnableDisclosureSystem");
			}
		}

		public IReport SelectedReport
		{
			get
			{
				return _selectedReport;
			}
			set
			{
				_selectedReport = value;
				OnPropertyChanged("SelectedReport");
			}
		}

		public IEnumerable<IReport> ReportList
		{
			get
			{
				return _reportList;
			}
			set
			{
				_reportList = value;
				OnPropertyChanged("ReportList");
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

		public ICommand BrowseLocationCommand
		{
			get;
			private set;
		}

		public ICommand RemoveTaxonomyCommand
		{
			get;
			private set;
		}

		public IEnumerable<IDisclosureSystem> DisclosureSystems
		{
			get;
			private set;
		}

		public IDisclosureSystem SelectedDisclosureSystem
		{
			get
			{ 
				return _selectedDisclosureSystem; 
			}
			set
			{
				_selectedDisclosureSystem = value;
				OnPropertyChanged("SelectedDisclosureSystem");
			}
		}

		public ObservableCollection<FileInfo> Taxonomies
		{
			get
			{
				return _taxonomies;
			}
			private set
			{
				_taxonomies = value;
				OnPropertyChanged("Taxonomies");
			}
		}

		public FileInfo SelectedTaxonomy
		{
			get
			{
				return _selectedTaxonomy;
			}
			set
			{
				_selectedTaxonomy = value;
				OnPropertyChanged("SelectedTaxonomy");
			}
		}

		public bool EnableArelleValidation
		{
			get
			{
				return _enableArelleValidation;
			}
			set
			{
				_enableArelleValidation = value;
				OnPropertyChanged("EnableArelleValidation");
				OnPropertyChanged("EnableEBACheckbox");
				OnPropertyChanged("EnableDisclosureSystem");
			}
		}

        /// <summary>
        /// True only for a non-null XBRL format; the EBA checkbox and disclosure system picker are
        /// further gated on this.
        /// </summary>
        public bool EnableValidationOptions => _selectedFormat != null && _selectedFormat.Type == FormatType.XBRL;

		public bool ValidateEBAFilingRules
		{
			get
			{
				return _validateEBAFilingRules;
			}
			set
			{
				_validateEBAFilingRules = value;
				OnPropertyChanged("ValidateEBAFilingRules");
				OnPropertyChanged("EnableDisclosureSystem");
			}
		}
        
        public bool EnableEBACheckbox => EnableValidationOptions && EnableArelleValidation;

        /// <summary>
        /// Example: XBRL format, Arelle on, EBA off gives false, so CanGoNext does not ask for a
        /// disclosure system.
        /// </summary>
        public bool EnableDisclosureSystem => EnableValidationOptions && EnableArelleValidation && ValidateEBAFilingRules;

		public bool CanGoNext
		{
			get
			{
				// A disclosure system is required only when its picker is enabled; e.g. XBRL with
				// Arelle and EBA on but no system chosen returns false.
				return SelectedReport != null && SelectedFormat != null && _selectedFormat.IsAvailable && (!EnableDisclosureSystem || (EnableDisclosureSystem && SelectedDisclosureSystem != null));
			}
		}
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

		public ExportChooseReportViewModel(IEnumerable<IReport> allReports, IReport report, IEnumerable<IFileFormat> fileFormats)
		{
			// Passing a report preselects it and locks the report choice, so the user can only
			// pick format and validation settings.
			if (report != null)
			{
				SelectedReport = report;
				CanSelectReports = false;
			}
			Taxonomies = new ObservableCollection<FileInfo>();
			ReportList = allReports;
			FileFormatList = fileFormats;
			// The disclosure systems are loaded once here and never refreshed while the page
			// lives.
			DisclosureSystems = new ArelleValidator().GetStaticDisclosureSystems();

            // Both taxonomy commands are enabled only for XBRL output with Arelle validation
            // turned on; removing also needs a selected taxonomy.
            BrowseLocationCommand = new CommandHandler(BrowseFileLocation, parameter => _selectedFormat is not null && _selectedFormat.Type == FormatType.XBRL && _enableArelleValidation);
            RemoveTaxonomyCommand = new CommandHandler(RemoveTaxonomy, parameter => _selectedTaxonomy is not null && _selectedFormat is not null && _selectedFormat.Type == FormatType.XBRL && _enableArelleValidation);
		}

		private void BrowseFileLocation(object parameter)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog
			{
				Filter = "Taxonomy|*.zip",
				Multiselect = true
			};
			bool? dialogResult = openFileDialog.ShowDialog();
			// GetValueOrDefault treats a null result (dialog dismissed) the same as Cancel.
			if (dialogResult.GetValueOrDefault())
			{
				foreach (FileInfo item in from fileName in openFileDialog.FileNames
										  select new FileInfo(fileName))
				{
					// Entries added here are unique by full path, so SingleOrDefault finds zero or
					// one match; the comparison is ordinal, so paths differing only in case are
					// kept as separate entries.
					FileInfo taxonomy = Taxonomies.SingleOrDefault((FileInfo existing) => existing.FullName == item.FullName);
					if (taxonomy == null)
					{
						Taxonomies.Add(item);
					}
				}
			}
		}

		private void RemoveTaxonomy(object parameter)
		{
			// Removes only a listed taxonomy; SelectedTaxonomy itself is left unchanged
			// afterwards.
			if (Taxonomies.Contains(_selectedTaxonomy))
			{
				Taxonomies.Remove(_selectedTaxonomy);
			}
		}

		protected void OnPropertyChanged(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
	}
}
