/*
 * Import wizard page that gathers report properties by wrapping a ReportPropertiesViewModel. The
 * selected report, the navigation flags and disposal are all forwarded to that inner view model,
 * so both Next and Finish are enabled exactly when it reports a valid report.
 * ConfigureReportFields adjusts which fields the user may edit according to the chosen file
 * format.
 */
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.Controls.ReportProperties.ViewModels;
using VELMELIN.RTK.WPF.ImportExport.Interfaces;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.Settings.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace VELMELIN.RTK.WPF.ImportExport.ViewModels.Pages
{
	internal class ImportChooseReportViewModel : IPageViewModel, INotifyPropertyChanged, IPageNotifications, IDisposable
    {
		public IReport SelectedReport
		{
			get
			{
				// The report is built by the inner view model, not stored here.
				return CreateReportVM.GetReport();
			}
			set
			{
				CreateReportVM.SetReport(value);
			}
		}

		public ReportPropertiesViewModel CreateReportVM { get; set; }

		public bool CanGoNext => CreateReportVM.ReportValid;

		public bool CanFinish => CreateReportVM.ReportValid;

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

		public ImportChooseReportViewModel(IEnumerable<IModule> modules, IEnumerable<IEntityIdentifier> entityIdentifiers, IEventBus eventBus, IEnumerable<string> currencies, string defaultCurrency)
		{
			// The inner view model is created once per page and owned by it; Dispose releases it.
			CreateReportVM = new ReportPropertiesViewModel(modules, entityIdentifiers, eventBus, currencies, defaultCurrency);
		}

        public void ConfigureReportFields(IFileFormat fileFormat)
		{
            // For XBRL the date, entity and module fields are locked and identifier management is
            // hidden; any other format enables and shows them all.
            CreateReportVM.ReportDateEnabled = fileFormat.Type != FormatType.XBRL;
			CreateReportVM.ReportEntityEnabled = fileFormat.Type != FormatType.XBRL;
			CreateReportVM.ReportModuleEnabled = fileFormat.Type != FormatType.XBRL;
			CreateReportVM.ShowManageIdentifiers = fileFormat.Type == FormatType.XBRL ? Visibility.Collapsed : Visibility.Visible;
		}

		public void Dispose()
		{
			CreateReportVM.Dispose();
		}
	}
}
