/*
 * Pages the rows of a table held by an ITableManager, tracking the current page and page count.
 * Whenever CurrentPage changes, it slices the row set (filtered rows when a filter is applied, the
 * underlying rows otherwise), maps the slice onto the initial table structure copy and publishes a
 * TableStructureChangedEvent. The class subscribes to its own PropertyChanged event, so setting
 * CurrentPage, IsFilterApplied or FiltersRows runs the matching handler synchronously inside the
 * setter. The four paging commands route through SetCurrentPage, which disables them around the
 * reload and then lets them requery.
 */
using System;
using VELMELIN.RTK.WPF.Utilities;
using VELMELIN.RTP.CRT.Interface;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTP.Settings;
using VELMELIN.RTP.ViewStructure.DDSRepositoryToViewStructureMapper;
using VELMELIN.RTP.WPF.Controls.ViewModels.TableView;
using VELMELIN.RTP.WPF.EventHandler;
using VELMELIN.RTP.WPF.Helpers.LoadingWindowHelper;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using CommonServiceLocator;

namespace VELMELIN.RTP.WPF.Controls.ViewModels
{
    internal sealed class TableViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public const int FIRST_PAGE = 1;

        /// <summary>
        /// Read through the service locator on every access rather than cached, so page-count and
        /// slice calculations use the setting's value at that moment.
        /// </summary>
        public static int MaxNumberOfRowsPerPage
        {
            get
            {
                return ServiceLocator.Current
                    .GetInstance<SettingsProvider>()
                    .NumberOfRowsToDisplay;
            }
        }

        private readonly IEventBus _eventBus;
        private readonly ITableManager _tableManager;
        private readonly IControlManager _controlManager;
        /// <summary>
        /// Page count of the unfiltered table, fixed at construction and restored when the filter
        /// is cleared.
        /// </summary>
        private readonly int _originalMaxPage;

        private IEnumerable<IDDSRow> _filterRows;

        public int _maxPage;
        private int _currentPage;
        private bool _isFilterApplied;

        public TableViewModel(IEventBus eventBus, ITableManager tableManager, IControlManager controlManager)
        {
            _eventBus = eventBus;
            _tableManager = tableManager;
            _controlManager = controlManager;

            // Example: 250 rows at 100 rows per page gives Ceiling(2.5) = 3 pages; 0 rows gives 0
            // pages.
            _originalMaxPage = (int)Math.Ceiling((double)_tableManager.CRTRepository.GetAllReadonlyRows().Count() / MaxNumberOfRowsPerPage);
            MaxPage = _originalMaxPage;
            // Set before the handlers below are subscribed, so no page is loaded during
            // construction.
            CurrentPage = FIRST_PAGE;

            NextCommand = new(this, SetCurrentPage);
            LastCommand = new(this, SetCurrentPage);
            PreviousCommand = new(this, SetCurrentPage);
            FirstCommand = new(this, SetCurrentPage);

            // Every handler receives every property change and checks PropertyName itself.
            PropertyChanged += OnCurrentPageChanged;

            PropertyChanged += OnFilterAppliedChanged;

            PropertyChanged += OnFiltersRowsChanged;
        }

        private void OnFiltersRowsChanged(object sender, PropertyChangedEventArgs e)
        {
            // Recomputes the page count from the filtered rows only while a filter is on;
            // CurrentPage is not touched here, so the shown page reloads only when CurrentPage is
            // set separately.
            if (e.PropertyName.Equals(nameof(FiltersRows)) && IsFilterApplied)
            {
                MaxPage = (int)Math.Ceiling((double)FiltersRows.Count() / MaxNumberOfRowsPerPage);
                RaisePagingCanExecuteChanged();
            }
        }

