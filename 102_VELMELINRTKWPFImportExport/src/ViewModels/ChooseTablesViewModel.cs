/*
 * Drives a wizard page where the user picks tables from a report's module, either by hand through
 * the embedded table selector or automatically by selecting the tables that hold data. The
 * reported-tables command disables the selector and runs the data scan on a worker thread. It then
 * restores the controls on the synchronization context captured at start and shows any failure in
 * a message box. During the scan, progress from the DDS mapping utility is pushed into
 * SelectTablesProgress through the UI dispatcher. DDSStructure rebuilds the mappings later and
 * keeps only the entries for the selected tables, raising step notifications around that work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using VELMELIN.RTK.DDS.MappingUtility;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.FilingIndicatorRepository;
using VELMELIN.RTK.ImportExport.Notifications;
using VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.ImportExport.Interfaces;
using VELMELIN.RTK.WPF.ImportExport.ViewModels.Steps;
using VELMELIN.RTK.WPF.Utilities;

namespace VELMELIN.RTK.WPF.ImportExport.ViewModels
{
    /// <summary>
    /// View model for the control that's responsible for selecting tables.
    /// </summary>
    public class ChooseTablesViewModel : IPageViewModel, IPageNotifications, INotificationProvider
    {
        private readonly IDDSMappingUtility _ddsMappingUtility;
        /// <summary>
        /// The constructor assigns this field directly and accepts a null report, while the Report
        /// setter also pushes the new module into the selector.
        /// </summary>
        private IReport _report;
        private bool _selectTablesButtonEnabled = true;
        private bool _selectTablesProgressVisible;
        private int _selectTablesProgress;

        public bool SelectTablesButtonVisible { get; set; } = true;
        public bool ShowSelectedTablesButton { get; set; }

        public IReport Report
        {
            get => _report;
            set
            {
                _report = value;

                // The selector's Module setter rebuilds its whole table tree and re-checks the
                // root, so any earlier selection is lost when Report is reassigned.
                TableSelectorViewModel.Module = value.Module;
            }
        }

        public ICommand SelectReportedTablesCommand { get; }

        /// <summary>
        /// Returns only the mapping entries whose table is currently selected in the selector; see
        /// FilteredDDSStructure for how they are matched.
        /// </summary>
        public IReadOnlyDictionary<IDDSStructure, IDDSRepository> DDSStructure(IReport report)
        {
            return FilteredDDSStructure(report);
        }

        public ITableSelectorControlViewModel TableSelectorViewModel { get; private set; }

        public int SelectTablesProgress
        {
            get => _selectTablesProgress;
            set
            {
                _selectTablesProgress = value;
                OnPropertyChanged(nameof(SelectTablesProgress));
            }
        }

        public bool SelectTablesButtonEnabled
        {
            get => _selectTablesButtonEnabled;
            set
            {
                _selectTablesButtonEnabled = value;
                OnPropertyChanged(nameof(SelectTablesButtonEnabled));
            }
        }

        public bool SelectTablesProgressVisible
        {
            get => _selectTablesProgressVisible;
            set
            {
                _selectTablesProgressVisible = value;
                OnPropertyChanged(nameof(SelectTablesProgressVisible));
            }
        }

        public bool CanGoNext => true;

        /// <summary>
        /// AnyTableSelected is true unless the root all-tables item is explicitly unchecked, so a
        /// partly checked tree still allows finishing.
        /// </summary>
        public bool CanFinish => TableSelectorViewModel.AnyTableSelected;
        public string WindowTitle => _report.Name;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The four logging events have empty add and remove accessors, so subscriptions are
        /// discarded and these events never fire.
        /// </summary>
        public event EventHandler<OnLoggingEventArgument> OnInfo
        {
            add { }
            remove { }
        }
        public event EventHandler<OnLoggingEventArgument> OnWarning
        {
            add { }
            remove { }
        }
        public event EventHandler<OnLoggingEventArgument> OnError
        {
            add { }
            remove { }
        }
        public event EventHandler<OnLoggingEventArgument> OnFatal
        {
            add { }
            remove { }
        }
        public event EventHandler<OnNextStepEventArgument> OnNextStep;
        public event EventHandler<OnStepProgressEventArgument> OnStepProgress;

        public ChooseTablesViewModel(IReport report, ITableRepository tableRepository, ITableGroupRepository tableGroupRepository,
            IDDSMappingUtility ddsMappingUtility, bool showSelectedTablesButton)
        {
            _ddsMappingUtility = ddsMappingUtility;
            _report = report;
            ShowSelectedTablesButton = showSelectedTablesButton;
            // The command can always execute; the button's availability is driven by
            // SelectTablesButtonEnabled instead.
            SelectReportedTablesCommand = new CommandHandler(SelectReportedTables, parameter => true);

            // With a null report, no module is passed, so the selector stays unfilled until Report
            // is set.
            TableSelectorViewModel = new TableSelectorControlViewModel(report?.Module, tableRepository, tableGroupRepository);
        }

        /// <summary>
        /// Raised on the thread doing the mapping, so the property change is marshalled to the UI
        /// dispatcher. The cast to double avoids integer division, which would give 0 below the
        /// total. For example, step 3 of 8 gives 37.5, which Convert.ToInt32 rounds to 38.
        /// </summary>
        private void DdsMappingUtility_OnStepProgress(object sender, OnStepProgressEventArgument e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                SelectTablesProgress = Convert.ToInt32((double)e.CurrentStepProgress / e.OverallStepProgress * 100);
            });
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private async void SelectReportedTables(object parameter)
        {
            SelectTablesButtonEnabled = false;
            SelectTablesProgressVisible = true;
            TableSelectorViewModel.Enable(false);

            // ReportedTables is a lazy iterator, so the mapping, the progress subscription and the
            // row checks all run inside SelectTables on the worker thread. The continuation is
            // scheduled on the context captured when the command ran, which puts the UI updates
            // back on the UI thread.
            await Task.Run(() => TableSelectorViewModel.SelectTables(ReportedTables()))
                .ContinueWith(selectionTask =>
                {
                    SelectTablesButtonEnabled = true;
                    SelectTablesProgressVisible = false;
                    TableSelectorViewModel.Enable(true);

                    // Makes WPF re-query CanExecute so that command-bound buttons reflect the new
                    // selection.
                    CommandManager.InvalidateRequerySuggested();

                    if (selectionTask.IsFaulted)
                    {
                        // GetBaseException unwraps the AggregateException, so the message shown is
                        // that of the innermost exception.
                        MessageBox.Show(selectionTask.Exception.GetBaseException().Message);
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Yields each table whose mapped repository has more than one row, or exactly one row with
        /// at least one non-null value. Tables with no rows or a single all-null row are skipped.
        /// Progress is raised per table before its check, for example (1,40) through (40,40) for 40
        /// tables.
        /// </summary>
        private IEnumerable<ITable> ReportedTables()
        {
            var allTables = TableSelectorViewModel.AllTables;

            // Mapping progress feeds the progress bar only while this subscription lasts. It is
            // removed after the last table has been enumerated.
            _ddsMappingUtility.OnStepProgress += DdsMappingUtility_OnStepProgress;

            var mappings = _ddsMappingUtility.GetMapping(_report);

            var index = 0;
            var tableCount = allTables.Count();
            foreach (var table in allTables)
            {
                OnStepProgress?.Invoke(this, new OnStepProgressEventArgument(++index, tableCount));
                // Single requires exactly one mapping per table code. A table with no mapping, or
                // with several, throws, and that surfaces as the faulted task's message.
                var repository = mappings.Single(mapping => mapping.Key.TableCode.Code == table.Code.ConceptCode);
                var rowsCount = repository.Value.Rows.Count();

                if (rowsCount > 1)
                {
                    yield return table;

                }

                if (rowsCount == 1)
                {
                    var row = repository.Value.Rows.First();
                    if (row.Values.Any(value => value != null))
                    {
                        yield return table;

                    }
                }
            }

            _ddsMappingUtility.OnStepProgress -= DdsMappingUtility_OnStepProgress;
        }

        /// <summary>
        /// Announces a switch from no step to the preparing-tables step and then rebuilds the
        /// mappings. It keeps each entry whose key table code equals the concept code of any
        /// selected table, then announces the switch away from that step. Mappings for unselected
        /// tables are dropped, and a selected table without a mapping simply has no entry.
        /// </summary>
        private IReadOnlyDictionary<IDDSStructure, IDDSRepository> FilteredDDSStructure(IReport report)
        {
            OnNextStep?.Invoke(this, new OnNextStepEventArgument(null, new CreatePrepareTablesStep()));
            // This adds the delegate list currently subscribed to this page's OnStepProgress, so
            // mapping progress reaches those handlers directly. Handlers that subscribe later are
            // not included, and the matching removal below takes off the same list.
            _ddsMappingUtility.OnStepProgress += OnStepProgress;

            var mappings = _ddsMappingUtility.GetMapping(report);

            var selectedTables = TableSelectorViewModel.SelectedTables;

            var extractDDS =
                mappings
                    .Where(mapping => selectedTables.Any(table => table.Code.ConceptCode == mapping.Key.TableCode.Code))
                    .ToDictionary(mapping => mapping.Key, mapping => mapping.Value);

            OnNextStep?.Invoke(this, new OnNextStepEventArgument(new CreatePrepareTablesStep(), new Step(string.Empty, string.Empty, 1)));
            _ddsMappingUtility.OnStepProgress -= OnStepProgress;

            return extractDDS;
        }

        /// <summary>
        /// Clearing the search makes every tree item visible again each time the page is shown.
        /// </summary>
        public void PageWillAppear()
        {
            TableSelectorViewModel.ClearSearch();
        }

        public void PageDidAppear()
        {
        }

        public IEnumerable<Step> GetSteps()
        {
            // The page reports a single step, the same one that FilteredDDSStructure announces.
            return new[] { new CreatePrepareTablesStep() };
        }
    }
}
