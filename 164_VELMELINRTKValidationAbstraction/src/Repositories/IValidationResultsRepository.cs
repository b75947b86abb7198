namespace VELMELIN.RTK.Validation.Abstraction.Repositories
{
    /// <summary>
    /// The results of one validation run, failed and passed.
    /// </summary>
    public interface IValidationResultsRepository
    {
        IResultRepository FailedResultsRepository { get; }

        IResultRepository PassedResultsRepository { get; }
    }
}
