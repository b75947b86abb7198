/*
 * Base for search-box view models. Both helpers take an ignored parameter so they fit command
 * delegates, and clearing goes through the overridable SearchString setter.
 */
using GalaSoft.MvvmLight.Command;
using VELMELIN.RTP.WPF.Controls.ViewModels;
namespace VELMELIN.RTP.WPF.Helpers
{
    public abstract class SearchTextCleaner
    {
        protected string _searchString;

        public virtual string SearchString { get; set; }

        protected bool IsAnyCharInSearchBar(object parameter) => !string.IsNullOrEmpty(SearchString);
        
        protected void ClearSearchBar(object parameter)
        {
            SearchString = string.Empty;
        }

    }
}
