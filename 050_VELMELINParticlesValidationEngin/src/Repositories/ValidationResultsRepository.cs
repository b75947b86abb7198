/*
 * Pairs passed and failed result repositories that share the connection, page size, instance ID,
 * origin table code, schema and one dictionary of rules keyed by code.
 */
using System.Data;
using VELMELIN.Particles.Validation.Engine.Models;

namespace VELMELIN.Particles.Validation.Engine.Repositories;

public sealed class ValidationResultsRepository : IValidationResultsRepository
{
    public ValidationResultsRepository(IDbConnection database, int pageSize, int instanceID, string tableCode, IEnumerable<IValidationRule> validationRules) : this(database, pageSize, instanceID, tableCode, validationRules, string.Empty)
    {
    }

    public ValidationResultsRepository(IDbConnection database, int pageSize, int instanceID, string tableCode, IEnumerable<IValidationRule> validationRules, string validationResultsSchema)
    {
        // ToDictionary throws on duplicate rule codes; the dictionary lets each stored result find
        // its rule by code.
        var validationRulesDictionary = validationRules.ToDictionary(x => x.Code, x => x);
        PassedResultsRepository = new ResultRepository(pageSize, ResultType.Passed, instanceID, tableCode, validationRulesDictionary, database, validationResultsSchema);
        FailedResultsRepository = new ResultRepository(pageSize, ResultType.Failed, instanceID, tableCode, validationRulesDictionary, database, validationResultsSchema);
    }

    public IResultRepository FailedResultsRepository { get; }
    public IResultRepository PassedResultsRepository { get; }
}
