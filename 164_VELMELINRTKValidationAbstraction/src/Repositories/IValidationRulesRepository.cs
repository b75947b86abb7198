using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.Validation.Abstraction.Models;
using System.Collections.Generic;

namespace VELMELIN.RTK.Validation.Abstraction.Repositories
{
    /// <summary>
    /// The rules of the validation database, their enabled settings and the reports that
    /// cross-report rules refer to.
    /// </summary>
    public interface IValidationRulesRepository
    {
        /// <summary>
        /// All rules, with their enabled settings.
        /// </summary>
        IEnumerable<IValidationRule> GetValidationRules();

        /// <summary>
        /// The rules of the module whose prerequisites passed for the instance, or that have none.
        /// </summary>
        IEnumerable<IValidationRule> GetValidationRules(string moduleCode, int instanceID);

        /// <summary>
        /// As for the module, for the rules of one table.
        /// </summary>
        IEnumerable<IValidationRule> GetValidationRules(string moduleCode, string tableCode, int instanceID);

        /// <summary>
        /// Stores the rule's enabled setting and returns the rule with it.
        /// </summary>
        IValidationRule UpdateIsEnabled(IValidationRule validationRule, bool newIsEnabledValue);

        /// <summary>
        /// Whether rules of the instance's module refer to other reports.
        /// </summary>
        bool HasCrossReportValidations(int instanceID);

        /// <summary>
        /// The report linked to the main instance under the indicator, or null.
        /// </summary>
        IReport GetReferencedReport(int mainInstanceID, string referenceIndicator);

        /// <summary>
        /// The reference indicators of the report's module, each with the report linked to it.
        /// </summary>
        IEnumerable<IReportValidationReferenceIndicator> GetReportValidationReferenceIndicators(IReport mainReport);

        /// <summary>
        /// The reports that may be linked to the main report under the indicator.
        /// </summary>
        IEnumerable<IReport> GetPossibleReferencedReports(IReport mainReport, IValidationReferenceIndicator referenceIndicator);

        /// <summary>
        /// Links the referenced report under the indicator; null removes the link.
        /// </summary>
        IReportValidationReferenceIndicator UpdateReportValidationReferenceIndicator(IReportValidationReferenceIndicator reportValidationReferenceIndicator, IReport referencedReport);
    }
}
