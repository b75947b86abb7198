/*
 * Adds to a report the state a view binds to: an invalid flag, selection and a module label, with
 * change notification.
 */
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.ReportRepository;
using System.ComponentModel;

namespace VELMELIN.RTP.WPF.Controls.Models
{
    interface IExtendedReport : IReport, INotifyPropertyChanged
    {
        bool IsReportInvalid { get; }
        bool IsSelected { get; }
        string ModuleLabel { get; }
    }
}
