/*
 * View model contract for a list of reports. It exposes the reports, a search string and a
 * double-click command. Callers can replace the whole list; insert, update or delete single report
 * instances; and set or clear validation errors.
 */
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTP.WPF.Controls.Models.Reports;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;

namespace VELMELIN.RTP.WPF.Controls.ViewModels
{
    interface IReportsTableViewModel : INotifyPropertyChanged
    {
        ICommand DoubleClickCommand { get; set; }

        ObservableCollection<ITableReport> Reports { get; }

        string SearchString { get; set; }

        void ClearValidationErrors();

        void ClearReportList();

        void DeleteReportInstance(IReport deletedReport);

        void InsertReportInstance(IReport insertedReport);

        /// <summary>
        /// Errors are given for one report as the set of tables they concern.
        /// </summary>
        void SetValidationErrors(IReport report, IEnumerable<ITable> tables);

        void UpdateReportInstance(IReport updatedReport);

        void UpdateReportsList(IEnumerable<IReport> newReports);
    }
}
