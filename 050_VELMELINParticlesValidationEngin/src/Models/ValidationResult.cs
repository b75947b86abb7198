/*
 * One evaluated rule outcome, holding numeric sides, their raw objects, and its position, scope,
 * context and rule.
 */
using System.Runtime.CompilerServices;

namespace VELMELIN.Particles.Validation.Engine.Models;

public record ValidationResult(
    string Formula,
    string Expression,
    int InstanceID,
    double? LeftSide,
    double? RightSide,
    int EvaluationIndex,
    string Scope,
    string Context,
    IValidationRule ValidationRule,
    object? LeftSideObject,
    object? RightSideObject) : IValidationResult
{
    /// <summary>
    /// These take their constructor values and remain init-only, so they change only through
    /// initializers or with-expressions.
    /// </summary>
    public object? LeftSideObject { get; init; } = LeftSideObject;
    public object? RightSideObject { get; init; } = RightSideObject;
    public int EvaluationIndex { get; init; } = EvaluationIndex;
    public string Scope { get; init; } = Scope;
    public string Context { get; init; } = Context;
    public IValidationRule ValidationRule { get; init; } = ValidationRule;
}
