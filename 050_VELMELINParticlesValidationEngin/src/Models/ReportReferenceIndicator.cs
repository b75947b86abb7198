/*
 * Link from a main report through a reference indicator to a referenced report.
 */
using VELMELIN.Particles.ReportRepository;
using System.Runtime.CompilerServices;

namespace VELMELIN.Particles.Validation.Engine.Models
{
    public record ReportReferenceIndicator(
        IReferenceIndicator ReferenceIndicator,
        IReport MainReport,
        IReport ReferencedReport) : IReportReferenceIndicator
    {
        /// <summary>
        /// Copies the indicator and main report from an existing link but uses the given referenced
        /// report.
        /// </summary>
        public ReportReferenceIndicator(IReportReferenceIndicator reportReferenceIndicator, IReport referencedReport) : 
            this(reportReferenceIndicator.ReferenceIndicator, reportReferenceIndicator.MainReport, referencedReport) {}

        /// <summary>
        /// With a null referenced report this renders as "A -&gt; B -&gt;".
        /// </summary>
        public override string ToString() => $"{MainReport.Identifier} -> {ReferenceIndicator} -> {ReferencedReport?.Identifier}".Trim();
    }
}
