using VELMELIN.RTK.Validation.Abstraction.Models;
using System.Collections.Generic;

namespace VELMELIN.RTK.Validation.Implementation.Models
{
    /// <summary>
    /// This class represents a page of validation results.
    /// </summary>
    class ValidationResultsPage : IValidationResultsPage
    {
        /// <summary>
        /// This constructor creates a page of validation results.
        /// </summary>
        /// <param name="validationResults">The validation results for this page.</param>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="pageCount">The total number of pages.</param>
        public ValidationResultsPage(IEnumerable<IValidationResult> validationResults, int pageNumber, int pageCount)
        {
            // The sequence is stored as given, not copied. If it is a deferred query, it runs
            // again on each enumeration, and later changes to the source show through.
            ValidationResults = validationResults;
            // No check ties the page number to the page count.
            PageNumber = pageNumber;
            PageCount = pageCount;
        }

        /// <summary>
        /// The validation results contained on this page.
        /// </summary>
        public IEnumerable<IValidationResult> ValidationResults { get; }

        /// <summary>
        /// The page number of this page.
        /// </summary>
        public int PageNumber { get; }

        /// <summary>
        /// The total number of pages.
        /// </summary>
        public int PageCount { get; }
    }
}
