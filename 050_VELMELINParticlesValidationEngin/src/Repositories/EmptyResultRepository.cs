/*
 * Null-object result repository: one shared instance that reports no results and an unknown result
 * type, and returns the empty results page for paging and filtering whatever the arguments.
 */
using VELMELIN.Particles.Validation.Engine.Models;

namespace VELMELIN.Particles.Validation.Engine.Repositories;

public sealed class EmptyResultRepository : IResultRepository
{
    private EmptyResultRepository()
    {
    }

    public static EmptyResultRepository Instance { get; } = new();

    public bool HasResults => false;
    public ResultType ResultType => ResultType.NaN;

    public IValidationResultsPage FilterResults(string filteringValue, int page) =>
        ValidationResultsPage.EmptyValidationResultPage;

    public IValidationResultsPage GetResults(int page) => ValidationResultsPage.EmptyValidationResultPage;
}
