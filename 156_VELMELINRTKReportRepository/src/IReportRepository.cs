using System.Collections.Generic;

namespace VELMELIN.RTK.ReportRepository
{
    /// <summary>
    /// Lists, creates, updates and deletes the reports of a container.
    /// </summary>
    public interface IReportRepository
    {
        /// <summary>
        /// Returns the stored report, carrying its new InstanceID.
        /// </summary>
        IReport CreateNewReport(IReport report);

        IReport DeleteReport(IReport report);

        IReport UpdateReport(IReport report);

        IEnumerable<IReport> GetAllReports();
    }
}
