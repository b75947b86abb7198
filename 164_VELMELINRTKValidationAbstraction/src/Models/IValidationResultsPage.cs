using System.Collections.Generic;

namespace VELMELIN.RTK.Validation.Abstraction.Models
{
    /// <summary>
    /// One page of stored results; PageNumber counts from 0.
    /// </summary>
    public interface IValidationResultsPage
    {
        IEnumerable<IValidationResult> ValidationResults { get; }

        int PageNumber { get; }

        int PageCount { get; }
    }
}
