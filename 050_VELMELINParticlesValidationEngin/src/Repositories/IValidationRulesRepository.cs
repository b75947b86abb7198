using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.Particles.ReportRepository;
using VELMELIN.Particles.Validation.Engine.Models;

namespace VELMELIN.Particles.Validation.Engine.Repositories;

/// <summary>
/// The rules of the validation database, their enabled settings and the reports that cross-report
/// rules refer to.
/// </summary>
public interface IValidationRulesRepository
{
    /// <summary>
    /// All rules, with their enabled settings.
    /// </summary>
    IEnumerable<IValidationRule> GetValidationRules();

    /// <summary>
    /// The rules of the report's module whose prerequisites passed for the report, or that have none.
    /// </summary>
    IEnumerable<IValidationRule> GetValidationRules(IReport report);

    /// <summary>
    /// As for the report, for the rules of one table.
    /// </summary>
    IEnumerable<IValidationRule> GetValidationRules(IReport report, TableCode tableCode);

    /// <summary>
    /// Stores the rule's enabled setting and returns the rule with it.
    /// </summary>
    IValidationRule UpdateIsEnabled(IValidationRule validationRule, bool newIsEnabledValue);

    /// <summary>
    /// Whether rules of the report's module refer to other reports.
    /// </summary>
    bool HasCrossReportValidations(IReport report);

    /// <summary>
    /// The report linked to the main report under the indicator, or null.
    /// </summary>
    IReport GetReferencedReport(IReport mainReport, IReferenceIndicator referenceIndicator);

    /// <summary>
    /// The reference indicators of the report's module, each with the report linked to it.
    /// </summary>
    IEnumerable<IReportReferenceIndicator> GetReportValidationReferenceIndicators(IReport mainReport);

    /// <summary>
    /// Links the referenced report under the indicator; null removes the link.
    /// </summary>
    IReportReferenceIndicator UpdateReportValidationReferenceIndicator(IReportReferenceIndicator reportValidationReferenceIndicator, IReport referencedReport);

    /// <summary>
    /// The reports that may be linked to the main report under the indicator.
    /// </summary>
    IEnumerable<IReport> GetPossibleReferencedReports(IReport mainReport, IReferenceIndicator referenceIndicator);
}
