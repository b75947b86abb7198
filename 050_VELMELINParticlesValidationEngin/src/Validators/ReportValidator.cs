/*
 * Validates a whole report: the instance ID comes from the report, the rules from the report-level
 * GetValidationRules, and results are stored under the base class's default origin table code. An
 * empty schema leaves the results table name unqualified.
 */
using System.Data;
using VELMELIN.Particles.ReportRepository;
using VELMELIN.Particles.Validation.Engine.Models;
using VELMELIN.Particles.Validation.Engine.Repositories;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.Validation.Engine.Validators;

public class ReportValidator : Validator, IReportValidator
{
    private readonly IReport _report;

    public ReportValidator(IReport report, IDbConnection database, ILogger<ReportValidator> logger) :
        this(report, string.Empty, database, logger)
    {
    }

    public ReportValidator(IReport report, string schema, IDbConnection database, ILogger<ReportValidator> logger) :
        base(report.InstanceId, schema, database, logger)
    {
        _report = report;
    }

    protected override IEnumerable<IValidationRule> GetValidationRulesToExecute(IValidationRulesRepository validationRuleRepository)
    {
        return validationRuleRepository.GetValidationRules(_report);
    }
}
