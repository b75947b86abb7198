/*
 * Reads one slice of stored validation results, the rows of one result type for one instance and
 * origin table code, as fixed-size pages of validation result objects. The constructor builds a
 * FROM and WHERE clause that the existence check, the page count and plain paging all reuse, each
 * binding result type, instance ID and table code as parameters. Filtering copies the slice's rows
 * that match a search text into a temporary table inside a transaction that is always rolled back,
 * then counts and reads one page from it. Each page is built from a fully read reader, numbering
 * rows per validation code and attaching the rule found by that code.
 */
using System.Data;
using VELMELIN.Particles.Validation.Engine.Helpers;
using VELMELIN.Particles.Validation.Engine.Models;
using VELMELIN.Particles.Validation.Engine.Validators;

namespace VELMELIN.Particles.Validation.Engine.Repositories;
public sealed class ResultRepository : IResultRepository
{
    /// <summary>
    /// Rows per page: the LIMIT, the OFFSET multiplier and the divisor of the page count, so it is
    /// expected to be positive.
    /// </summary>
    private readonly int _pageSize;
    private readonly int _instanceID;
    private readonly string _tableCode;
    private readonly string _from;
    private readonly string _validationResultsSchema;
    private readonly IDbConnection _databaseConnection;
    /// <summary>
    /// Rules keyed by validation code; every code stored for this slice must be present, or
    /// building a page throws on the lookup.
    /// </summary>
    private readonly IReadOnlyDictionary<string, IValidationRule> _validationRules;
    /// <summary>
    /// Each lazy runs its query once, on first use, and keeps that answer for the repository's
    /// lifetime, so rows written later change neither HasResults nor the page count that GetResults
    /// reports.
    /// </summary>
    private readonly Lazy<bool> _hasResults;
    private readonly Lazy<int> _pagesCount;

    public ResultRepository(
        int pageSize,
        ResultType resultType,
        int instanceID,
        string tableCode,
        IReadOnlyDictionary<string, IValidationRule> validationRules,
        IDbConnection database) : this(pageSize, resultType, instanceID, tableCode, validationRules, database, string.Empty)
    {
    }

    public ResultRepository(
        int pageSize,
        ResultType resultType,
        int instanceID,
        string tableCode,
        IReadOnlyDictionary<string, IValidationRule> validationRules,
        IDbConnection database,
        string validationResultsSchema)
    {
        _pageSize = pageSize;
        ResultType = resultType;
        _instanceID = instanceID;
        _tableCode = tableCode;
        // With schema res the clause reads FROM res.vValidationRuleResults vrr WHERE ...; with an
        // empty or null schema the name is unqualified.
        _from = $"FROM {(string.IsNullOrEmpty(validationResultsSchema) ? string.Empty : $"{validationResultsSchema}.")}vValidationRuleResults vrr WHERE vrr.Result = @Result AND vrr.ValidationRequestOriginInstanceId = @InstanceId AND vrr.ValidationRequestOriginTableCode = @TableCode";
        _validationResultsSchema = validationResultsSchema;
        _validationRules = validationRules;
        _databaseConnection = database;
        _hasResults = new Lazy<bool>(() => GetHasValidationResults());
        _pagesCount = new Lazy<int>(() => GetPagesCount(_from));
    }

    public bool HasResults => _hasResults.Value;

    /// <summary>
    /// LIMIT 1 stops after the first matching row; the answer is whether the reader yields any row
    /// at all.
    /// </summary>
    private bool GetHasValidationResults()
    {
        using var command = DatabaseConnectionHelper
            .AddParameters(DatabaseConnectionHelper
                    .CreateCommand(_databaseConnection, $"SELECT 1 {_from} LIMIT 1;"), ResultType,
                _instanceID, _tableCode);
        using var reader = command.ExecuteReader();
        return reader.Read();
    }

    /// <summary>
    /// Names whose ordinals are looked up once per reader; each must be a column produced by
    /// Queries.SelectColumns.
    /// </summary>
    private static IEnumerable<string> ResultColumns { get; } = new[] { "ValidationCode", "Expression", "Formula", "Left", "Right", "Scope", "Context" };

