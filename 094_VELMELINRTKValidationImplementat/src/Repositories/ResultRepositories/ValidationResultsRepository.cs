/*
 * Splits one instance's validation results into passed and failed views: it builds two
 * BaseResultRepository objects that share the database, page size, instance ID and rule lookup,
 * and that differ only in the result flag each is given.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.Validation.Abstraction.Models;
using VELMELIN.RTK.Validation.Abstraction.Repositories;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.Validation.Implementation.Repositories.ResultRepositories
{
    public class ValidationResultsRepository : IValidationResultsRepository
    {
        private const int FAILED_RESULT = 0;
        private const int PASSED_RESULT = 1;

        private readonly BaseResultRepository _passedResultRepository;
        private readonly BaseResultRepository _failedResultRepository;

        public ValidationResultsRepository(IDatabase database, int pageSize, int instanceID, IEnumerable<IValidationRule> validationRules)
        {
            // Rules are keyed by Code, and ToDictionary throws on a duplicate or null Code, so
            // every rule passed in must have a distinct, non-null code.
            var validationRulesDictionary = validationRules.ToDictionary(x => x.Code, x => x);
            _passedResultRepository = new BaseResultRepository(pageSize, PASSED_RESULT, instanceID, validationRulesDictionary, database);
            _failedResultRepository = new BaseResultRepository(pageSize, FAILED_RESULT, instanceID, validationRulesDictionary, database);
        }

        public IResultRepository FailedResultsRepository => _failedResultRepository;

        public IResultRepository PassedResultsRepository => _passedResultRepository;
    }
}
