/*
 * Holds the lists the user picks from and the user's choices, with defaults for the name, row
 * count and value ranges. GenerateCommand can run only while a module and an entity are selected;
 * Generate first copies the current values into a ReportGenerationConfiguration, then closes the
 * window, then builds and executes the orchestration with that configuration. The public
 * constructor chains to the internal one and then adds the window; the internal one alone gives a
 * view model whose Configuration can be read without any window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.WPF.Utilities;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.Settings.Models;
using VELMELIN.RTP.WPF.Components.ReportManagement.Controls.Models;
using VELMELIN.RTP.WPF.Components.ReportManagement.Controls.Views;
using VELMELIN.RTP.WPF.Components.ReportManagement.EventBus.Orchestrations;

namespace VELMELIN.RTP.WPF.Components.ReportManagement.Controls.ViewModels
{
    /// <summary>
    /// The sample report window: the user picks the module, entity, currency and name of the new
    /// report and the ranges of its values; Generate closes the window and starts the sample report
    /// orchestration.
    /// </summary>
    internal class SampleInstanceGeneratorViewModel : INotifyPropertyChanged
    {
        private readonly IEventBus _eventBus;
        private readonly SampleInstanceGeneratorWindow _window;
        private IModule _selectedModule;
        private IEntityIdentifier _selectedEntityIdentifier;

        public SampleInstanceGeneratorViewModel(IEnumerable<IModule> modules, IEnumerable<IEntityIdentifier> entityIdentifiers, IEnumerable<string> currencies,
            string defaultCurrency, IEventBus eventBus, SampleInstanceGeneratorWindow window) : this(modules, entityIdentifiers, currencies, defaultCurrency, eventBus)
        {
            // Set after the chained constructor has made the commands; their lambdas read _window
            // only when they run, so they see this value.
            _window = window;
        }

        /// <summary>
        /// All but the window, which Generate and Cancel close.
        /// </summary>
        internal SampleInstanceGeneratorViewModel(IEnumerable<IModule> modules, IEnumerable<IEntityIdentifier> entityIdentifiers, IEnumerable<string> currencies,
            string defaultCurrency, IEventBus eventBus)
        {
            _eventBus = eventBus;
            Modules = modules;
            EntityIdentifiers = entityIdentifiers;
            Currencies = currencies;
            // Taken as given, without checking that it appears in Currencies.
            SelectedCurrency = defaultCurrency;
            // The first entries are selected at start; an empty list leaves the selection null,
            // and Generate then cannot run.
            _selectedModule = modules.FirstOrDefault();
            _selectedEntityIdentifier = entityIdentifiers.FirstOrDefault();

            // Reads the current selections each time the command is asked whether it can run.
            GenerateCommand = new CommandHandler(Generate, parameter => SelectedModule != null && SelectedEntityIdentifier != null);
            // Cancel can always run.
            CancelCommand = new CommandHandler(parameter => _window.Close(), parameter => true);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IEnumerable<IModule> Modules { get; }

        public IEnumerable<IEntityIdentifier> EntityIdentifiers { get; }

        public IEnumerable<string> Currencies { get; }

        public IModule SelectedModule
        {
            get => _selectedModule;
            set
            {
                _selectedModule = value;
                OnPropertyChanged(nameof(SelectedModule));
            }
        }

        public IEntityIdentifier SelectedEntityIdentifier
        {
            get => _selectedEntityIdentifier;
            set
            {
                _selectedEntityIdentifier = value;
                OnPropertyChanged(nameof(SelectedEntityIdentifier));
            }
        }

        /// <summary>
        /// Raises no change notification, so setting it from code does not refresh the view; the
        /// same holds for the plain properties below.
        /// </summary>
        public string SelectedCurrency { get; set; }

        public string ReportName { get; set; } = "Sample report";

        public int OpenTableRows { get; set; } = 5;

        /// <summary>
        /// Defaults to 0.
        /// </summary>
        public double EmptinessProbability { get; set; }

        public decimal DecimalMinimum { get; set; }

        public decimal DecimalMaximum { get; set; } = 1000000;

        public int IntegerMinimum { get; set; }

        public int IntegerMaximum { get; set; } = 1000;

        public double PercentageMinimum { get; set; }

        public double PercentageMaximum { get; set; } = 1;

        /// <summary>
        /// Both date bounds are fixed when the view model is created: one year before that day, up
        /// to that day.
        /// </summary>
        public DateTime DateMinimum { get; set; } = DateTime.Today.AddYears(-1);

        public DateTime DateMaximum { get; set; } = DateTime.Today;

        public ICommand GenerateCommand { get; }

        public ICommand CancelCommand { get; }

        private void Generate(object parameter)
        {
            // The values are copied before the window closes, so the orchestration gets what was
            // entered at the moment Generate ran.
            var configuration = Configuration();
            _window.Close();
            // The builder gets the bus and the copied configuration; Execute starts the
            // orchestration after the window is already closed.
            new CreateSampleReportOrchestrationBuilder(_eventBus, configuration).Build().Execute();
        }

        /// <summary>
        /// What Generate hands on: the user's choices in the window.
        /// </summary>
        internal ReportGenerationConfiguration Configuration()
        {
            // The generator finds the module by its database ID, which the RTK module keeps as "DB".
            return new ReportGenerationConfiguration
            {
                ModuleID = Convert.ToInt32(SelectedModule.ExternalCodes["DB"]),
                ReportName = ReportName,
                Currency = SelectedCurrency,
                EntityIdentifier = SelectedEntityIdentifier,
                EmptinessProbability = EmptinessProbability,
                OpenTableRows = OpenTableRows,
                FactRangesConfiguration = new RangesConfiguration
                {
                    DecimalRange = new RangeValues(DecimalMinimum, DecimalMaximum),
                    IntegerRange = new RangeValues(IntegerMinimum, IntegerMaximum),
                    PercentageRange = new RangeValues(PercentageMinimum, PercentageMaximum),
                    DateRange = new RangeValues(DateMinimum, DateMaximum)
                }
            };
        }

        /// <summary>
        /// Used by the two selection setters; the view model raises no other change.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
