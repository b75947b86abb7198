/*
 * A validation rule with a code, a formula, an optional join, an error message and a severity, and
 * an enabled flag.
 */
namespace VELMELIN.Particles.WebAPI.Services.Models
{
    public interface IValidationRule
    {
        string Code { get; }

        string Formula { get; }

        string? Join { get; }

        string? ErrorMessage { get; }

        string? Severity { get; }

        bool IsEnabled { get; }
    }
}
