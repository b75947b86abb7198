using VELMELIN.RTK.Validation.Abstraction.Repositories;

namespace VELMELIN.RTK.Validation.Abstraction.Validators
{
    /// <summary>
    /// Runs the rules that the repository gives and returns the stored results.
    /// </summary>
    public interface IValidator
    {
        IValidationResultsRepository GetValidationResults(IValidationRulesRepository validationRulesRepository);
    }
}
