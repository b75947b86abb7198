/*
 * Base of the validators: it keeps a results table of rule outcomes keyed by instance ID and
 * origin table code, fills it by running rules, and returns a repository that pages it. The
 * constructor creates or widens that table and runs the prerequisite statements stored in
 * vPrerequisitesQuery, so a usable connection must be passed in. GetValidationResults deletes
 * earlier rows for this instance and table code, runs the enabled rules a subclass supplies inside
 * one transaction, inserts each returned row through one prepared parameterized command, and
 * commits. GetQuery fills each query's {0} with the schema prefix.
 */
using System.Data;
using VELMELIN.Particles.ProgressReporting;
using VELMELIN.Particles.Validation.Engine.Helpers;
using VELMELIN.Particles.Validation.Engine.Models;
using VELMELIN.Particles.Validation.Engine.Repositories;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.Validation.Engine.Validators;
public abstract class Validator : IValidator
{
    /// <summary>
    /// ResultRepository reads results back from this same name.
    /// </summary>
    internal const string ValidationResultsTable = "vValidationRuleResults";

    /// <summary>
    /// Page size handed to the results repository: 120 stored results give 3 pages.
    /// </summary>
    private const int ResultPageSize = 50;

    private readonly IDbConnection _databaseConnection;
    private readonly ILogger _logger;
    private readonly int _instanceId;
    private readonly string _schema;

    /// <summary>
    /// Database work runs here, before any derived constructor body, so it must not depend on
    /// subclass fields or overridden properties.
    /// </summary>
    protected Validator(int instanceID, string schema, IDbConnection database, ILogger logger)
    {
        _databaseConnection = database;
        _instanceId = instanceID;
        _schema = schema;
        _logger = logger;
        PrepareDatabase(database);
    }

