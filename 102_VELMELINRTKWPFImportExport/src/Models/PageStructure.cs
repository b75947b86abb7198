using System;
using System.Windows.Controls;
using VELMELIN.RTK.WPF.ImportExport.Interfaces;

namespace VELMELIN.RTK.WPF.ImportExport.Models
{
    /// <summary>
    /// A wizard page and its view model. The page is built the first time it is asked for, with the
    /// view model as its data context.
    /// </summary>
    public class PageStructure : IPageStructure
    {
        private readonly Type _pageType;
        private Page _page;

        public PageStructure(IPageViewModel pageViewModel, Type pageType)
        {
            PageViewModel = pageViewModel;
            _pageType = pageType;
        }

        public Page Page => _page ??= CreatePage();

        public IPageViewModel PageViewModel { get; }

        private Page CreatePage()
        {
            var page = (Page)Activator.CreateInstance(_pageType);
            page.DataContext = PageViewModel;
            return page;
        }
    }
}
