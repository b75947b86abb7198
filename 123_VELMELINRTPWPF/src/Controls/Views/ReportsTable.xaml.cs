/*
 * Code-behind for the report tree. It stops tree items from scrolling themselves into view and
 * passes double-clicks to the view model's command.
 */
using System.Windows.Controls;
using System.Windows.Input;
using VELMELIN.RTP.WPF.Controls.ViewModels;
using System.Windows.Threading;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.RTP.WPF.Controls.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;

    public partial class ReportsTable
    {
        public ReportsTable()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// a workaround to this bug:
        /// https://stackoverflow.com/questions/23280169/programmatically-scroll-a-treeviewitem-into-view
        /// https://developercommunity.visualstudio.com/content/problem/176575/dev15-xamltreeview-requestbringintoview-event-has.html
        /// </summary>
        private void TreeViewItem_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Marking the request handled stops the tree from scrolling to an item when that item
            // is selected or focused.
            e.Handled = true;
        }

        private void TreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.DataContext is IReportsTableViewModel viewModel)
            {
                // The command receives the DataContext of the element that was actually clicked,
                // so its argument is whatever item lies under the pointer; nothing happens when
                // the DataContext is not an IReportsTableViewModel.
                viewModel.DoubleClickCommand.Execute((e.OriginalSource as FrameworkElement).DataContext);
            }
        }
    }
}
