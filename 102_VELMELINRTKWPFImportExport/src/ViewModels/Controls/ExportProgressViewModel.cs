/*
 * Runs a report export as soon as the view model is built, on a background task, and reports the
 * outcome through the progress control it derives from. The constructor stores the report, output
 * folder and message provider, then starts RunExport. RunExport builds the chosen table
 * structures, calls the static Export and marks the process finished. Known failures map to
 * message keys that are shown in a dialog before StopProgress is called. Export runs the exporter
 * inside a lifetime scope and, when taxonomies are given, validates the written file with Arelle.
 * OpenArelleResultsCommand shows that stored result in a dialog.
 */
extern alias Particles;

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.IO;
using System.Threading.Tasks;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.Utilities;
using VELMELIN.RTK.ImportExport.Export;
using VELMELIN.RTK.ImportExport.Notifications;
using VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments;
using VELMELIN.Particles.Arelle;
using VELMELIN.Particles.Arelle.Validator;
using VELMELIN.RTK.WPF.ImportExport.Interfaces;
using VELMELIN.RTK.WPF.ImportExport.Models.Export;
using VELMELIN.RTK.WPF.ImportExport.Views;
using Autofac;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using log4net;
using VELMELIN.RTK.FilingIndicatorRepository;
using VELMELIN.RTK.WPF.Messages;

namespace VELMELIN.RTK.WPF.ImportExport.ViewModels.Controls
{
	public class ExportProgressViewModel : ProcessProgressControlViewModel
	{
		readonly IReport _report;
		bool _shouldShowArelleButton;
		ILog _logger;
		IArelleValidationResult _arelleValidationResult;
		private readonly MessageProvider _messageProvider;

		public string WindowTitle => "Exporting Status - " + _report.Name;

		public string ProcessTitle => "Exporting the report";

		public string ProcessFinishedLabel => "Export has finished";

		public string OpenLocationButtonLabel => "Open Export Location";

		public Visibility OpenLocationButtonVisibility => Visibility.Visible;

		public Visibility OpenArelleButtonVisibility => _shouldShowArelleButton ? Visibility.Visible : Visibility.Collapsed;

		public ICommand OpenArelleResultsCommand { get; }

        public ExportProgressViewModel(
			IReport report, 
			IEnumerable<IFilingIndicator> selectedIndicators, 
			IFileFormat selectedFormat, 
			ChooseTablesViewModel exportChooseTablesViewModel,
			string outputPath, 
			IContainer container, 
			IEnumerable<FileInfo> taxonomies, 
			IDisclosureSystem disclosureSystem,
			MessageProvider messageProvider) : base(new[] { exportChooseTablesViewModel }, true)
        {
            _report = report;
            _logger = LogManager.GetLogger(typeof(ExportProgressViewModel));
            // The Arelle button is shown exactly when Export takes its validation branch; with
            // null taxonomies, _arelleValidationResult stays null.
            _shouldShowArelleButton = taxonomies != null;

            // The command can always execute, so OpenArelleButtonVisibility alone decides whether
            // the user can reach it.
            OpenArelleResultsCommand = new CommandHandler(OpenArelleResults, (parameter) => true);

            FolderLocation = outputPath;

			// This must be assigned before RunExport, because every catch handler reads
			// _messageProvider to build its dialog.
			_messageProvider = messageProvider;

            RunExport(report, selectedIndicators, selectedFormat, exportChooseTablesViewModel, outputPath, container, taxonomies, disclosureSystem);
		}

		private void OpenArelleResults(object parameter)
		{
			// _arelleValidationResult is null until RunExport stores what Export returned.
			var arelleResultsViewModel = new ArelleResultsViewModel(_arelleValidationResult);
			var arelleResultsWindow = new ArelleResultsWindow { DataContext = arelleResultsViewModel };

			arelleResultsWindow.ShowDialog();
		}

