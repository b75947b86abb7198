using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Model.Interfaces;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using SqlKata;
using SqlKata.Compilers;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors;

/// <summary>
///     This class extracts the details of an object from the database.
/// </summary>
/// <typeparam name="TID"> Generic Type for ID. </typeparam>
/// <typeparam name="TReturnedType"> Generic Type for return type. </typeparam>
public abstract class ExtractorBase<TID, TReturnedType> : IModelExtractor<TID, TReturnedType>, IDisposable
    where TReturnedType : IExternalPropertiesProvider
{
    /// <summary>
    ///     The rule for using command caching.
    ///     Should be set to false only if there is a good reason to do that.
    /// </summary>
    private const bool UseCommandCaching = true;

    /// <summary>
    ///     The map of already extracted real objects based on logical ids.
    /// </summary>
    private readonly ConcurrentDictionary<TID, TReturnedType> _objectCache;

    /// <summary>
    ///     The SQL Kata compiler
    /// </summary>
    private readonly Compiler _compiler;

    /// <summary>
    ///     Database Connection
    /// </summary>
    private readonly IDbConnection _dbConnection;

    /// <summary>
    ///     The logger
    /// </summary>
    private readonly ILogger _logger;

    /// <summary>
    ///     The Query for the given <see cref="TID"/>.
    /// </summary>
    private readonly Lazy<SqlResult> _compiledQuery;

    /// <summary>
    ///     Guards the cached commands while they are bound, executed and read.
    /// </summary>
    protected readonly object _commandLock = new();

    /// <summary>
    ///     Initializes a new instance of the <see cref="ExtractorBase{TID, TReturnedType}" /> class.
    /// </summary>
    /// <param name="compiler"> The SQL Kata compiler </param>
    /// <param name="dbConnection"> The database connection </param>
    /// <param name="logger"> The logger </param>
    /// <param name="objectCache"> The object cache </param>
    protected ExtractorBase(
        Compiler compiler,
        IDbConnection dbConnection,
        ILogger logger,
        ConcurrentDictionary<TID, TReturnedType> objectCache = null)
    {
        // A shared cache may be passed in so several extractors see the same mapped objects;
        // otherwise each instance keeps its own.
        _objectCache = objectCache ?? new ConcurrentDictionary<TID, TReturnedType>();
        _compiler = compiler;
        _dbConnection = dbConnection;
        // Logging calls below are made unconditionally, so a null logger is replaced with a no-op
        // one.
        _logger = logger ?? NullLogger.Instance;
        // The query is compiled once, on first use, with parameters built from the default ID;
        // each value is wrapped so the compiled bindings carry parameter keys rather than values,
        // letting the same command be reused for any ID.
        _compiledQuery = new Lazy<SqlResult>(() =>
        {
            var query = GetQuery()
                .Where(WrapQueryParameters(GetQueryParameters(default)));
            return _compiler.Compile(query);
        });
    }

    /// <inheritdoc />
    public TReturnedType GetMappedObject(TID id)
    {
        // A cache hit returns the earlier instance without touching the database, so repeated IDs
        // yield the same object.
        if (_objectCache.TryGetValue(id, out var cachedObject))
        {
            if (_logger.IsEnabled(LogLevel.Debug))
            {
                _logger.LogDebug(
                    "Object of type {TReturnedType} with ID {Id} has already been mapped - returning from cache.",
                    typeof(TReturnedType),
                    id);
            }

            return cachedObject;
        }

        lock (_commandLock)
        {
            // The parameters for this ID are bound to the cached command; only the first row is read.
            using var dataReader = GetCommand(_compiledQuery.Value, _dbConnection, GetQueryParameters(id))
                .ExecuteReader(CommandBehavior.SingleRow);

            if (_logger.IsEnabled(LogLevel.Debug))
            {
                _logger.LogDebug(
                    "Mapping object of type {TReturnedType} with ID {Id} from database.",
                    typeof(TReturnedType),
                    id);
            }

            if (dataReader.Read())
            {
                // Mapping may recurse into other extractors, which can issue their own commands while
                // this reader is still open.
                var mappedReturnedValue = GetMappedObject(id, dataReader);

                // Objects that already carry a database ID keep it; others get the requested ID
                // attached.
                if (!mappedReturnedValue.ContainsProperty("DatabaseID"))
                {
                    mappedReturnedValue = mappedReturnedValue.WithDatabaseId(id);
                }

                // If another thread cached the same ID first, its instance wins and this mapping is
                // discarded.
                return _objectCache.GetOrAdd(id, mappedReturnedValue);
            }

            if (_logger.IsEnabled(LogLevel.Error))
            {
                _logger.LogError(
                    "Mapping object of type {TReturnedType} with ID {Id} failed.",
                    typeof(TReturnedType),
                    id);
            }

            // An ID with no matching row is an error, not a null result.
            throw new InvalidOperationException("Data reader does not contains any rows");
        }
    }

    /// <summary>
    ///     This method creates a new database command with the given query string with parameters.
    /// </summary>
    /// <param name="sqlResult">The SQL Kata result that contains the query that will be compiled and ran.</param>
    /// <param name="dbConnection">The database connection that will be used for porting the command.</param>
    /// <param name="queryParameters">The query parameters</param>
    /// <returns>Returns the command to run the query.</returns>
    protected virtual IDbCommand GetCommand(
        SqlResult sqlResult,
        IDbConnection dbConnection,
        IReadOnlyDictionary<string, object> queryParameters)
    {
        // Unwraps any query parameter objects so only plain values reach the database parameters.
        queryParameters = queryParameters
            .ToDictionary(
                x => x.Key,
                x => x.Value is IQueryParameter queryParameter ? queryParameter.Value : x.Value);

        // Commands are keyed by the compiled result, so each extractor prepares its command once
        // and rebinds values on later calls.
        if (!_dbCommands.ContainsKey(sqlResult))
        {
            _dbCommands.Add(sqlResult, CreateNewCommand(sqlResult, dbConnection, queryParameters));
        }

        var (dbCommand, parameters) = _dbCommands.ContainsKey(sqlResult)
            ? _dbCommands[sqlResult]
            : CreateNewCommand(sqlResult, dbConnection, queryParameters);
        // Values are rebound on every call because the cached command still holds the previous
        // call's values.
        SetCommandParameters(sqlResult, queryParameters, parameters);

        return dbCommand;
    }

    /// <summary>
    ///     Creates new database command based on sql query and database connection and returns it as an output.
    /// </summary>
    /// <param name="sqlResult">The SQL Kata result that contains the query that will be compiled and ran.</param>
    /// <param name="dbConnection">The database connection that will be used for porting the command.</param>
    /// <param name="queryParameters">The query parameters</param>
    /// <returns>
    ///     Creates new database command based on sql query and database connection and returns it as an output.
    ///     The named parameters of newly created database command gets mapped on <see cref="dbParameters" />` dictionary.
    /// </returns>
    protected static (IDbCommand dbCommand, IReadOnlyDictionary<string, IDbDataParameter> dbParameters) CreateNewCommand(
        SqlResult sqlResult,
        IDbConnection dbConnection,
        IReadOnlyDictionary<string, object> queryParameters)
    {
        var dbCommand = dbConnection.CreateCommand();
        // One database parameter is created per named binding of the compiled query, keyed by
        // binding name.
        var dbParameters = new Dictionary<string, IDbDataParameter>(sqlResult.NamedBindings.Count);
        dbCommand.CommandText = sqlResult.Sql;

        foreach (var parameterName in sqlResult.NamedBindings.Select(x => x.Key))
        {
            var parameter = dbCommand.CreateParameter();
            parameter.ParameterName = parameterName;
            dbCommand.Parameters.Add(parameter);
            dbParameters.Add(parameterName, parameter);
        }

        // Preparing once lets later executions reuse the statement plan with new values.
        dbCommand.Prepare();

        return (dbCommand, dbParameters);
    }

    /// <summary>
    ///     Set the given parameters for the given database command based on the given named parameters.
    /// </summary>
    /// <param name="sqlResult">The SQL Kata result that contains the query that will be compiled and ran.</param>
    /// <param name="queryParameters">The query parameters</param>
    /// <param name="parameters">Dictionary of named database command parameters</param>
    protected static void SetCommandParameters(
        SqlResult sqlResult,
        IReadOnlyDictionary<string, object> queryParameters,
        IReadOnlyDictionary<string, IDbDataParameter> parameters)
    {
        foreach (var keyValue in sqlResult.NamedBindings)
        {
            // Throws if the compiled query has a binding that was not created for this command.
            var parameter = parameters[keyValue.Key];
            //if the parameter is query param then use its value.
            if (keyValue.Value is IQueryParameter queryParameter)
            {
                // Wrapped bindings are looked up by their original key in the current call's
                // parameters, e.g. key "FrameworkID" takes the value of the ID being fetched.
                parameter.Value = queryParameters[queryParameter.Key];
            }
            //this is not a query parameter.
            else
            {
                // Unwrapped bindings keep the constant compiled into the query.
                parameter.Value = keyValue.Value;
            }
        }
    }

    protected static IReadOnlyDictionary<string, object> WrapQueryParameters(
        IReadOnlyDictionary<string, object> parameters)
    {
        // Values that are already query parameters are dropped rather than wrapped twice.
        return parameters
            .Where(x => x.Value is not IQueryParameter)
            .ToDictionary(
                x => x.Key,
                x => (object)new QueryParameter(x.Key, x.Value));
    }

    #region GetQuery Method

    /// <inheritdoc />
    public virtual Query GetQuery(TID id) =>
        GetQuery()
            .Where(GetQueryParameters(id));

    public void Dispose()
    {
        // Only commands are disposed; the connection is not owned here.
        foreach (var (dbCommand, _) in _dbCommands.Values)
        {
            dbCommand.Dispose();
        }
    }

    #endregion

    /// <summary>
    ///     The database commands for optimiazing
    /// </summary>
    protected readonly Dictionary<object, (IDbCommand dbCommand, IReadOnlyDictionary<string, IDbDataParameter> dbParameters)> _dbCommands = new();

    #region Abstract Methods

    public abstract Query GetQuery();

    public abstract TReturnedType GetMappedObject(TID id, IDataReader dataReader);

    /// <inheritdoc />
    public abstract IReadOnlyDictionary<string, object> GetQueryParameters(TID id);

    #endregion Abstract Methods
}
