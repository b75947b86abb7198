using VELMELIN.DPM.DTO.Model.Reporting;

namespace VELMELIN.Particles.ReportRepository
{

    /// <summary>
    /// Represents a repository for managing reports in the VELMELIN system.
    /// </summary>
    public interface IReportRepository
    {

        #region CRUD

        /// <summary>
        /// Creates and saves a new report.
        /// </summary>
        /// <param name="report">The report to be created.</param>
        /// <returns>The newly created report.</returns>
        IReport CreateNewReport(IReport report);

        /// <summary>
        /// Creates and saves a new report based on a draft.
        /// </summary>
        /// <param name="draftReport">The draft of the report to be created.</param>
        void CreateNewReport(IDraftReport draftReport);

        /// <summary>
        /// Deletes an existing report.
        /// </summary>
        /// <param name="report">The report to be deleted.</param>
        /// <returns>The deleted report.</returns>
        IReport DeleteReport(IReport report);

        /// <summary>
        /// Updates an existing report.
        /// </summary>
        /// <param name="report">The report to be updated.</param>
        /// <returns>The updated report.</returns>
        IReport UpdateReport(IReport report);

        #endregion



        #region Getters

        /// <summary>
        /// Retrieves all reports.
        /// </summary>
        IEnumerable<IReport> GetAllReports();

        /// <summary>
        /// Retrieves a report using its identifier.
        /// </summary>
        /// <param name="instanceId">The instance ID of the report.</param>
        IReport GetReportById(int instanceId);

        #endregion

    }

}
