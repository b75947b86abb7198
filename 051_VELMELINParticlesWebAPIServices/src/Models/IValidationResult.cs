/*
 * One evaluated validation rule: its code, pass or fail flag and severity, its formula and
 * expression, the left and right sides as numbers and as objects along with their difference, plus
 * scope, context and an error message.
 */
namespace VELMELIN.Particles.WebAPI.Services.Models
{
    public interface IValidationResult
    {
        string Code { get; }

        bool Result { get; }

        string Severity { get; }

        string? Formula { get; }

        string? ParsableFormula { get; }

        string? Expression { get; }

        double? LeftSide { get; }

        double? RightSide { get; }

        double? Difference { get; }

        object? RightSideObject { get; }

        object? LeftSideObject { get; }

        string? Scope { get; }

        string? Context { get; }

        string? ParsableContext { get; }

        string? ErrorMessage { get; }
    }
}
