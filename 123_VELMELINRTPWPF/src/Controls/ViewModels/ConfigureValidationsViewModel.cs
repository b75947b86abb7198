/*
 * View model for a dialog that lists validation rules, each with an editable enabled flag, behind
 * a text filter. ReloadValidations loads the rules through the service locator and wraps each in a
 * ValidationModel. That model keeps its own copy of the flag, and the method builds a filtered
 * view over the models. It must run before SearchString is set, because the setter refreshes
 * Rules. Applying writes back only the flags that differ from the stored rule, then closes the
 * window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using VELMELIN.Particles.Validation.Engine.Models;
using VELMELIN.Particles.Validation.Engine.Repositories;
using VELMELIN.RTK.WPF.Utilities;
using VELMELIN.RTP.WPF.Helpers;
using GalaSoft.MvvmLight.Command;
using CommonServiceLocator;

namespace VELMELIN.RTP.WPF.Controls.ViewModels
{
    public class ConfigureValidationsViewModel : SearchTextCleaner, INotifyPropertyChanged
    {
        public RelayCommand<Window> ApplyValidationChanges { get; }

        public ObservableCollection<ValidationModel> Source { get; private set; }

        public ICollectionView Rules { get; private set; }

        public override string SearchString
        {
            get => _searchString;
            set
            {
                _searchString = value;
                FilterChanged();
                OnPropertyChanged(nameof(SearchString));
            }
        }

        public ICommand ClearFilterBarCommand { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        public ConfigureValidationsViewModel()
        {
            ApplyValidationChanges = new RelayCommand<Window>(ApplyChanges);
            ClearFilterBarCommand = new CommandHandler(ClearSearchBar, IsAnyCharInSearchBar);
        }

        /// <summary>
        /// Applies validation changes across the application.
        /// </summary>
        /// <param name="window"></param>
        private void ApplyChanges(Window window)
        {
            // The comparison is against the rule's stored flag. For example, a rule stored as
            // enabled but unchecked in the dialog is included and updated to false. The query is
            // evaluated lazily inside UpdateValidations.
            var validationRulesForUpdate = Source.Where(r => r.IsEnabled != r.Rule.IsEnabled);
            
            UpdateValidations(validationRulesForUpdate);
            window.Close();
        }

        internal void ReloadValidations()
        {
            // Source and Rules are replaced by new objects. Raising "Rules" below is what makes
            // bindings pick up the new view.
            Source = GetValidations();

            Rules = new CollectionViewSource { Source = Source }.View;
            Rules.Filter = item =>
            {
                ValidationModel model = item as ValidationModel;

                // The match is a case-insensitive substring test on the code or the error message,
                // and an empty search shows every rule. For example, "abc" matches code "ABC-1".
                return string.IsNullOrEmpty(SearchString)? true:model.Rule.Code.ToLower().Contains(SearchString.ToLower()) || model.Rule.ErrorMessage.ToLower().Contains(SearchString.ToLower());
            };
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Rules"));
        }


        private void FilterChanged()
        {
            Rules.Refresh();
        }

        /// <summary>
        /// Updates validations status in configuration file.
        /// </summary>
        /// <param name="validations">List of modified validation rules.</param>
        private void UpdateValidations(IEnumerable<ValidationModel> validations)
        {
            IValidationRulesRepository repository = ServiceLocator.Current.GetInstance<IValidationRulesRepository>();

            foreach (var validation in validations)
            {
                // Each changed rule is written separately, in the order of Source.
                repository.UpdateIsEnabled(validation.Rule, validation.IsEnabled);
            }
        }

        /// <summary>
        /// Gets validation rules from validation file.
        /// </summary> 
        /// <returns>Collection of validation rules.</returns>
        private ObservableCollection<ValidationModel> GetValidations()
        {
            IValidationRulesRepository repository = ServiceLocator.Current.GetInstance<IValidationRulesRepository>();

            return new ObservableCollection<ValidationModel>(repository.GetValidationRules().Select(r => new ValidationModel(r)));
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public class ValidationModel
        {
            internal ValidationModel(IValidationRule rule)
            {
                Rule = rule;
                // The flag is copied, so a checkbox edit leaves Rule unchanged until it is
                // applied.
                IsEnabled = rule.IsEnabled;
            }

            public IValidationRule Rule { get; }

            public bool IsEnabled { get; set; }
        }
    }
}
