/*
 * Keeps a WPF tree of reports, each wrapping root tables and nested table groups built from table
 * and table-group repositories, and lets the UI filter, select and flag that tree. Tree elements
 * hold their own selection, expansion and visibility state and pass property-change notifications
 * up through Parent, so computed values like HasError and VisibleChildren refresh on their
 * ancestors. Any change to Reports raises a Reports property change, which resets the search
 * string and so refilters everything, and publishes an event on the event bus. Reports are
 * replaced, removed or inserted by InstanceID, and whole-list updates run on the application
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Input;
using VELMELIN.Particles.Licensing.LicenseFile;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.Controls.ReportProperties;
using VELMELIN.RTK.WPF.ImportExport.Views;
using VELMELIN.RTK.WPF.Messages;
using VELMELIN.RTK.WPF.Utilities;
using VELMELIN.RTP.EventBusRepository;
using VELMELIN.RTP.WPF.Commands;
using VELMELIN.RTP.WPF.Controls.Models.Reports;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.SharedEvents;
using System.Collections.ObjectModel;
using System.Windows;
using VELMELIN.Particles.InstanceGenerator;


namespace VELMELIN.RTP.WPF.Controls.ViewModels
{
    internal class ReportsTableViewModel : SearchTextCleaner, IReportsTableViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Each read creates a new ServiceLocatorHelper and resolves the repository again; nothing
        /// is cached between reads.
        /// </summary>
        private ITableRepository _tableRepository => new ServiceLocatorHelper().GetInstance<ITableRepository>();
        private ITableGroupRepository _tableGroupRepository => new ServiceLocatorHelper().GetInstance<ITableGroupRepository>();

        public ObservableCollection<ITableReport> Reports { get; }

        public event PropertyChangedEventHandler? PropertyChanged;
        public ICommand DoubleClickCommand { get; set; }
        public ICommand ClearSearchBarCommand { get; }

        /// <summary>
        /// The setter stores the text, notifies bindings, then refilters the whole tree with the
        /// trimmed value, so the value must not be null.
        /// </summary>
        public override string SearchString
        {
            get => _searchString;

            set
            {
                _searchString = value;

                OnPropertyChanged(nameof(SearchString));

                // Trimming means "  f 01 " and "f 01" give the same visibility.
                FilterReports(value.Trim(), Reports);
            }
        }

        public ReportsTableViewModel()
        {
            DoubleClickCommand = new CommandHandler(DoubleClickOnTable, parameter => true);

            Reports = new ObservableCollection<ITableReport>();
            Reports.CollectionChanged += Reports_CollectionChanged;

            // The collection handler raises PropertyChanged for Reports, so every add, remove,
            // replace or clear ends up here and sets SearchString to empty. Filtering with ""
            // makes every element visible, because every string contains the empty string.
            PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(Reports))
                {
                    SearchString = string.Empty;
                }
            };
            ClearSearchBarCommand = new CommandHandler(ClearSearchBar, IsAnyCharInSearchBar);
        }

        /// <summary>
        /// Fires once per collection change, so a refill of n reports raises this n + 1 times (one
        /// clear plus n adds), each time resetting the search and publishing the event.
        /// </summary>
        private void Reports_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Reports)));
            new ServiceLocatorHelper().EventBus.PublishEvent(new UpdateCommandButtonsCanExecuteEvent());
        }

        /// <summary>
        /// Depth-first: children are filtered before their parent is judged. A parent with at least
        /// one visible child stays visible whatever its own text; otherwise it is matched on its
        /// own FilterString. Tables have null Children, so they go straight to the text test.
        /// </summary>
        private void FilterReports(string searchString, IEnumerable<IReportTreeElement> elements)
        {
            foreach (var element in elements)
            {
                if (element.Children != null && element.Children.Any())
                {
                    FilterReports(searchString, element.Children);
                    if(element.Children.Any(x => x.IsVisible == Visibility.Visible))
                    {
                        element.IsVisible = Visibility.Visible;
                        continue;
                    }
                }
                // FilterString is already lower-cased by each element, so lower-casing the search
                // text here makes the match case-insensitive: a search for "F 01" matches a
                // FilterString of "f 01.01 balance sheet".
                element.IsVisible = element.FilterString.Contains(searchString.ToLower()) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The new tree is built, with its repository queries, before switching to the dispatcher,
        /// and the old IDs are captured before Clear. Reports whose InstanceID was not in the old
        /// list come out selected; for example old IDs {1, 2} and new {2, 3} select only 3. Report
        /// 2 is a fresh instance, so its earlier selection is not kept.
        /// </summary>
        public void UpdateReportsList(IEnumerable<IReport> newReports)
        {
            var newTableReports = newReports.Select(x => new TableReport(x, _tableRepository, _tableGroupRepository)).ToList();
            var oldIds = Reports.Select(x => x.InstanceID).ToList();
            
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                Reports.Clear();
                foreach (var report in newTableReports)
                {
                    Reports.Add(report);
                    if(!oldIds.Contains(report.InstanceID))
                    {
                        report.IsSelected = true;
                    }
                }

            });
        }

        /// <summary>
        /// First throws if no report has the InstanceID. The replacement is a fresh TableReport
        /// with a rebuilt tree, so only IsSelected carries over; expansion, visibility and error
        /// flags start again from defaults.
        /// </summary>
        public void UpdateReportInstance(IReport updatedReport)
        {
            var index = Reports.IndexOf(Reports.First(report => report.InstanceID == updatedReport.InstanceID));
            var isSelected = Reports[index].IsSelected;
            // Assigning through the indexer raises a Replace collection change, which also resets
            // the search text.
            Reports[index] = new TableReport(updatedReport, _tableRepository, _tableGroupRepository) { IsSelected = isSelected };
        }

        /// <summary>
        /// Like the update, First throws when the InstanceID is not present.
        /// </summary>
        public void DeleteReportInstance(IReport deletedReport)
        {
            var index = Reports.IndexOf(Reports.First(report => report.InstanceID == deletedReport.InstanceID));
            Reports.RemoveAt(index);
        }

        /// <summary>
        /// An inserted report is selected from the start, the same as a newly appearing report in
        /// UpdateReportsList.
        /// </summary>
        public void InsertReportInstance(IReport insertedReport)
        {
            Reports.Add(new TableReport(insertedReport, _tableRepository, _tableGroupRepository) { IsSelected = true });
        }

        /// <summary>
        /// Single throws unless exactly one report has the InstanceID. Each table is searched for
        /// in that report's tree; tables not found are skipped, and each found one is selected,
        /// flagged and made visible by expanding its ancestors.
        /// </summary>
        public void SetValidationErrors(IReport report, IEnumerable<ITable> tables)
        {
            var reportItem = Reports.Single(x => x.InstanceID == report.InstanceID);
            foreach (var table in tables)
            {
                var tableItem = FindTable(reportItem, table);
                if (tableItem != null)
                {
                    tableItem.IsSelected = true;
                    tableItem.HasError = true;
                    ExpandParent(tableItem);
                }
            }
        }

        /// <summary>
        /// Walks up the Parent chain, expanding each ancestor. TableReport instances get no Parent
        /// here, so the walk stops at the report.
        /// </summary>
        private void ExpandParent(IReportTreeElement treeElement)
        {
            if (treeElement.Parent != null)
            {
                treeElement.Parent.IsExpanded = true;
                ExpandParent(treeElement.Parent);
            }
        }

        public void ClearValidationErrors()
        {
            foreach (var report in Reports)
            {
                ClearValidationErrors(report);
            }
        }

        /// <summary>
        /// Nested groups are searched first, depth-first, and the first hit wins; only then are
        /// this level's own tables matched by Code. SingleOrDefault throws if two tables at the
        /// same level share a Code.
        /// </summary>
        private Table? FindTable(IReportTreeElement parent, ITable table)
        {
            foreach (var tableGroup in parent.Children.OfType<TableGroup>())
            {
                var found = FindTable(tableGroup, table);
                if (found != null)
                {
                    return found;
                }
            }

            return parent.Children.OfType<Table>().SingleOrDefault(x => x.Code == table.Code);
        }

        /// <summary>
        /// Only Table stores an error flag; TableGroup and TableReport compute HasError from their
        /// children, so clearing the leaves clears every level.
        /// </summary>
        private void ClearValidationErrors(IReportTreeElement parent)
        {            
            foreach (var tableGroup in parent.Children.OfType<TableGroup>())
            {
                ClearValidationErrors(tableGroup);
            }
            foreach (var table in parent.Children.OfType<Table>())
            {
                // The check means only tables that actually had an error raise change
                // notifications.
                if (table.HasError)
                {
                    table.HasError = false;
                }                
            }
        }

        /// <summary>
        /// Only Table items react; double-clicking a group or report passes another type and does
        /// nothing. The event carries the table and the report it was built for.
        /// </summary>
        private void DoubleClickOnTable(object parameter)
        {
            if (parameter is Table table)
            {
                var serviceHelper = new ServiceLocatorHelper();
                serviceHelper.EventBus.PublishEvent(new TableListElementClickedEvent(table, table.Report));                
            }
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Leaf of the tree: delegates code, labels and shaded cells to the wrapped ITable and adds
        /// UI state. Report is the owning report, handed in by the building group or report.
        /// </summary>
        public class Table : IReportTreeElement, ITable, INotifyPropertyChanged
        {
            private bool _hasError;

            private bool _selected;
            private bool _expanded;
            private Visibility _isVisible;
            public IReport Report;

            private ITable _table;

            public IEnumerable<ITableShadedCell> TableShadedCells => _table.TableShadedCells;

            public FraTaxCode Code => _table.Code;
            public IDictionary<string, string> Label => _table.Label;

            public IDictionary<string, string> Description=> _table.Description;

            public IDictionary<string, string> ExternalCodes=> _table.ExternalCodes;
            public bool IsSelected
            {
                get => _selected;
                set
                {
                    _selected = value;
                    OnPropertyChanged(nameof(IsSelected));
                }
            }

            public bool IsExpanded
            {
                get => _expanded;
                set
                {
                    _expanded = value;
                    OnPropertyChanged(nameof(IsExpanded));
                }
            }

            public IReportTreeElement? Parent { get; set; }

            /// <summary>
            /// Always null, which is what makes FilterReports treat a table as a leaf.
            /// </summary>
            public IEnumerable<IReportTreeElement>? Children => null;

            /// <summary>
            /// Matches on concept code plus the first label value, lower-cased; Label must hold at
            /// least one entry or First throws.
            /// </summary>
            public string FilterString => $"{Code.ConceptCode} {this.Label.First().Value}".ToLower();

            /// <summary>
            /// Also raises VisibleChildren, which OnPropertyChanged forwards to Parent, so the
            /// parent's "visible/total" counter refreshes when this table is shown or hidden.
            /// </summary>
            public Visibility IsVisible
            {
                get => _isVisible;
                set
                {
                    _isVisible = value;
                    OnPropertyChanged(nameof(IsVisible));
                    OnPropertyChanged(nameof(VisibleChildren));
                }
            }

            /// <summary>
            /// Tables have no children, so there is no counter to show.
            /// </summary>
            public string VisibleChildren => string.Empty;

            public override string ToString()
            {
                return $"{Code.ConceptCode} - {Label.First().Value}";
            }

            public Table(ITable table, IReport report)
            {
                this._table = table;
                this.Report = report;
            }

            public event PropertyChangedEventHandler? PropertyChanged;
            /// <summary>
            /// Parent must be set before this setter runs, since it is called without a null check;
            /// the group and report constructors set it. Notifying the parent lets its computed
            /// HasError be re-read.
            /// </summary>
            public bool HasError 
            { 
                get => _hasError;
                set
                {
                    _hasError = value;
                    OnPropertyChanged(nameof(HasError));
                    Parent.OnPropertyChanged(nameof(HasError));
                }
            }
            /// <summary>
            /// Every notification from a table, whatever the property name, is raised again on its
            /// Parent and so climbs to the report. Parent must not be null here.
            /// </summary>
            public void OnPropertyChanged(string name)
            {
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
                Parent.OnPropertyChanged(name);
            }
        }

        /// <summary>
        /// Inner node of the tree. The constructor builds its whole subtree at once by querying the
        /// repositories by group Code; HasError and VisibleChildren are computed from the children.
        /// </summary>
        public class TableGroup : IReportTreeElement, ITableGroup, INotifyPropertyChanged
        {
            private readonly ITableGroup _tableGroup;
            private bool _selected;
            private bool _expanded;
            private Visibility _isVisible;

            public FraTaxCode Code => _tableGroup.Code;
            public IDictionary<string, string> Label => _tableGroup.Label;

            public IDictionary<string, string> Description => _tableGroup.Description;

            public IDictionary<string, string> ExternalCodes => _tableGroup.ExternalCodes;

            public bool IsSelected
            {
                get => _selected;
                set
                {
                    _selected = value;
                    OnPropertyChanged(nameof(IsSelected));
                }
            }

            public bool IsExpanded
            {
                get => _expanded;
                set
                {
                    _expanded = value;
                    OnPropertyChanged(nameof(IsExpanded));
                }
            }

            public IReportTreeElement? Parent { get; set; }
            public IEnumerable<IReportTreeElement> Children { get; set; }
            /// <summary>
            /// True when any child, table or nested group, has an error, so one flagged table marks
            /// every group above it.
            /// </summary>
            public bool HasError => Children.Any(child => child.HasError);

            public Visibility IsVisible
            {
                get => _isVisible;
                set
                {
                    _isVisible = value;
                    OnPropertyChanged(nameof(IsVisible));
                    OnPropertyChanged(nameof(VisibleChildren));
                }
            }
            public string FilterString => $"{Code.ConceptCode} {this.Label.First().Value}".ToLower();

            public string VisibleChildren => CalculateVisibleChildren();
            public override string ToString()
            {
                return $"{Code.ConceptCode} - {Label.First().Value}";
            }

            /// <summary>
            /// Tables are added before child groups, so tables come first in Children. Recursion
            /// depth follows the group nesting returned by GetChildTableGroups.
            /// </summary>
            public TableGroup(ITableGroup tableGroup, ITableRepository tableRepo, ITableGroupRepository tableGroupRepo, IReport report)
            {
                _tableGroup = tableGroup;
                // These Select queries are lazy; each is enumerated once by the loops below, so
                // each Table and TableGroup is created once and the instances given this Parent
                // are the ones stored.
                var tables = tableRepo.GetTableGroupTables(tableGroup.Code).Select(table => new Table(table, report));
                var tableGroups = tableGroupRepo.GetChildTableGroups(tableGroup.Code).Select(x => new TableGroup(x, tableRepo, tableGroupRepo, report));
                var children = new List<IReportTreeElement>();
                foreach (var table in tables)
                {
                    table.Parent = this;
                    children.Add(table);
                }
                foreach (var tableGrp in tableGroups)
                {
                    tableGrp.Parent = this;
                    children.Add(tableGrp);
                }

                this.Children = children;
            }

            public event PropertyChangedEventHandler? PropertyChanged;

            public void OnPropertyChanged(string name)
            {
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
                // Forwards to the parent when there is one; a TableReport does not forward
                // further, so bubbling ends at the report.
                this.Parent?.OnPropertyChanged(name);
            }

            /// <summary>
            /// Shows visible children over all children; a group with 5 children of which 2 are
            /// visible shows "2/5", and one with no children shows an empty string.
            /// </summary>
            private string CalculateVisibleChildren()
            {
                if (Children != null && Children.Count() > 0)
                {
                    return $"{Children.Where(x => x.IsVisible == Visibility.Visible).Count()}/{Children.Count()}";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Root of each report's tree: wraps an IReport, exposes its fields and builds the root
        /// tables and groups of the report's module, plus the context menu.
        /// </summary>
        public class TableReport : ITableReport
        {
            private IReport _report;
            private bool _selected;
            private bool _expanded;
            private Visibility _isVisible;

            public ObservableCollection<MenuItem> MenuItems { get; set; }

            public event PropertyChangedEventHandler? PropertyChanged;
            public int InstanceID => _report.InstanceID;
            public IModule Module => _report.Module;
            public string Name => _report.Name;
            public string Scheme => _report.Scheme;
            public string Identifier => _report.Identifier;
            public DateTime Date => _report.Date;
            public string Currency => _report.Currency;

            public bool IsSelected
            {
                get => _selected;
                set
                {
                    _selected = value;
                    OnPropertyChanged(nameof(IsSelected));
                }
            }

            public bool IsExpanded
            {
                get => _expanded;
                set
                {
                    _expanded = value;
                    OnPropertyChanged(nameof(IsExpanded));
                }
            }

            public Visibility IsVisible
            {
                get => _isVisible;
                set
                {
                    _isVisible = value;
                    OnPropertyChanged(nameof(IsVisible));
                    OnPropertyChanged(nameof(VisibleChildren));
                }
            }

            public IReportTreeElement? Parent { get; set; }
            /// <summary>
            /// Children is assigned in the constructor before anything can read this, so it is not
            /// null once the report is built.
            /// </summary>
            public bool HasError => Children.Any(child => child.HasError);

            public IEnumerable<IReportTreeElement>? Children { get; set; }
            /// <summary>
            /// Matches on report name plus the string form of Module, lower-cased.
            /// </summary>
            public string FilterString => $"{Name} {Module}".ToLower();

            public string VisibleChildren => CalculateVisibleChildren();

            public override string ToString()
            {
                return $"{_report.InstanceID}: {_report.Name}";
            }

            public TableReport(IReport report, ITableRepository tableRepo, ITableGroupRepository tableGroupRepo)
            {
                _report = report;

                // Both queries use the report's module code. Root tables come before root groups
                // in Children.
                var rootTables = tableRepo.GetRootModuleTables(report.Module.Code).Select(table => new Table(table, report));
                var rootTableGroups = tableGroupRepo.GetRootModuleTableGroups(report.Module.Code).Select(x => new TableGroup(x, tableRepo, tableGroupRepo, report));

                var children = new List<IReportTreeElement>();
                // AddRange enumerates the lazy Select queries once, so the loop below sets Parent
                // on the same instances that are stored in Children.
                children.AddRange(rootTables);
                children.AddRange(rootTableGroups);
                foreach (var child in children)
                {
                    child.Parent = this;
                }

                this.Children = children;
                this.AddContextMenuForReport();
            }
            /// <summary>
            /// Has no Parent to forward to; this is where notifications climbing up from groups and
            /// tables stop.
            /// </summary>
            public void OnPropertyChanged(string name)
            {
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }

            private string CalculateVisibleChildren()
            {
                if (Children != null && Children.Count() > 0)
                {
                    return $"{Children.Where(x => x.IsVisible == Visibility.Visible).Count()}/{Children.Count()}";
                }
                return string.Empty;
            }

            /// <summary>
            /// MenuItem is a WPF control, so the items are created through
            /// Application.Current.Dispatcher; Invoke waits for the delegate, so MenuItems is
            /// filled when the constructor returns. Remove and Export pass the InstanceID through
            /// Tag to shared handlers, Edit uses a command with this report as parameter, and the
            /// last item opens this report's own dialog.
            /// </summary>
            private void AddContextMenuForReport()
            {
                MenuItems = new ObservableCollection<MenuItem>();
                var commandsHelper = new CommandsHelper();
                var messageProvider = new ServiceLocatorHelper().MessageProvider;


                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    var menuItemRemove = new MenuItem
                    {
                        Header = messageProvider.GetMessageStructure("TableReport_RemoveReport").Message
                    };

                    menuItemRemove.Click += Events.RemoveReport_Click;
                    menuItemRemove.Tag = this.InstanceID;

                    MenuItems.Add(menuItemRemove);

                    var menuItemEdit = new MenuItem
                    {
                        Header = messageProvider.GetMessageStructure("TableReport_EditReport").Message
                    };

                    menuItemEdit.Command = commandsHelper.GetEditReportCommand(Events.EditReport);
                    menuItemEdit.CommandParameter = this;

                    MenuItems.Add(menuItemEdit);

                    var menuItemExport = new MenuItem()
                    {
                        Header = "Export Report..."
                    };

                    menuItemExport.Click += Events.ExportReport;
                    menuItemExport.Tag = this.InstanceID;
                    MenuItems.Add(menuItemExport);

                    
                    var menuItemSelector = new MenuItem()
                    {
                        Header = "Choose Filing Indicators..."
                    };
                    menuItemSelector.Click += this.OpenFilingSelector;
                    menuItemSelector.Tag = this; ;

                    MenuItems.Add(menuItemSelector);
                });
            }
            /// <summary>
            /// Opens a modal dialog for this report's filing indicators, resolving the
            /// filing-indicator repository through the service locator; ShowDialog blocks until the
            /// window closes.
            /// </summary>
            private void OpenFilingSelector(object sender, RoutedEventArgs e)
            {
                var serviceHelper = new ServiceLocatorHelper();
                var selector = new FilingIndicatorSettingsWindow(_report, serviceHelper.GetInstance<VELMELIN.RTK.FilingIndicatorRepository.IFilingIndicatorRepository>());
                selector.ShowDialog();         
            }
        }
        
        /// <summary>
        /// Clearing runs on the dispatcher and raises the collection change, so the search text is
        /// reset and the command-button event is published as with any other change.
        /// </summary>
        public void ClearReportList()
        {
            Application.Current.Dispatcher.Invoke(() => {
                Reports.Clear();
            });
        }

    }
}
