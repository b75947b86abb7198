using VELMELIN.Particles.Validation.Engine.Repositories;

namespace VELMELIN.Particles.Validation.Engine.Validators;

/// <summary>
/// Runs the rules that the repository gives and returns the stored results.
/// </summary>
public interface IValidator
{
    IValidationResultsRepository GetValidationResults(IValidationRulesRepository validationRulesRepository);
}
