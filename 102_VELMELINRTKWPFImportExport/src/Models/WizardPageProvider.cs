using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using VELMELIN.RTK.WPF.ImportExport.Interfaces;

namespace VELMELIN.RTK.WPF.ImportExport.Models
{
    /// <summary>
    /// Navigation of a wizard. _allPages holds every page the wizard built, _selectedPages the ones
    /// shown, in order; a derived wizard adds or removes pages as the user's choices require.
    /// </summary>
    public abstract class WizardPageProvider : IWizardPageProvider
    {
        protected readonly List<IPageStructure> _allPages = new List<IPageStructure>();

        protected readonly List<IPageStructure> _selectedPages = new List<IPageStructure>();

        /// <summary>
        /// Index of the current page in _selectedPages.
        /// </summary>
        protected int currentIndex;

        private IPageStructure _currentPage;

        protected WizardPageProvider(Window wizardWindow)
        {
            WizardWindow = wizardWindow;
        }

        public Window WizardWindow { get; }

        public IPageStructure CurrentPage
        {
            get => _currentPage;
            private set
            {
                _currentPage = value;
                OnPropertyChanged(nameof(CurrentPage));
            }
        }

        public bool CanGoBack => currentIndex > 0;

        public bool CanGoNext => currentIndex < _selectedPages.Count - 1 && CurrentPage.PageViewModel.CanGoNext;

        /// <summary>
        /// Only from the last page shown, so no chosen page is skipped.
        /// </summary>
        public bool CanFinish => currentIndex == _selectedPages.Count - 1 && CurrentPage.PageViewModel.CanFinish;

        public abstract string TitleString { get; }

        public abstract string FinishButtonString { get; }

        public abstract string CancelButtonString { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void GoBack() => SetCurrentPage(_selectedPages.ElementAt(currentIndex - 1));

        public virtual void GoNext() => SetCurrentPage(_selectedPages.ElementAt(currentIndex + 1));

        public abstract void Cancel();

        public abstract void Finish();

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Shows the page, telling its view model before and after.
        /// </summary>
        protected void SetCurrentPage(IPageStructure page)
        {
            (page.PageViewModel as IPageNotifications)?.PageWillAppear();
            currentIndex = _selectedPages.IndexOf(page);
            CurrentPage = page;
            (page.PageViewModel as IPageNotifications)?.PageDidAppear();
        }

        protected IPageStructure PageForViewModel(IPageViewModel pageViewModel) =>
            _allPages.Single(page => page.PageViewModel == pageViewModel);

        protected T GetPageViewModel<T>() => _allPages.Select(page => page.PageViewModel).OfType<T>().Single();

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
