using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.Validation.Engine.Models;

/// <summary>
/// The report that a report's cross-report rules read under a reference indicator; null while none
/// is linked.
/// </summary>
public interface IReportReferenceIndicator
{
    IReferenceIndicator ReferenceIndicator { get; }
    IReport MainReport { get; }
    IReport? ReferencedReport { get; }
}
