/*
 * Immutable validation rule with its code, message, severity, enabled and default-enabled flags,
 * tables and query.
 */
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using System.Runtime.CompilerServices;

namespace VELMELIN.Particles.Validation.Engine.Models
{
    public record ValidationRule(
        string Code,
        string ErrorMessage,
        string Severity,
        bool IsEnabled,
        bool DefaultIsEnabled,
        IEnumerable<ITable> Tables,
        string Query) : IValidationRule
    {
        public bool DefaultIsEnabled { get; init; } = DefaultIsEnabled;
    }
}