    public ResultType ResultType { get; }
    /// <summary>
    /// Pages are zero-based: page 2 with a page size of 50 gives LIMIT 50 OFFSET 100, rows 101 to
    /// 150. A page past the end returns no results but the same cached page count.
    /// </summary>
    public IValidationResultsPage GetResults(int page)
    {
        using var command = DatabaseConnectionHelper
            .AddParameters(DatabaseConnectionHelper.CreateCommand(_databaseConnection,
                    $"SELECT {Queries.SelectColumns} {_from} LIMIT {_pageSize} OFFSET {page * _pageSize};"),
                ResultType, _instanceID, _tableCode);
        using var reader = command.ExecuteReader();
        // The helper returns a filled list, so disposing the reader afterwards loses nothing.
        return new ValidationResultsPage(GetValidationResultFromReader(reader), page, _pagesCount.Value);
    }

    /// <summary>
    /// The search text is wrapped in % for a substring LIKE over validation code, expression,
    /// formula, scope, context and the rule's ErrorMessage; a % or _ inside it acts as a wildcard.
    /// The page count is computed afresh on every call.
    /// </summary>
    public IValidationResultsPage FilterResults(string filteringValue, int page)
    {
        using var transaction = _databaseConnection.BeginTransaction();
        try
        {
            // A GUID without dashes makes the name unique per call; with an empty schema it reads
            // filterResults__ followed by 32 hex digits.
            var tempTableName = "filterResults_" + _validationResultsSchema + "_" + Guid.NewGuid().ToString().Replace("-", string.Empty);
            var from = string.IsNullOrEmpty(_validationResultsSchema) ? "vValidationRuleResults" : $"{_validationResultsSchema}.{"vValidationRuleResults"}";
            using var preCommand = _databaseConnection.CreateCommand();
            // The result type, instance and table code filters sit in the join condition, so only
            // this slice's rows are joined, and the WHERE keeps those matching the search in any
            // listed column.
            preCommand.CommandText =
                $"CREATE TEMPORARY TABLE {tempTableName} AS SELECT {Queries.SelectColumns} FROM {from} vrr JOIN vValidationRuleExpressions vre ON vrr.{Validator.Columns.ValidationCode} = vre.{Validator.Columns.ValidationCode} AND vrr.{Validator.Columns.Result} = {Validator.Parameters.Result} AND vrr.{Validator.Columns.InstanceId} = {Validator.Parameters.InstanceId} AND vrr.{Validator.Columns.TableCode} = {Validator.Parameters.TableCode} WHERE vrr.{Validator.Columns.ValidationCode} LIKE @SEARCH OR vrr.{Validator.Columns.Expression} LIKE @SEARCH OR vrr.{Validator.Columns.Formula} LIKE @SEARCH OR vrr.{Validator.Columns.Scope} LIKE @SEARCH OR vrr.{Validator.Columns.Context} LIKE @SEARCH OR vre.ErrorMessage LIKE @SEARCH;";
            preCommand.Transaction = transaction;
            DatabaseConnectionHelper.AddParameters(preCommand, ResultType, _instanceID, _tableCode);
            DatabaseConnectionHelper.AddParameter(preCommand, "SEARCH", $"%{filteringValue}%");
            preCommand.ExecuteNonQuery();
            // Given the transaction so the count runs within the same transaction as the statement
            // that created the table it reads.
            var count = GetPagesCount("FROM " + tempTableName, transaction);
            using var command = DatabaseConnectionHelper.CreateCommand(_databaseConnection,
                    $"SELECT {Queries.SelectColumns} FROM {tempTableName} vrr LIMIT {_pageSize} OFFSET {page * _pageSize};");
            command.Transaction = transaction;
            using var reader = command.ExecuteReader();
            // The page is materialized before the finally block runs, so the rollback does not
            // touch the returned results.
            return new ValidationResultsPage(GetValidationResultFromReader(reader), page, count);
        }
        finally
        {
            // Runs on success and on exception alike; nothing done for the filter is committed.
            transaction.Rollback();
        }
    }

