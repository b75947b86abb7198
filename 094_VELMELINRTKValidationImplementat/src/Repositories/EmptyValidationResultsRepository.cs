using VELMELIN.RTK.Validation.Abstraction.Models;
using VELMELIN.RTK.Validation.Abstraction.Repositories;
using VELMELIN.RTK.Validation.Implementation.Models;
using System.Collections.Generic;

namespace VELMELIN.RTK.Validation.Implementation.Repositories
{
    /// <summary>
    /// Represents a validation results repository
    /// </summary>
    public class EmptyValidationResultsRepository : IValidationResultsRepository
    {
        /// <summary>
        /// One instance serves both passed and failed results because it holds no state.
        /// </summary>
        private readonly IResultRepository _emptyResultRepository;

        /// <summary>
        /// Constructor of the class
        /// </summary>
        public EmptyValidationResultsRepository()
        {
            _emptyResultRepository = new EmptyResultRepository();
        }

        /// <summary>
        /// Failed results repository
        /// </summary>
        public IResultRepository FailedResultsRepository => _emptyResultRepository;

        /// <summary>
        /// Passed results repository
        /// </summary>
        public IResultRepository PassedResultsRepository => _emptyResultRepository;

        /// <summary>
        /// Class representing an empty repository
        /// </summary>
        public class EmptyResultRepository : IResultRepository
        {
            /// <summary>
            /// Indicator of whether there are results
            /// </summary>
            public bool HasResults => false;

            /// <summary>
            /// Type of the repository
            /// </summary>
            public ResultType ResultType => ResultType.Ignored;

            /// <summary>
            /// Returns a filtered page of the repository
            /// </summary>
            /// <param name="filteringValue"></param>
            /// <param name="page"></param>
            /// <returns></returns>
            public IValidationResultsPage FilterResults(string filteringValue, int page)
            {
                // Any filter and page number give the same result: a new, empty list with both
                // numeric arguments zero.
                return new ValidationResultsPage(new List<IValidationResult>(), 0, 0);
            }

            /// <summary>
            /// Returns a non-filtered page of the repository
            /// </summary>
            /// <param name="page"></param>
            /// <returns></returns>
            public IValidationResultsPage GetResults(int page)
            {
                // The page argument is ignored, and the result matches FilterResults.
                return new ValidationResultsPage(new List<IValidationResult>(), 0, 0);
            }
        }
    }
}
