using System.ComponentModel;
using System.Windows.Input;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.WPF.Components.RecentContainers;
using VELMELIN.RTP.WPF.Controls.ViewModels;
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.ViewModels
{
    /// <summary>
    /// The main window's commands. Each starts the orchestration (or publishes the event) of its
    /// job; the toolbar passes the window's DockingManager as command parameter. The commands are
    /// made in MainViewModel.&lt;Part&gt;.cs, one part for each group of jobs.
    /// </summary>
    public partial class MainViewModel
    {
        private readonly IEventBus _eventBus;

        public MainViewModel(IEventBus eventBus)
        {
            _eventBus = eventBus;
            RecentContainers = new ServiceLocatorHelper().GetInstance<RecentContainerProvider>();

            CreateContainerCommands();
            CreateReportCommands();
            CreateImportExportCommands();
            CreateTableCommands();
            CreateValidationCommands();
            CreateSettingsCommands();
        }

        // Container
        public ICommand ChangePackageCommand { get; private set; }
        public ICommand OpenContainerCommand { get; private set; }
        public ICommand OpenRecentContainerCommand { get; private set; }
        public ICommand CreateNewContainerCommand { get; private set; }
        public RecentContainerProvider RecentContainers { get; }

        // Reports
        /// <summary>
        /// The report list's view model (IReportsTableViewModel, registered with the program's
        /// services), shown beside the tables.
        /// </summary>
        public object ReportsTable => new ServiceLocatorHelper().GetInstance<IReportsTableViewModel>();
        public ICommand OpenReportsCommand { get; private set; }
        public ICommand CreateReportCommand { get; private set; }
        public ICommand ImportReportsCommand { get; private set; }
        public ICommand ExportReportsCommand { get; private set; }
        public ICommand CreateSampleInstanceCommand { get; private set; }

        // Tables
        public ICommand SaveTableCommand { get; private set; }
        public ICommand SaveAllCommand { get; private set; }
        public ICommand AddRowCommand { get; private set; }
        public ICommand AddColumnCommand { get; private set; }
        public ICommand RemoveRowCommand { get; private set; }
        public ICommand RemoveColumnCommand { get; private set; }
        public ICommand RemoveSheetCommand { get; private set; }

        // Validation
        public ICommand ValidateReportCommand { get; private set; }
        public ICommand ValidateTableCommand { get; private set; }
        public ICommand ConfigureValidationsCommand { get; private set; }

        // Settings
        public ICommand OpenSettingsCommand { get; private set; }

        /// <summary>
        /// Called by the main window before it closes; unsaved tables are saved or discarded first.
        /// </summary>
        public void Closing(CancelEventArgs e)
        {
            HandleClosing(e);
        }

        partial void CreateContainerCommands();

        partial void CreateReportCommands();

        partial void CreateImportExportCommands();

        partial void CreateTableCommands();

        partial void CreateValidationCommands();

        partial void CreateSettingsCommands();

        partial void HandleClosing(CancelEventArgs e);
    }
}
