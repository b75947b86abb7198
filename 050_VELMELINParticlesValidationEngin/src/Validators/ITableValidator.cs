namespace VELMELIN.Particles.Validation.Engine.Validators;

/// <summary>
/// Validates one table of a report.
/// </summary>
public interface ITableValidator : IValidator
{
}
