using VELMELIN.RTK.Validation.Abstraction.Models;

namespace VELMELIN.RTK.Validation.Abstraction.Repositories
{
    /// <summary>
    /// The stored results of one kind, read page by page.
    /// </summary>
    public interface IResultRepository
    {
        bool HasResults { get; }

        ResultType ResultType { get; }

        IValidationResultsPage GetResults(int page);

        IValidationResultsPage FilterResults(string filteringValue, int page);
    }
}
