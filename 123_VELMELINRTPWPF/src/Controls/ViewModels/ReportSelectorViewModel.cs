using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.Messages;
using VELMELIN.RTK.WPF.Utilities;

using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.Orchestration;
using VELMELIN.RTP.WPF.Controls.Models;
using VELMELIN.RTP.WPF.Controls.Models.Reports;

using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.Settings;
using VELMELIN.RTP.Settings.Models;
using CommonServiceLocator;

namespace VELMELIN.RTP.WPF.Controls.ViewModels
{
    /// <summary>
    /// the code from this class is responsible for getting reportmodules,
    /// adding them to the listcollectionview and filtering them
    /// </summary>
    internal class ReportSelectorViewModel : SearchTextCleaner, INotifyPropertyChanged
    {
        /// <summary>
        /// the code in this region declares a series of commands and hanldes the onpropertychanged 
        /// event
        /// </summary>
        #region Attributes
        private readonly Window _window;
        private IEnumerable<IEntityIdentifier> _entityIdentifiers;
        private ICollectionView _listCollectionView;
        private IEnumerable<IExtendedReport> _reportsList;
        public event PropertyChangedEventHandler PropertyChanged;

        //Loaded Reports 
        public IEnumerable<IExtendedReport> ReportsList
        {
            get => _reportsList;
            set
            {
                _reportsList = value;
                OnPropertyChanged("ReportsList");
            }
        }

        //Open selected Reports
        public ICommand OpenReportsCommand { get; }

        //Select all
        public ICommand SelectAllReportsCommand { get; }

        //Report selection
        public ICommand MouseLeftButtonCommand { get; }

        //Search text box
        public ICommand SearchTextChangedCommand { get; }

        //Close Window with selector
        public ICommand CloseWindowCommand { get; }
        
        // Command to add an entity identifier
        public ICommand AddEntityIdentifierCommand { get; }

        //Clearing search field
        public ICommand ClearSearchBarCommand { get; }

        #endregion

        public override string SearchString
        {
            get => _searchString;
            set
            {
                _searchString = value;
                _listCollectionView.Refresh();

                //Reload
                OnPropertyChanged("ReportsList");
                OnPropertyChanged("SearchString");
            }
        }

        public ReportSelectorViewModel(Window window)
        {
            // Runs before the collection view is created below, because the view is taken from the
            // list instance this call assigns to ReportsList.
            FillWindowWithReports();

            OpenReportsCommand = new CommandHandler(OpenSelectedReports, CanOpenReports);
            CloseWindowCommand = new CommandHandler(WindowClose, parameter => true);
            MouseLeftButtonCommand = new CommandHandler(SelectReport, parameter => true);
            AddEntityIdentifierCommand = new CommandHandler(parameter => AddEntityIdentifier(parameter),
                parameter => true);
            SelectAllReportsCommand = new CommandHandler(SelectAllReports, IsAnyReportAvailable);
            ClearSearchBarCommand = new CommandHandler(ClearSearchBar, IsAnyCharInSearchBar);

            //Search window in selector
            _window = window;

            //List
            _listCollectionView = CollectionViewSource.GetDefaultView(ReportsList);

            //Filter
            _listCollectionView.Filter = (ReportFilter);
        }
        /// <summary>
        /// the code from this function selects all listed and visible reports in the report selector
        /// </summary>
        /// <param name="parameter">report selector</param>
        internal void SelectAllReports(object parameter)
        {
            foreach (var report in ReportsList)
            {
                // Only valid reports that pass the current search are selected; reports hidden by
                // the search keep their state and nothing is deselected. The cast holds because
                // FillWindowWithReports builds every entry as ExtendedReport.
                if(report.IsReportInvalid == false && ReportFilter(report))
                {
                    ((ExtendedReport)report).IsSelected = true;
                }
            }
        }

        /// <summary>
        /// the code from this function returns true if any report is listed in the report selector
        /// </summary>
        /// <param name="parameter">report selector</param>
        /// <returns></returns>
        internal bool IsAnyReportAvailable(object parameter)
        {
            // Counts all loaded reports, not only those matching the search.
            return ReportsList.Any();
        }

