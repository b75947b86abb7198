using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.Validation.Abstraction.Models;

namespace VELMELIN.RTK.Validation.Implementation.Models
{
    /// <summary>
    /// This class represents the relationship between 2 reports and a specfic reference indicator.
    /// </summary>
    public class ReportVaidationReferenceIndicator : IReportValidationReferenceIndicator
    {
        /// <summary>
        /// The constructor that creates a relationship between a main report, the referenced report and the reference indicator that ties them together.
        /// </summary>
        /// <param name="referenceIndicator">The reference indicator that ties the reports together.</param>
        /// <param name="mainReport">The main report.</param>
        /// <param name="referencedReport">The report referenced in the main report.</param>
        public ReportVaidationReferenceIndicator(IValidationReferenceIndicator referenceIndicator, IReport mainReport, IReport referencedReport)
        {
            // Values are stored without null checks.
            ReferenceIndicator = referenceIndicator;
            MainReport = mainReport;
            ReferencedReport = referencedReport;
        }

        /// <summary>
        /// The reference indicator that ties the reports together.
        /// </summary>
        public IValidationReferenceIndicator ReferenceIndicator { get; }

        /// <summary>
        /// The main report.
        /// </summary>
        public IReport MainReport { get; }

        /// <summary>
        /// The report referenced in the main report.
        /// </summary>
        public IReport ReferencedReport { get; }

        public override string ToString()
        {
            // ReferencedReport may be null and then prints as nothing. Trim drops the trailing
            // space, so instance 5 with key X and no referenced report gives "5 -> X ->".
            // MainReport and ReferenceIndicator must be set, or this throws.
            return $"{MainReport.InstanceID} -> {ReferenceIndicator.ToString()} -> {ReferencedReport?.InstanceID}".Trim();
        }
    }
}
