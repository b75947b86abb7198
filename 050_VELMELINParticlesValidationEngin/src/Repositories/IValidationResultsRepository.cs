namespace VELMELIN.Particles.Validation.Engine.Repositories;

/// <summary>
/// The results of one validation run, failed and passed.
/// </summary>
public interface IValidationResultsRepository
{
    IResultRepository FailedResultsRepository { get; }
    IResultRepository PassedResultsRepository { get; }
}