        /// <summary>
        /// the code from this function filters the reports listed in the report selector
        /// </summary>
        /// <param name="parameter">report</param>
        /// <returns></returns>
        private bool ReportFilter(object parameter)
        {
            // An empty search shows every report.
            if (string.IsNullOrEmpty(SearchString)) return true;

            var report = parameter as IReport;

            // Name and Module are joined without a separator and compared case-insensitively
            // against the trimmed search, so a match may span both: name "Abc" with module "X1"
            // gives "abcx1", which the search " CX " matches.
            return (report.Name + report.Module)
                .ToLower().Contains(SearchString.ToLower().Trim());
        }

        /// <summary>
        /// the code from this functions handles clicking a report within the report selector
        /// </summary>

        /// <param name="parameter">report selector</param>
        private void SelectReport(object parameter)
        {
            if (parameter is MouseButtonEventArgs mouseEvtArgs)
            {
                ExtendedReport report = 
                    (mouseEvtArgs.OriginalSource as FrameworkElement).DataContext 
                        as ExtendedReport;

                // Null if it clicked on the scroll bar or between items
                if (report is not null && report.IsReportValid)
                {
                    // change the selected value
                    report.IsSelected = !report.IsSelected;
                }
            }
        }
        
        private void AddEntityIdentifier(object parameter)
        {
            var report = parameter as IReport;

            if (report is null) return;
            
            var identifier = report.Identifier;
            var scheme = report.Scheme;
            
            var result = new CustomMessageBox(new ServiceLocatorHelper().MessageProvider.GetMessageStructure("ReportSelectorViewModel_AddEI"), identifier, scheme).Show();
            
            // After the identifier is stored the list is rebuilt so report validity reflects it.
            // The rebuilt reports are new objects, so selections made in the dialog are not
            // carried over.
            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                new EntityIdentifierHelper("entityidentifiers.json").AddEntityIdentifier(identifier, scheme);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    FillWindowWithReports();
                    _listCollectionView = CollectionViewSource.GetDefaultView(ReportsList);
                    _listCollectionView.Filter = (ReportFilter);
                });
            }

        }

        private void FillWindowWithReports()
        {
            var serviceLocator = new ServiceLocatorHelper();
            _entityIdentifiers = new EntityIdentifierHelper("entityidentifiers.json").GetEntityIdentifiers();
            var reportsRepo = serviceLocator.GetInstance<IReportRepository>();
            // Select is lazy; ToList below materializes it once so every report gets exactly one
            // handler and later passes see the same objects and their IsSelected state. Without it
            // each pass would build fresh reports.
            var reports = reportsRepo.GetAllReports()
                .Select((report) => {
                    ExtendedReport extendedReport = new(report, _entityIdentifiers);
                    extendedReport.PropertyChanged += Report_PropertyChanged;
                    return extendedReport;
                });

            ReportsList = reports.ToList();
            PreselectOpenedReports(serviceLocator);
        }

        private void PreselectOpenedReports(ServiceLocatorHelper serviceHelper)
        {
            // Without a registered reports table view model nothing is preselected. Matching is by
            // InstanceID, and reports that are not open are explicitly deselected.
            if (serviceHelper.IsRegistered<IReportsTableViewModel>()) {
                var openReports = serviceHelper.GetInstance<IReportsTableViewModel>().Reports;

                if (openReports is not null)
                {
                    foreach (ExtendedReport report in ReportsList)
                    {
                        report.IsSelected = openReports.Any(
                            openedReport => openedReport.InstanceID == report.InstanceID
                        );
                    }
                }
            }
        }

        /// <summary>
        /// Also fires during construction, when preselection sets IsSelected before
        /// OpenReportsCommand is assigned; the null-conditional call covers that case.
        /// </summary>
        private void Report_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Raise can execute changed event, so that the button can be disabled/enabled
            (OpenReportsCommand as CommandHandler)?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// the code from this function returns true if any report is selected
        /// </summary>

        /// <param name="parameter">report selector</param>
        /// <returns></returns>
        internal bool CanOpenReports(object parameter)
        {
            // With nothing selected the open command stays disabled, so an empty selection cannot
            // be applied.
            return ReportsList.Any(report => report.IsSelected);
        }
        /// <summary>
        /// the code from this function handles the event of a report being opened
        /// </summary>
        /// <param name="parameter">report selector</param>

        internal void OpenSelectedReports(object parameter)
        {
            IEventBus eventBus = new ServiceLocatorHelper().EventBus;
            IEnumerable<ITableManager> tableManagers = ServiceLocator.Current.GetAllInstances<ITableManager>();
            IEnumerable<IExtendedReport> unselectedReports = ReportsList.Where(x => !x.IsSelected);
            // Table manager keys begin with the report InstanceID followed by ':'. Every tab of a
            // deselected report is collected here, saved or not.
            IEnumerable<ITableManager> unsavedChangesTabs = tableManagers
                .Where(
                    x => unselectedReports.Any(
                        y => x.Key.Split(':').First().Equals(y.InstanceID.ToString())
                    )
                );

            //Handling unsaved changes for unselected reports
            if (unsavedChangesTabs.Any()) {

                foreach(var unselectedReport in unselectedReports) {
                    // A trailing "*" in a tab title marks unsaved changes; the user is asked once
                    // per report that has such tabs.
                    IEnumerable<ITableManager> unsavedChangesTabsPerReport = unsavedChangesTabs
                        .Where(
                            x => x.Key.StartsWith($"{unselectedReport.InstanceID}:")
                        )
                        .Where(
                            x => (x as SharedTableControlManager)!.Tab.Title.EndsWith("*")
                        );

                    if(unsavedChangesTabsPerReport.Any()) {
                        SaveTableForReport(eventBus, unselectedReport.Name, unsavedChangesTabsPerReport.ToList());
                    }
                }

                // All tabs of deselected reports are closed whether or not the user chose to save.
                CloseTabs(eventBus, unsavedChangesTabs);
            }

            // The report list update runs before the window closes and carries only the selected
            // reports.
            UpdateReportListOrchestration(ReportsList, eventBus).Execute();
            _window.Close();
        }

        private IOrchestration UpdateReportListOrchestration(IEnumerable<IExtendedReport> reports, IEventBus eventBus)
        {
            IOrchestration orchestration = eventBus.CreateOrchestration();

            // Order 0 publishes the new report list, then order 1 refreshes command button state
            // against it.
            orchestration
                .AddEvent(0, new Components.ReportManagement.EventBus.Events.UpdateReportListEvent(reports.Where((report) => report.IsSelected)))
                .AddEvent(1, new Event.UpdateCommandButtonsCanExecuteEvent());

            return orchestration;
        }

        private void SaveTableForReport(IEventBus eventBus, string reportName, IEnumerable<ITableManager> tableManagers)
        {
            // On No nothing is saved, and the caller still closes the tabs afterwards.
            if(MessageBox.Show("Report "+ reportName + " contains unsaved data. Do you want to save it now?", "Unsaved data",
                    MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes) {

                Components.Saving.EventBus.Orchestrations.SaveAllTablesOrchestrationBuilder saveTableTabOrchestrationBuilder = new(eventBus, new List<OnFinishEventCallback>(), tableManagers);
                var saveReportOrchestration = saveTableTabOrchestrationBuilder.Build();
                saveReportOrchestration.Execute();
            }
        }

        private void CloseTabs(IEventBus eventBus, IEnumerable<ITableManager> tableManagers)
        {
            // Tabs are collected into a list before any is closed, so the loop runs over a fixed
            // set.
            var tabs = tableManagers.Select(x => (x as SharedTableControlManager)!.Tab).ToList();
            foreach(var tab in tabs) {
                var tabKey = "";
                
                // The trailing unsaved marker is stripped to get the tab key: "Sheet1*" becomes
                // "Sheet1". The closing event is published before the tab closes.
                if(tab.Title.EndsWith("*"))
                {
                    tabKey = tab.Title.Substring(0, tab.Title.Length - 1);
                } else
                {
                    tabKey = tab.Title;
                }

                eventBus.PublishEvent(new Event.TabClosingEvent(tabKey));

                tab.Close();
            }
        }
        
        /// <summary>
        /// the code from this function handles the closure of the report selector
        /// </summary>

        /// <param name="parameter">report selector</param>
        private void WindowClose(object parameter)
        {
            // A close request while search text is present only clears the search; a second
            // request closes the window.
            if (string.IsNullOrEmpty(SearchString))
            {
                _window.Close();
            }
            else
            {
                SearchString = string.Empty;
            }
        }

        /// <summary>
        /// the code from this function triggers the raising of an onpropertychangedevent
        /// </summary>
        /// <param name="name">property name name</param>
        #region Helpers
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion
    }
}
