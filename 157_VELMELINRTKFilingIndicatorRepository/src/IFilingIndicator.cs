using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.FilingIndicatorRepository
{
    /// <summary>
    /// The filing indicator of one table of a report.
    /// </summary>
    public interface IFilingIndicator
    {
        string XBRLFilingIndicator { get; }

        bool IsReported { get; }

        bool IsFiled { get; }

        ITable Table { get; }
    }
}
