using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.FilingIndicatorRepository
{
    /// <summary>
    /// Marks whether a table must be reported and whether it has been filled for one report.
    /// </summary>
    public interface IFilingIndicator
    {
        /// <summary>
        ///     Got to be reported in a <see cref="IReport" />
        /// </summary>
        bool IsReported { get; }

        /// <summary>
        ///     Got to be filled in a <see cref="IReport" />
        /// </summary>
        bool IsFiled { get; }

        ITable Table { get; }

        IReport Report { get; }
    }
}
