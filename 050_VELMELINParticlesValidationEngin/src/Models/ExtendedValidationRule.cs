/*
 * Wraps an existing validation rule and replaces only its enabled flag and severity. Code,
 * message, query, tables and default-enabled state are read from the wrapped rule.
 */
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using System.Runtime.CompilerServices;

namespace VELMELIN.Particles.Validation.Engine.Models;

public record ExtendedValidationRule : IValidationRule
{
    private readonly IValidationRule _validationRule;

    public ExtendedValidationRule(IValidationRule validationRule, bool isEnabled, string severity)
    {
        _validationRule = validationRule;
        IsEnabled = isEnabled;
        Severity = severity;
    }

    public string Severity { get; }
    public string ErrorMessage => _validationRule.ErrorMessage;
    public string Query => _validationRule.Query;
    public string Code => _validationRule.Code;
    public bool IsEnabled { get; }
    public IEnumerable<ITable> Tables => _validationRule.Tables;

    /// <summary>
    /// This still comes from the wrapped rule, so it may differ from IsEnabled.
    /// </summary>
    public bool DefaultIsEnabled => _validationRule.DefaultIsEnabled;
}
