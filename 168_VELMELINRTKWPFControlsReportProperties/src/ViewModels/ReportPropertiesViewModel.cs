/*
 * Holds the fields of the report properties form, which a window view model may fill with
 * SetReport and then reads through ReportValid and GetReport. Every property setter raises
 * PropertyChanged for itself and then for ReportValid, so anything bound to the validity is told
 * after each edit. The constructor copies the given lists and registers the instance on the event
 * bus. From then on, Handle replaces the entity list whenever an update event arrives, until
 * Dispose unregisters it. The owner must therefore dispose it to stop receiving updates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.Controls.ReportProperties.Models;
using VELMELIN.RTK.WPF.Utilities;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.Settings.Models;
using VELMELIN.RTP.WPF.SharedEvents;

namespace VELMELIN.RTK.WPF.Controls.ReportProperties.ViewModels
{
    /// <summary>
    /// The properties of one report as the user fills them in: name, module, entity, reference date
    /// and currency. It listens on the bus for changes of the entity identifier list until it is
    /// disposed.
    /// </summary>
    public class ReportPropertiesViewModel : INotifyPropertyChanged, IDisposable, IEventHandler<EntityIdentifiersListUpdatedEvent>
    {
        private readonly IEventBus _eventBus;
        /// <summary>
        /// -1 marks a report with no instance yet; SetReport overwrites it, and GetReport passes it
        /// on unchanged.
        /// </summary>
        private int _instanceID = -1;
        private string _reportName;
        private IModule _selectedModule;
        private IEnumerable<IEntityIdentifier> _entityIdentifiers;
        private IEntityIdentifier _selectedEntityIdentifier;
        /// <summary>
        /// Starts at today's date with a midnight time, until the user or SetReport changes it.
        /// </summary>
        private DateTime _reportDate = DateTime.Today;
        private string _selectedCurrency;
        /// <summary>
        /// These flags start enabled and visible; in this class only their public setters change
        /// them.
        /// </summary>
        private bool _reportModuleEnabled = true;
        private bool _reportEntityEnabled = true;
        private bool _reportDateEnabled = true;
        private Visibility _showManageIdentifiers = Visibility.Visible;

        public ReportPropertiesViewModel(IEnumerable<IModule> modules, IEnumerable<IEntityIdentifier> entityIdentifiers, IEventBus eventBus, IEnumerable<string> currencies, string defaultCurrency)
        {
            _eventBus = eventBus;
            // The lists are copied with ToList, so later changes to the source sequences are not
            // seen; a null argument throws here.
            Modules = modules.ToList();
            _entityIdentifiers = entityIdentifiers.ToList();
            Currencies = currencies.ToList();
            // The default currency is taken as it is and is not checked against Currencies.
            _selectedCurrency = defaultCurrency;

            // A new identifier is added in the entity identifier window, opened through the bus.
            ManageIdentifiersCommand = new CommandHandler(parameter => _eventBus.PublishEvent(new OpenEntityIdentifierSettingsEvent(null)), parameter => true);

            // Registered last, once all fields are set; from here the instance receives
            // EntityIdentifiersListUpdatedEvent until Dispose.
            _eventBus.RegisterEventHandler(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IEnumerable<IModule> Modules { get; }

        public IEnumerable<string> Currencies { get; }

        public ICommand ManageIdentifiersCommand { get; }

        public IEnumerable<IEntityIdentifier> EntityIdentifiers
        {
            get => _entityIdentifiers;
            // Private, so only Handle replaces the list; the notification lets a bound entity list
            // refresh.
            private set
            {
                _entityIdentifiers = value;
                OnPropertyChanged(nameof(EntityIdentifiers));
            }
        }

        public string ReportName
        {
            get => _reportName;
            set
            {
                _reportName = value;
                OnPropertyChanged(nameof(ReportName));
            }
        }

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

        public DateTime ReportDate
        {
            get => _reportDate;
            set
            {
                _reportDate = value;
                OnPropertyChanged(nameof(ReportDate));
            }
        }

        public string SelectedCurrency
        {
            get => _selectedCurrency;
            set
            {
                _selectedCurrency = value;
                OnPropertyChanged(nameof(SelectedCurrency));
            }
        }

        public bool ReportModuleEnabled
        {
            get => _reportModuleEnabled;
            set
            {
                _reportModuleEnabled = value;
                OnPropertyChanged(nameof(ReportModuleEnabled));
            }
        }

        public bool ReportEntityEnabled
        {
            get => _reportEntityEnabled;
            set
            {
                _reportEntityEnabled = value;
                OnPropertyChanged(nameof(ReportEntityEnabled));
            }
        }

        public bool ReportDateEnabled
        {
            get => _reportDateEnabled;
            set
            {
                _reportDateEnabled = value;
                OnPropertyChanged(nameof(ReportDateEnabled));
            }
        }

        public Visibility ShowManageIdentifiers
        {
            get => _showManageIdentifiers;
            set
            {
                _showManageIdentifiers = value;
                OnPropertyChanged(nameof(ShowManageIdentifiers));
            }
        }

        /// <summary>
        /// A report needs a name, a module, an entity and a currency.
        /// </summary>
        public bool ReportValid =>
            !string.IsNullOrWhiteSpace(ReportName) &&
            SelectedModule != null &&
            SelectedEntityIdentifier != null &&
            !string.IsNullOrEmpty(SelectedCurrency);

        /// <summary>
        /// The report as filled in; it keeps the InstanceID given by SetReport (-1 for a new one).
        /// </summary>
        public IReport GetReport()
        {
            // The name is trimmed, and the scheme and identifier are taken from the chosen entity.
            // For example, "  Q1 " gives "Q1". With no entity, both scheme and identifier are
            // null, and a null name stays null instead of throwing.
            return new Report(_instanceID, SelectedModule, ReportName?.Trim(), SelectedEntityIdentifier?.Scheme, SelectedEntityIdentifier?.Identifier, ReportDate, SelectedCurrency);
        }

        /// <summary>
        /// Fills the fields from a report; its module and entity are picked from the lists, so an
        /// entity that is not known yet stays unselected.
        /// </summary>
        public void SetReport(IReport report)
        {
            // Set first, so that GetReport later builds a report with the existing report's ID.
            _instanceID = report.InstanceID;
            ReportName = report.Name;
            // The module is matched by Code against Modules, so the selection is one of the list's
            // own objects. If none matches, the report's own module is selected. A null module
            // clears the selection.
            SelectedModule = report.Module == null ? null : Modules.FirstOrDefault(module => module.Code == report.Module.Code) ?? report.Module;
            // The entity must match on both identifier and scheme. No match gives null, which
            // keeps ReportValid false until the user picks one.
            SelectedEntityIdentifier = EntityIdentifiers.FirstOrDefault(x => x.Identifier == report.Identifier && x.Scheme == report.Scheme);
            ReportDate = report.Date;
            // A null or empty currency keeps the current selection, which for a fresh view model
            // is the default from the constructor.
            if (!string.IsNullOrEmpty(report.Currency))
            {
                SelectedCurrency = report.Currency;
            }
        }

        /// <summary>
        /// The list is replaced by the new one; the chosen entity stays chosen while it is still
        /// in it.
        /// </summary>
        public void Handle(EntityIdentifiersListUpdatedEvent _event)
        {
            // Captured before the list is replaced, because the new list holds new
            // EntityIdentifier objects and the old selection is not among them.
            var selected = SelectedEntityIdentifier;
            // Each item is copied into a new EntityIdentifier, so the list holds its own objects
            // rather than the event's.
            EntityIdentifiers = _event.EntityIdentifiers.Select(x => (IEntityIdentifier)new EntityIdentifier(x.Identifier, x.Scheme)).ToList();
            // Re-selects by identifier and scheme. For example, if scheme S and identifier 1 were
            // chosen and the new list holds S/1, its new copy is picked. Otherwise the selection
            // becomes null and ReportValid false.
            SelectedEntityIdentifier = selected == null ? null : EntityIdentifiers.FirstOrDefault(x => x.Identifier == selected.Identifier && x.Scheme == selected.Scheme);
        }

        public void Dispose()
        {
            // Unregisters by the type argument; this instance itself is not passed to the bus.
            _eventBus.UnregisterEventHandler<ReportPropertiesViewModel>();
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            // Skipped for ReportValid itself so its notice is raised once. Every other name is
            // followed by a ReportValid notice, even the enabled flags that do not affect it.
            if (name != nameof(ReportValid))
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ReportValid)));
            }
        }
    }
}
