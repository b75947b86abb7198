/*
 * One page of validation results with its page number and page count.
 */
using System.Runtime.CompilerServices;

namespace VELMELIN.Particles.Validation.Engine.Models
{
    record ValidationResultsPage(
        IEnumerable<IValidationResult> ValidationResults,
        int PageNumber,
        int PageCount) : IValidationResultsPage
    {
        /// <summary>
        /// Shared empty page with zero for both numbers.
        /// </summary>
        internal static ValidationResultsPage EmptyValidationResultPage { get; } = new ValidationResultsPage(Enumerable.Empty<IValidationResult>(),0,0);
    }
}