        private void OnFilterAppliedChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the switch to unfiltered is handled: the original page count returns and
            // resetting CurrentPage reloads the first page of all rows through
            // OnCurrentPageChanged.
            if (e.PropertyName.Equals(nameof(IsFilterApplied)) && !IsFilterApplied)
            {
                MaxPage = _originalMaxPage;
                CurrentPage = FIRST_PAGE;
                RaisePagingCanExecuteChanged();
            }

        }

        private void OnCurrentPageChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(CurrentPage)))
            {
                LoadingWindowHelper.DisplayLoadingWindow(this, "Loading data...");

                var rows = IsFilterApplied ? FiltersRows : _tableManager.CRTRepository.UnderlyingRepository.Rows;

                // Example: page 3, 100 rows per page and 250 rows give skip 200 and take Min(50,
                // 100) = 50; a page of 0 or below is treated as the first; past the end, take is
                // negative and Take returns no rows.
                var skip = Math.Max(0, CurrentPage - 1) * MaxNumberOfRowsPerPage;
                var take = Math.Min(rows.Count() - skip, MaxNumberOfRowsPerPage);
                var rowsToBeRendered = rows.Skip(skip).Take(take).ToList();

                // Single throws unless the mapper yields exactly one structure pair.
                var structurePair = new DDSRepositoryToViewStructureMapper()
                    .Map(_tableManager.InitialTableStructureCopy, rowsToBeRendered, _tableManager.DDSStructure)
                    .Single();

                _tableManager.TableStructure = structurePair.Value.TableStructure;
                _tableManager.Cells = structurePair.Value.Cells;

                // Closed before publishing, so the loading window covers only slicing and mapping.
                LoadingWindowHelper.CloseLoadingWindow(this);

                // The finish callback resets the context-menu filter values to the rows of the
                // page just rendered.
                _eventBus.PublishEvent<TableStructureChangedEvent>(new TableStructureChangedEvent(true, _tableManager, _controlManager, [new OnFinishEventCallback((t, c) =>
                {
                    ApplyFilterEventHandler.ResetContextMenuValues(_controlManager, rowsToBeRendered);
                })]));
                RaisePagingCanExecuteChanged();
            }
        }

        #region Properties

        public Visibility PagingNavigationVisibility
        {
            get
            {
                return _tableManager.IsOpenRowTable 
                    &&  !(_tableManager.IsContextTable)
                    ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public IEnumerable<IDDSRow> FiltersRows
        {
            get => _filterRows;
            set
            {
                // Materialised with ToList so the repeated Count, Skip and Take calls do not
                // re-run the source query; a null value throws here.
                _filterRows = value.ToList();
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FiltersRows)));
            }
        }

        public int MaxPage
        {
            get => _maxPage;
            set
            {
                _maxPage = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MaxPage)));
            }
        }

        public int CurrentPage
        {
            get => _currentPage;
            set
            {
                _currentPage = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentPage)));
            }
        }

        public bool IsFilterApplied
        {
            get => _isFilterApplied;
            set
            {
                // Raises only on a real change, so assigning the current value again does not
                // reset paging.
                if (_isFilterApplied != value)
                {
                    _isFilterApplied = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsFilterApplied)));
                }
            }
        }

        public NextCommand NextCommand { get; }
        public LastCommand LastCommand { get; }
        public PreviousCommand PreviousCommand { get; }
        public FirstCommand FirstCommand { get; }

        #endregion

        #region Set current page

        private void SetCurrentPage(int value)
        {
            // All four are disabled while the page loads synchronously, so none of them reports
            // CanExecute true during the reload.
            NextCommand.IsEnabled = LastCommand.IsEnabled = FirstCommand.IsEnabled = PreviousCommand.IsEnabled = false;

            CurrentPage = value;

            NextCommand.IsEnabled = LastCommand.IsEnabled = FirstCommand.IsEnabled = PreviousCommand.IsEnabled = true;
            // Raised once more after re-enabling so each command re-evaluates its page-range test
            // against the new CurrentPage.
            NextCommand.RaiseCanExecuteChanged();
            LastCommand.RaiseCanExecuteChanged();
            PreviousCommand.RaiseCanExecuteChanged();
            FirstCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The filter handler changes MaxPage and CurrentPage on a worker thread; the buttons bound
        /// to these commands requery on the UI thread.
        /// </summary>
        private void RaisePagingCanExecuteChanged()
        {
            // Invoke waits until the UI thread has run the requery before returning to the caller.
            Application.Current.Dispatcher.Invoke(() =>
            {
                NextCommand.RaiseCanExecuteChanged();
                LastCommand.RaiseCanExecuteChanged();
                PreviousCommand.RaiseCanExecuteChanged();
                FirstCommand.RaiseCanExecuteChanged();
            });
        }

        #endregion
    }
}
