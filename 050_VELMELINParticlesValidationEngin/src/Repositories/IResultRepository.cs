using VELMELIN.Particles.Validation.Engine.Models;

namespace VELMELIN.Particles.Validation.Engine.Repositories;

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
