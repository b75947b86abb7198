using VELMELIN.DPM.DTO.Model.Reporting;
using VELMELIN.DPM.DTO.Repository;

namespace VELMELIN.Particles.ReportRepository
{

    /// <summary>
    /// Represents a draft report in the VELMELIN system.<br />
    /// This interface extends the <see cref="IReport"/> interface and implements the concept of a draft report, meaning 
    /// it is not associated with an instance ID. This is set when the report is created with <see cref="IReportRepository.CreateNewReport"/>.
    /// </summary>
    public interface IDraftReport : IReport
    {

        /// <summary>
        /// Sets the instance ID of the draft report and promotes it to a valid report.
        /// </summary>
        /// <param name="instanceId">The instance ID of the report.</param>
        void SetInstanceId(int instanceId);

    }

}
