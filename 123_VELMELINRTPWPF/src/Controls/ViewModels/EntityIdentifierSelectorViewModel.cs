using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using VELMELIN.RTK.WPF.Utilities;
using VELMELIN.RTP.Settings;
using VELMELIN.RTP.Settings.Models;
using VELMELIN.RTP.WPF.Controls.Models.Reports;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.SharedEvents;

namespace VELMELIN.RTP.WPF.Controls.ViewModels
{
    /// <summary>
    /// View model for EntityIdentifierEditor class.
    /// </summary>
    internal class EntityIdentifierSelectorViewModel: INotifyPropertyChanged
    {
        private readonly ServiceLocatorHelper _serviceLocatorHelper;
        private readonly EntityIdentifierHelper _entityIdentifierHelper;
        private readonly IReportsTableViewModel _reportsTableViewModel;
        private IEnumerable<IEntityIdentifierRow> _entitiesList;
        private readonly Window _window;
        private bool _closeAfterAdd;

        /// <summary>
        /// Initializes required properties and assigns command events.
        /// </summary>
        /// <param name="entityIdentifier">If called from selector, new row will be filled with identifier and scheme from selected identifier.
        /// If null, nothing will be filled in new row. </param>
        /// <param name="window"></param>
        public EntityIdentifierSelectorViewModel(IEntityIdentifier entityIdentifier, Window window)
        {
            _window = window;
            _serviceLocatorHelper = new ServiceLocatorHelper();
            _entityIdentifierHelper = new EntityIdentifierHelper("entityidentifiers.json");
            _reportsTableViewModel = _serviceLocatorHelper.GetInstance<IReportsTableViewModel>();

            // A preselected identifier means the window was opened from the selector. The first
            // successful add then closes it.
            if (entityIdentifier != null)
            {
                _closeAfterAdd = true;
            }

            // A null parameter enables the button. Otherwise the row's SaveButtonActive decides.
            SaveButtonCommand = new CommandHandler(SaveOrAddEntityIdentifier, parameter => parameter == null || (parameter as IEntityIdentifierRow).SaveButtonActive);
            // Only stored rows can be deleted, never the new-entry row.
            DeleteButtonCommand = new CommandHandler(DeleteEntityIdentifier, parameter => parameter is ExistingEntityRow);

            FillListWithIdentifiers(entityIdentifier);
        }

        public ICommand SaveButtonCommand { get; }

