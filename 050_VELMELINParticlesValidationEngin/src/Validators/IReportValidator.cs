namespace VELMELIN.Particles.Validation.Engine.Validators;

/// <summary>
/// Validates a whole report.
/// </summary>
public interface IReportValidator : IValidator
{
}