		/// <summary>
		/// This is async void, so it catches everything itself; an exception thrown inside Task.Run
		/// resurfaces at the await and lands in the first matching catch. PathTooLongException and
		/// DirectoryNotFoundException derive from IOException, so they must stay above the
		/// IOException catch to get their own messages.
		/// </summary>
		private async void RunExport(IReport report, IEnumerable<IFilingIndicator> selectedIndicators, IFileFormat selectedFormat, ChooseTablesViewModel exportChooseTablesViewModel, string outputPath, IContainer container, IEnumerable<FileInfo> taxonomies, IDisclosureSystem disclosureSystem)
		{
			try
			{
				await Task.Run(() =>
				{
					var DDSs = exportChooseTablesViewModel.DDSStructure(report);

					_arelleValidationResult = Export(report, selectedIndicators, selectedFormat, DDSs, outputPath, container, taxonomies, disclosureSystem, AppendNotificationProviders);

					// These flags are set from the worker thread, and only after Export returns
					// without throwing.
					ProcessFailed = false;
					ProcessFinished = true;
					// Command requery has to run on the UI dispatcher so that command states are
					// re-evaluated now that the process has finished.
					Application.Current.Dispatcher.Invoke(() => CommandManager.InvalidateRequerySuggested());
				});
			}
			catch (PathTooLongException exception)
			{
				_logger.Error(exception); 
				var errorMessage = _messageProvider.GetMessageStructure(@"ExportProgress_PathTooLong");
				MessageBox.Show(errorMessage.Message, errorMessage.Header, MessageBoxButton.OK, MessageBoxImage.Information);
				StopProgress();
			}

			catch (DirectoryNotFoundException exception)
			{
				_logger.Error(exception);
				var errorMessage = _messageProvider.GetMessageStructure(@"ExportProgress_DirectoryNotFound");
				MessageBox.Show(errorMessage.Message, errorMessage.Header, MessageBoxButton.OK, MessageBoxImage.Information);
				StopProgress();
			}			

			catch (IOException exception)
			{
				_logger.Error(exception);
				// Any other IOException is reported as the file being in use by another program.
				var errorMessage = _messageProvider.GetMessageStructure(@"ExportProgress_FileBusy");
				MessageBox.Show(errorMessage.Message, errorMessage.Header, MessageBoxButton.OK, MessageBoxImage.Information);
				StopProgress();
			}

			catch (VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Exceptions.GetReportCurrencyExceptions.CurrencyNotFoundException currencyErrorEx)
			{
				_logger.Error(currencyErrorEx);
				var errorMessage = _messageProvider.GetMessageStructure(@"ExportProgress_CurrencyNotFound");
				// A missing report currency uses the Stop icon, while the path and file cases
				// above only inform.
				MessageBox.Show(errorMessage.Message, errorMessage.Header, MessageBoxButton.OK, MessageBoxImage.Stop);
				StopProgress();
			}			

			catch (Exception exception)
			{
				_logger.Error(exception);
				// Only this catch-all also sends the message to Provider_OnLog at Fatal severity
				// and appends the exception text to the dialog.
				Provider_OnLog(this, new OnLoggingEventArgument(exception.Message), LogSeverity.Fatal);
				var errorMessage = _messageProvider.GetMessageStructure(@"ExportProgress_ExportError");
				MessageBox.Show(errorMessage.Message + $"\n\nDetails: {exception.Message}", errorMessage.Header, MessageBoxButton.OK, MessageBoxImage.Error);
				StopProgress();
			}
		}

		/// <summary>
		/// RunExport's work off the UI thread: the format's exporter writes the chosen tables to
		/// outputPath and, when taxonomies were supplied, Arelle validates the file written (null
		/// otherwise). Each notification provider goes to appendNotificationProviders as it is made.
		/// </summary>
		internal static IArelleValidationResult Export(IReport report, IEnumerable<IFilingIndicator> selectedIndicators, IFileFormat selectedFormat, IReadOnlyDictionary<IDDSStructure, IDDSRepository> DDSs, string outputPath, IContainer container, IEnumerable<FileInfo> taxonomies, IDisclosureSystem disclosureSystem, Action<IEnumerable<INotificationProvider>> appendNotificationProviders)
		{
			// The scope is disposed when the using block ends, including on the return inside it,
			// so it still lives while validation runs.
			using (var lifetimeScope = ExporterProvider.ExporterLifetimeScope(container, report))
			{
				var exporterCreator = new ExporterProvider();
				// The creator is registered before ExporterForType runs, so it is already attached
				// while the exporter is chosen.
				appendNotificationProviders([exporterCreator]);
				var exporter = exporterCreator.ExporterForType(selectedFormat, selectedIndicators, lifetimeScope);
				appendNotificationProviders([exporter]);

				if (taxonomies != null)
				{
					var arelleValidator = new ArelleValidator();
					// The validator is registered before the export starts, so its notifications
					// are attached before validation.
					appendNotificationProviders([arelleValidator]);

					exporter.Export(report, DDSs, outputPath);

					// outputPath is treated as the path of the single file just written, and that
					// file is what Arelle validates.
					var generatedFileInfo = new FileInfo(outputPath);

					return arelleValidator.Validate(generatedFileInfo, taxonomies, disclosureSystem);
				}
				else
				{
					exporter.Export(report, DDSs, outputPath);
				}
			}
			// This is reached only when no taxonomies were given, which matches the collapsed
			// Arelle button.
			return null;
		}
	}
}
