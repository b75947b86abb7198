/*
 * Null-object results repository: one shared instance whose failed and passed sides are both the
 * shared empty result repository, so neither yields results.
 */
namespace VELMELIN.Particles.Validation.Engine.Repositories;

public sealed class EmptyValidationResultsRepository : IValidationResultsRepository
{
    private EmptyValidationResultsRepository()
    {
    }

    public static EmptyValidationResultsRepository Instance { get; } = new();

    public IResultRepository FailedResultsRepository => EmptyResultRepository.Instance;

    public IResultRepository PassedResultsRepository => EmptyResultRepository.Instance;
}