    /// <summary>
    /// initialReadDone lets a caller whose reader already sits on its first row have that row
    /// processed without another Read; both callers here leave it false. The column mapping is
    /// built on the first row, so an empty reader never resolves ordinals.
    /// </summary>
    private IEnumerable<IValidationResult> GetValidationResultFromReader(IDataReader reader, bool initialReadDone = false)
    {
        var columnsMapping = new Lazy<IReadOnlyDictionary<string, int>>(() => GetColumnsMapping(reader));
        string? GetDbValueString(string columnName)
        {
            var columnIndex = columnsMapping.Value.ContainsKey(columnName) ? columnsMapping.Value[columnName] : reader.GetOrdinal(columnName);
            return reader.IsDBNull(columnIndex) ? null : reader.GetString(columnIndex);
        }

        double? GetDbValueDouble(string columnName)
        {
            var columnIndex = columnsMapping.Value.ContainsKey(columnName) ? columnsMapping.Value[columnName] : reader.GetOrdinal(columnName);
            return reader.IsDBNull(columnIndex) ? default(double?) : reader.GetDouble(columnIndex);
        }

        var result = new List<IValidationResult>();
        // Per-code sequence numbers start at 1 and count up within this page only: rows A, A, B, A
        // get 1, 2, 1, 3, and the next page starts again at 1.
        var ruleAreaResultCounters = new Dictionary<string, int>();
        while (initialReadDone || reader.Read())
        {
            if (initialReadDone)
                initialReadDone = false;
            // Treated as non-null; the results table declares this column NOT NULL.
            var validationCode = GetDbValueString("ValidationCode")!;
            if (!ruleAreaResultCounters.ContainsKey(validationCode))
                ruleAreaResultCounters.Add(validationCode, 1);
            var expression = GetDbValueString("Expression");
            var formula = GetDbValueString("Formula");
            var left = GetDbValueDouble("Left");
            var right = GetDbValueDouble("Right");
            var scope = GetDbValueString("Scope");
            var context = GetDbValueString("Context");
            // Raw Left and Right values are passed alongside their double forms, with DBNull
            // turned into null.
            var leftRaw = reader[columnsMapping.Value["Left"]];
            var rightRaw = reader[columnsMapping.Value["Right"]];

            result.Add(new ValidationResult(formula, expression, _instanceID, left, right, ruleAreaResultCounters[validationCode]++, scope, context, _validationRules[validationCode], leftRaw is DBNull ? null : leftRaw, rightRaw is DBNull ? null : rightRaw));

        }
        return result;
    }

    /// <summary>
    /// Row count divided by page size, rounded up: 101 rows at 50 per page give ceil(2.02) = 3, and
    /// no row gives 0.
    /// </summary>
    private int GetPagesCount(string from, IDbTransaction? dbTransaction = null)
    {
        using var command = DatabaseConnectionHelper
            .AddParameters(DatabaseConnectionHelper
                    .CreateCommand(_databaseConnection, $"SELECT COUNT() AS [COUNT] {from} LIMIT 1;"), ResultType, _instanceID, _tableCode);
        if (dbTransaction != null)
            command.Transaction = dbTransaction;
        using var reader = command.ExecuteReader();
        return reader.Read() ? Convert.ToInt32(Math.Ceiling(Convert.ToDouble(reader[0]) / Convert.ToDouble(_pageSize))) : 0;
    }

    /// <summary>
    /// A name missing from the reader makes GetOrdinal fail when the first row is read.
    /// </summary>
    private static IReadOnlyDictionary<string, int> GetColumnsMapping(IDataReader reader) => ResultColumns
        .ToDictionary(x => x, x => reader.GetOrdinal(x));

    private static class Queries
    {
        /// <summary>
        /// These columns must match ResultColumns, since values are read by column name.
        /// </summary>
        public const string SelectColumns = $"vrr.ValidationCode, vrr.Expression, vrr.Formula, vrr.Left, vrr.Right, vrr.Scope, vrr.Context";
        public const string From = $"FROM {{0}}{Validator.ValidationResultsTable} vrr WHERE vrr.{Validator.Columns.Result} = {Validator.Parameters.Result} AND vrr.{Validator.Columns.InstanceId} = {Validator.Parameters.InstanceId} AND vrr.{Validator.Columns.TableCode} = {Validator.Parameters.TableCode}";
    }
}
