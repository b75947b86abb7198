using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.Validation.Abstraction.Models;

namespace VELMELIN.RTK.Validation.Implementation.Models
{
    /// <summary>
    /// This class extends the base IReportValidationReferenceIndicator to include the report referenced in the main report.
    /// </summary>
    public class ExtendedReportVaidationReferenceIndicator : IReportValidationReferenceIndicator
    {
        /// <summary>
        /// Supplies ReferenceIndicator and MainReport. Its own ReferencedReport is never read; the
        /// one passed to the constructor replaces it.
        /// </summary>
        private readonly IReportValidationReferenceIndicator _reportValidationReferenceIndicator;

        /// <summary>
        /// The constructor that extends a reference indicator,main report with an additional IReport that is the actually referenced report.
        /// </summary>
        /// <param name="reportValidationReferenceIndicator">The indicator that references another report, and is located in a main report.</param>
        /// <param name="referencedReport">The report that is referenced from main report using the report validation reference indicator.</param>
        public ExtendedReportVaidationReferenceIndicator(IReportValidationReferenceIndicator reportValidationReferenceIndicator, IReport referencedReport)
        {
            _reportValidationReferenceIndicator = reportValidationReferenceIndicator;
            ReferencedReport = referencedReport;
        }

        /// <summary>
        /// The reference indicator that defines how the main report references another report.
        /// </summary>
        public IValidationReferenceIndicator ReferenceIndicator => _reportValidationReferenceIndicator.ReferenceIndicator;

        /// <summary>
        /// The main report.
        /// </summary>
        public IReport MainReport => _reportValidationReferenceIndicator.MainReport;

        /// <summary>
        /// The report referenced in the main report.
        /// </summary>
        public IReport ReferencedReport { get; }

        public override string ToString()
        {
            // Same text format as ReportVaidationReferenceIndicator, so both kinds print alike. A
            // null ReferencedReport prints as nothing and the trailing space is trimmed, e.g. "5
            // -> X ->". The wrapped indicator must not be null, or this throws.
            return $"{MainReport.InstanceID} -> {ReferenceIndicator.ToString()} -> {ReferencedReport?.InstanceID}".Trim();
        }
    }
}
