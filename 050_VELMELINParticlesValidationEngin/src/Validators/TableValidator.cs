/*
 * Validates one table of a report: the rules come from the table-level GetValidationRules, and
 * results are keyed by the table code serialized to JSON, so they are cleared and read apart from
 * report-wide results and from other tables of the same instance.
 */
using System.Data;
using System.Text.Json;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.Particles.ReportRepository;
using VELMELIN.Particles.Validation.Engine.Models;
using VELMELIN.Particles.Validation.Engine.Repositories;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.Validation.Engine.Validators;

public class TableValidator : Validator, ITableValidator
{
    private readonly IReport _report;
    private readonly TableCode _tableCode;

    public TableValidator(IReport report, TableCode tableCode, IDbConnection database, ILogger<TableValidator> logger) :
        this(report, tableCode, string.Empty, database, logger)
    {
    }

    public TableValidator(IReport report, TableCode tableCode, string schema, IDbConnection database, ILogger<TableValidator> logger) :
        base(report.InstanceId, schema, database, logger)
    {
        _report = report;
        // Set after the base constructor has run; the base's database preparation never reads
        // OriginTableCode, so this order holds.
        OriginTableCode = JsonSerializer.Serialize(tableCode);
        _tableCode = tableCode;
    }

    protected override string OriginTableCode { get; }

    protected override IEnumerable<IValidationRule> GetValidationRulesToExecute(IValidationRulesRepository validationRuleRepository)
    {
        return validationRuleRepository.GetValidationRules(_report, _tableCode);
    }
}
