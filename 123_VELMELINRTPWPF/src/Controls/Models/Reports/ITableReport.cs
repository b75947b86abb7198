using System.Collections.ObjectModel;
using System.Windows.Controls;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.RTP.WPF.Controls.Models.Reports
{
    /// <summary>
    /// A report as the root of the report tree, with the items of its context menu.
    /// </summary>
    public interface ITableReport : IReport, IReportTreeElement
    {
        ObservableCollection<MenuItem> MenuItems { get; set; }
    }
}