        public ICommand DeleteButtonCommand { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// List with entity identifiers. 
        /// First entity should be always the row for adding new identifier.
        /// Next identifiers follow in reverse order of the stored list.
        /// </summary>
        public IEnumerable<IEntityIdentifierRow> EntitiesList
        {
            get => _entitiesList;
            set
            {
                _entitiesList = value;
                OnPropertyChanged(nameof(EntitiesList));
                OnPropertyChanged("EntitiesCountLabel");
            }
        }

        #region Event actions

        /// <summary>
        /// Deletes selected identifier.
        /// </summary>
        /// <param name="parameter"></param>
        private void DeleteEntityIdentifier(object parameter)
        {
            if (parameter is ExistingEntityRow row)
            {
                // An identifier stays while any report has the same identifier and scheme. The
                // user is shown both values instead.
                if (!_reportsTableViewModel.Reports.Any(x => x.Identifier == row.CurrentEntityIdentifier.Identifier && x.Scheme == row.CurrentEntityIdentifier.Scheme))
                {
                    _entityIdentifierHelper.RemoveEntityIdentifier(row.CurrentEntityIdentifier);
                    // The list is rebuilt before publishing, so the event carries the rows left
                    // after the delete. The new-entry row is filtered out.
                    FillListWithIdentifiers();
                    // Fire global event if some identifier is removed.
                    new ServiceLocatorHelper().EventBus.PublishEvent(
                        new EntityIdentifiersListUpdatedEvent(
                            EntitiesList.Where(x => x is ExistingEntityRow)));
                }
                else
                {
                    new CustomMessageBox(_serviceLocatorHelper.MessageProvider.GetMessageStructure("EntityIdentifierSelectorViewModel_DeleteEntityIdentifier_ReportOpen"), new string[] { row.CurrentEntityIdentifier.Identifier, row.CurrentEntityIdentifier.Scheme }).Show();
                }
            }
        }

        /// <summary>
        /// Saves existing row or adds new one.
        /// </summary>
        /// <param name="parameter"></param>
        private void SaveOrAddEntityIdentifier(object parameter)
        {
            if (parameter is NewEntityRow newRow)
            {
                // Trimmed values are written back to the row, and whitespace-only input counts as
                // empty.
                newRow.Identifier = newRow.Identifier.Trim();
                newRow.Scheme = newRow.Scheme.Trim();

                if (newRow.Identifier.Length > 0 && newRow.Scheme.Length > 0)
                {
                    // When opened from the selector, this closes the window before the refresh and
                    // event below run.
                    AddEntityIdentifier(new EntityIdentifier(newRow.Identifier, newRow.Scheme));
                    FillListWithIdentifiers();
                }
                else
                {
                    new CustomMessageBox(_serviceLocatorHelper.MessageProvider.GetMessageStructure("EntityIdentifierSelectorViewModel_SaveEntityIdentifier_NotFilled")).Show();
                }
            }
            else if (parameter is ExistingEntityRow existingRow)
            {
                existingRow.Identifier = existingRow.Identifier.Trim();
                existingRow.Scheme = existingRow.Scheme.Trim();

                // Empty after trimming means nothing is saved. Unlike the new-entry row, no
                // message is shown.
                if (existingRow.Identifier.Length >0 && existingRow.Scheme.Length >0)
                {
                    _entityIdentifierHelper.ReplaceEntityIdentifier(existingRow.CurrentEntityIdentifier, new EntityIdentifier(existingRow.Identifier, existingRow.Scheme));
                    FillListWithIdentifiers();
                }
            }
            // Fire global event if some row is updated.
            new ServiceLocatorHelper().EventBus.PublishEvent(
                new EntityIdentifiersListUpdatedEvent(
                    EntitiesList.Where(x => x is ExistingEntityRow)));
        }
        #endregion

        /// <summary>
        /// Populates grid with new row and identifiers in reverse order of the stored list.
        /// </summary>
        /// <param name="entityIdentifier">If called from selector, new row will be filled with identifier and scheme from selected identifier.
        /// If null, nothing will be filled in new row. </param>
        private void FillListWithIdentifiers(IEntityIdentifier entityIdentifier = null)
        {
            // Rows appear in reverse of the stored order, e.g. stored A, B, C gives [new row, C,
            // B, A].
            var entities = _entityIdentifierHelper.GetEntityIdentifiers().Select(x => new ExistingEntityRow(x)).Reverse().ToList<IEntityIdentifierRow>();
            // The new-entry row is always first. It is prefilled only when an identifier is
            // passed, and refreshes after add or delete leave it blank.
            entities.Insert(0, new NewEntityRow(entityIdentifier));
            EntitiesList = entities;
        }

        /// <summary>
        /// Adds identifier to list and closes window if identifier is being added from selector.
        /// </summary>
        /// <param name="entityIdentifier">Entity identifier which should be added.</param>
        private void AddEntityIdentifier(IEntityIdentifier entityIdentifier)
        {
            _entityIdentifierHelper.AddEntityIdentifier(entityIdentifier);
            if (_closeAfterAdd)
                _window.Close();
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Model for row where new identifier can be added.
        /// </summary>
        internal class NewEntityRow : IEntityIdentifierRow
        {
            public string SaveButtonLabel => "Add";

            public bool SaveButtonActive => true;

            public string Identifier { get; set; } = string.Empty;

            public string Scheme { get; set; } = string.Empty;

            /// <summary>
            /// Default constructor which initializes Identifier and Scheme values according to given entityIdentifier.
            /// </summary>
            /// <param name="entityIdentifier">Can be null, Identifier or Scheme will be set to String.Empty if entityIdentifier is null</param>
            public NewEntityRow(IEntityIdentifier entityIdentifier)
            {
                if (entityIdentifier != null)
                {
                    Identifier = entityIdentifier.Identifier;
                    Scheme = entityIdentifier.Scheme;
                }
            }
        }

        /// <summary>
        /// Model for existing identifier.
        /// </summary>
        internal class ExistingEntityRow : IEntityIdentifierRow, IEquatable<IEntityIdentifier>
        {
            public readonly IEntityIdentifier CurrentEntityIdentifier;

            public ExistingEntityRow(IEntityIdentifier entityIdentifier)
            {
                CurrentEntityIdentifier = entityIdentifier;
                Identifier = entityIdentifier.Identifier;
                Scheme = entityIdentifier.Scheme;
            }

            public string SaveButtonLabel => "Save";

            /// <summary>
            /// Active only when both fields are non-empty and at least one differs from the stored
            /// identifier. The comparison is case-sensitive.
            /// </summary>
            public bool SaveButtonActive
            {
                get
                {
                    if (Identifier == CurrentEntityIdentifier.Identifier &&
                        Scheme == CurrentEntityIdentifier.Scheme ||
                        string.IsNullOrEmpty(Identifier) ||
                        string.IsNullOrEmpty(Scheme))
                        return false;
                    return true;
                }
            }

            public string Identifier { get; set; }

            public string Scheme { get; set; }

            /// <summary>
            /// Compares the edited Identifier and Scheme, not CurrentEntityIdentifier. A row with
            /// unsaved edits no longer equals its stored identifier.
            /// </summary>
            public bool Equals(IEntityIdentifier other)
            {
                if (other != null)
                {
                    if (Identifier == other.Identifier && Scheme == other.Scheme)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Interface for entity identifier model.
        /// </summary>
        internal interface IEntityIdentifierRow: IEntityIdentifier
        {
            bool SaveButtonActive { get; }

            /// <summary>
            /// Displayed at save button in identifier row. If for new identifier button should be 'Add' but for existing 'Save'.
            /// </summary>
            string SaveButtonLabel { get; }
        }
    }
}