    /// <summary>
    /// CREATE TABLE IF NOT EXISTS makes the first step repeatable; the two ALTERs add the origin
    /// columns to a results table created without them and use the discarding helper because ADD
    /// COLUMN fails on a table that already has them.
    /// </summary>
    private void PrepareDatabase(IDbConnection dbConnection)
    {
        DatabaseConnectionHelper
            .ExecuteNonQuery(_databaseConnection, GetQuery(Queries.CreateResultsTable));
        DatabaseConnectionHelper
            .ExecuteNonQueryDiscardException(_databaseConnection, GetQuery(Queries.AddInstanceIdColumn));
        DatabaseConnectionHelper
            .ExecuteNonQueryDiscardException(_databaseConnection, GetQuery(Queries.AddTableCodeColumn));

        using var command = dbConnection.CreateCommand();
        command.Prepare();
        // Prerequisite statements run one after another on the same command, in the order they
        // were stored.
        foreach (var query in GetPrerequisiteQueries(dbConnection))
        {
            command.CommandText = query;
            command.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Only the first column of the first row is read and split on newlines, dropping empty lines,
    /// so each line must be a whole statement: two statements separated by a blank line give two
    /// entries. No row gives none.
    /// </summary>
    private static IEnumerable<string> GetPrerequisiteQueries(IDbConnection dbConnection)
    {
        using var selectCommand = DatabaseConnectionHelper.CreateCommand(dbConnection, Queries.GetPrerequisites);
        using var reader = selectCommand.ExecuteReader();
        if (reader.Read())
        {
            return reader.GetString(0).Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }
        return Enumerable.Empty<string>();
    }

    /// <summary>
    /// Subclasses pick the rules; GetValidationResults drops the disabled ones.
    /// </summary>
    protected abstract IEnumerable<IValidationRule> GetValidationRulesToExecute(IValidationRulesRepository validationRuleRepository);

    /// <summary>
    /// The value keys the delete, the inserts and the repository's reads, so different table codes
    /// for one instance keep separate results.
    /// </summary>
    protected virtual string OriginTableCode { get; } = "_";

    public IValidationResultsRepository GetValidationResults(IValidationRulesRepository validationRulesRepository)
    {
        // Clearing happens outside the transaction and before the enabled check, so earlier
        // results are removed even when no rule runs.
        ClearResultsTable();
        var validationRules =
            GetValidationRulesToExecute(validationRulesRepository).Where(x => x.IsEnabled).ToList();
        // Progress counter: with 4 rules the loop reports 1 of 4 through 4 of 4, then a completed
        // 4 of 4.
        var current = 1;
        if (validationRules.Any())
        {
            using var transaction = _databaseConnection.BeginTransaction();
            // One select command serves all rules; only its text changes, and its INSTANCE
            // parameter gives each rule query the instance ID.
            using (var selectCommand = DatabaseConnectionHelper
                        .AddParameter(_databaseConnection.CreateCommand(), Parameters.ValidationRuleInstance, _instanceId))
            {
                selectCommand.Transaction = transaction;
                selectCommand.Prepare();
                using (var insertCommand = DatabaseConnectionHelper.CreateCommand(_databaseConnection, GetQuery(Queries.InsertIntoResults)))
                {
                    // Instance ID and table code are set once for every insert; the other eight
                    // values are set per row.
                    var parameters = GetResultParameters(insertCommand);
                    parameters[Parameters.InstanceId].Value = _instanceId;
                    parameters[Parameters.TableCode].Value = OriginTableCode;
                    insertCommand.Transaction = transaction;
                    insertCommand.Prepare();
                    foreach (var validationRule in validationRules)
                    {
                        _logger.LogProgressIfEnabled(() => new CountProgress(current, validationRules.Count, Status.InProgress, "Executing validation rules."));
                        try
                        {
                            // A rule query must return at least seven columns in this order:
                            // result, expression, formula, left, right, scope and context.
                            selectCommand.CommandText = validationRule.Query;
                            using var validationReader = selectCommand.ExecuteReader();
                            while (validationReader.Read())
                            {
                                parameters[Parameters.ValidationCode].Value = validationRule.Code;
                                parameters[Parameters.Result].Value = validationReader[0];
                                parameters[Parameters.Expression].Value = validationReader[1];
                                parameters[Parameters.Formula].Value = validationReader[2];
                                parameters[Parameters.Left].Value = validationReader[3];
                                parameters[Parameters.Right].Value = validationReader[4];
                                parameters[Parameters.Scope].Value = validationReader[5];
                                parameters[Parameters.Context].Value = validationReader[6];
                                insertCommand.ExecuteNonQuery();
                            }
                        }
                        catch (Exception e)
                        {
                            if (_logger.IsEnabled(LogLevel.Warning))
                                _logger.LogWarning(e, "Error while executing rule {validationRuleCode}", validationRule.Code);
                        }
                        current++;
                    }
                    _logger.LogProgressIfEnabled(() => new CountProgress(validationRules.Count, validationRules.Count, Status.Completed, "Executing validation rules."));
                    _logger.LogProgressIfEnabled(() => new Progress(Status.InProgress, "Saving validation results."));
                    // All rows from the run are saved by this single commit, after every rule has
                    // run.
                    transaction.Commit();
                    _logger.LogProgressIfEnabled(() => new Progress(Status.Completed, "Saving validation results."));
                }
            }
        }
        // Built over the enabled rules, which the repository uses to map each stored code back to
        // its rule.
        return new ValidationResultsRepository(_databaseConnection, ResultPageSize, _instanceId, OriginTableCode, validationRules);
    }

    /// <summary>
    /// Deletes only the rows of this instance and origin table code.
    /// </summary>
    private void ClearResultsTable()
    {
        using var command = DatabaseConnectionHelper
            .AddParameter(DatabaseConnectionHelper.AddParameter(DatabaseConnectionHelper
                .CreateCommand(_databaseConnection,GetQuery(Queries.ClearResultsTable)),"@InstanceId",_instanceId), "@TableCode", OriginTableCode);
        command.ExecuteNonQuery();
    }

    /// <summary>
    /// Creates one parameter per name in ResultParameters, attaches it to the command and returns
    /// them keyed by name, so the loop sets values without searching the collection.
    /// </summary>
    private static IReadOnlyDictionary<string, IDbDataParameter> GetResultParameters(IDbCommand command)
    {
        var parameters = new Dictionary<string, IDbDataParameter>(Validator.Parameters.ResultParameters.Count);
        foreach (var parameter in Validator.Parameters.ResultParameters)
        {
            var p = command.CreateParameter();
            p.ParameterName = parameter;
            command.Parameters.Add(p);
            parameters.Add(parameter, p);
        }
        return parameters;
    }

    /// <summary>
    /// Fills the {0} slot: schema res gives res.vValidationRuleResults, and an empty schema leaves
    /// the name bare.
    /// </summary>
    private string GetQuery(string queryFormat) => string.Format(queryFormat, string.IsNullOrEmpty(_schema) ? string.Empty : $"{_schema}.");

    /// <summary>
    /// Left and Right placeholders are spelled out because those column names carry brackets:
    /// @{Columns.Left} would read @[Left].
    /// </summary>
    internal static class Parameters
    {
        public const string ValidationCode = $"@{Columns.ValidationCode}";
        public const string Result = $"@{Columns.Result}";
        public const string Expression = $"@{Columns.Expression}";
        public const string Formula = $"@{Columns.Formula}";
        public const string Left = "@Left";
        public const string Right = "@Right";
        public const string Scope = @$"@{Columns.Scope}";
        public const string Context = @$"@{Columns.Context}";
        public const string InstanceId = "@InstanceId";
        public const string TableCode = "@TableCode";
        /// <summary>
        /// All ten placeholders of the insert, in its column order.
        /// </summary>
        public static IReadOnlyList<string> ResultParameters { get; } = new List<string>{ValidationCode, Result, Expression, Formula, Left, Right, Scope, Context, InstanceId, TableCode};
        /// <summary>
        /// Bound on the rule select command under this name, without an @ prefix.
        /// </summary>
        public const string ValidationRuleInstance = "INSTANCE";
    }

    internal static class Columns
    {
        public const string ValidationCode = nameof(ValidationCode);
        public const string Result = nameof(Result);
        public const string Expression = nameof(Expression);
        public const string Formula = nameof(Formula);
        /// <summary>
        /// Brackets quote Left and Right, which are also SQL keywords.
        /// </summary>
        public const string Left = "[Left]";
        public const string Right = "[Right]";
        public const string Scope = nameof(Scope);
        public const string Context = nameof(Context);
        /// <summary>
        /// These origin columns hold the requesting instance and table code that every delete and
        /// read filters on.
        /// </summary>
        public const string InstanceId = "ValidationRequestOriginInstanceId";
        public const string TableCode = "ValidationRequestOriginTableCode";
    }

    private static class Queries
    {
        public const string CreateResultsTable =
            $"CREATE TABLE IF NOT EXISTS {{0}}{ValidationResultsTable}({Columns.ValidationCode} STRING NOT NULL, {Columns.Result} BOOLEAN, {Columns.Expression} STRING, {Columns.Formula} STRING, {Columns.Left} NONE, {Columns.Right} NONE, {Columns.Scope} STRING, {Columns.Context} STRING, {Columns.InstanceId} NUMBER, {Columns.TableCode} STRING);";

        public const string AddInstanceIdColumn =
            $"ALTER TABLE {{0}}{ValidationResultsTable} ADD COLUMN {Columns.InstanceId} NUMBER;";
        public const string AddTableCodeColumn =
            $"ALTER TABLE {{0}}{ValidationResultsTable} ADD COLUMN {Columns.TableCode} STRING;";
        public const string ClearResultsTable =
            $"DELETE FROM {{0}}{ValidationResultsTable} WHERE {Columns.InstanceId} = {Parameters.InstanceId} AND {Columns.TableCode} = {Parameters.TableCode};";
        public const string InsertIntoResults =
            $"INSERT INTO {{0}}{ValidationResultsTable} ({Columns.ValidationCode}, {Columns.Result}, {Columns.Expression}, {Columns.Formula}, {Columns.Left}, {Columns.Right}, {Columns.Scope}, {Columns.Context}, {Columns.InstanceId}, {Columns.TableCode}) VALUES({Parameters.ValidationCode}, @{Columns.Result}, @{Columns.Expression}, @{Columns.Formula}, {Parameters.Left}, {Parameters.Right}, @{Columns.Scope}, @{Columns.Context}, {Parameters.InstanceId}, {Parameters.TableCode});";

        /// <summary>
        /// Expects a vPrerequisitesQuery view whose PrerequisitesTableQuery column holds the
        /// newline-separated statements.
        /// </summary>
        public const string GetPrerequisites = "SELECT PrerequisitesTableQuery FROM vPrerequisitesQuery;";
    }
}
