using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.RTK.Validation.Abstraction.Models
{
    /// <summary>
    /// The report that a report's cross-report rules read under a reference indicator; null while
    /// none is linked.
    /// </summary>
    public interface IReportValidationReferenceIndicator
    {
        IValidationReferenceIndicator ReferenceIndicator { get; }

        IReport MainReport { get; }

        IReport ReferencedReport { get; }
    }
}
