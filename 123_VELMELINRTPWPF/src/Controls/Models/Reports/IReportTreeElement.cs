/*
 * Node of a report tree for binding. It holds its parent and children, expansion, selection, error
 * and visibility state, and a filter string. OnPropertyChanged lets callers raise notifications.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace VELMELIN.RTP.WPF.Controls.Models.Reports
{
    public interface IReportTreeElement : INotifyPropertyChanged
    {
        bool HasError { get; }
        bool IsExpanded { get; set; }
        bool IsSelected { get; set; }
        string FilterString { get; }
        IEnumerable<IReportTreeElement> Children { get; }
        IReportTreeElement Parent { get; set; }
        /// <summary>
        /// A WPF Visibility value rather than a bool, so a control can bind to it directly.
        /// </summary>
        Visibility IsVisible { get; set; }
        string VisibleChildren { get; }

        void OnPropertyChanged(string name);
    }
}
