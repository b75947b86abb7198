using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VELMELIN.DPM.Model.Interfaces;
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors;

/// <summary>
///     This class extracts the details of an object from the database.
/// </summary>
/// <typeparam name="TParentID">Generic Type for parent ID.</typeparam>
/// <typeparam name="TID">Generic Type for child ID.</typeparam>
/// <typeparam name="TReturnedType">Generic Type for return type.</typeparam>
public abstract class ParentBasedExtractorBase<TParentID, TID, TReturnedType> : ExtractorBase<TID, TReturnedType>,
    IParentBasedModelExtractor<TParentID, TID, TReturnedType>
    where TReturnedType : IExternalPropertiesProvider
{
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
    ///     The SQL Kata compiled query result for children based on parent.
    /// </summary>
    private readonly Lazy<SqlResult> _compiledChildrenQuery;

    /// <summary>
    ///     Initializes a new instance of the <see cref="ParentBasedExtractorBase{TParentID, TID, TReturnedType}" /> class.
    /// </summary>
    /// <param name="compiler"> The SQL Kata compiler </param>
    /// <param name="dbConnection">The SQL Lite connection</param>
    /// <param name="logger"> The logger </param>
    /// <param name="objectCache"> The object cache </param>
    protected ParentBasedExtractorBase(
        Compiler compiler,
        IDbConnection dbConnection,
        ILogger logger,
        ConcurrentDictionary<TID, TReturnedType> objectCache = null)
        : base(compiler, dbConnection, logger, objectCache)
    {
        // These private copies shadow the base fields; this logger is not defaulted, so a null
        // logger here fails when children are read.
        _compiler = compiler;
        _dbConnection = dbConnection;
        _logger = logger;
        // Compiled once with wrapped parameters built from the default parent ID, so one prepared
        // command serves every parent.
        _compiledChildrenQuery = new Lazy<SqlResult>(() =>
        {
            var query = GetChildrenIDsQuery()
                .Where(WrapQueryParameters(GetChildrenQueryParameters(default)));
            return _compiler.Compile(query);
        });
    }

    /// <summary>
    ///      Gets the child ID from the given data reader.
    /// </summary>
    /// <param name="reader">The data reader obtained from running the SQL Kata children query.</param>
    /// <returns> ID of the child </returns>
    public abstract TID GetChildID(IDataReader reader);

    /// <summary>
    ///    Returns the SQL Kata query to obtain the child ID.
    /// </summary>
    /// <returns>The SQL Kata query to obtain the child ID.</returns>
    public abstract Query GetChildrenIDsQuery();

    /// <summary>
    ///    Returns the query parameters to run the SQL Kata query to obtain the child ID. 
    /// </summary>
    /// <param name="parentID">The ID of the parent.</param>
    /// <returns>The query parameters to run the SQL Kata query to obtain the child ID.</returns>
    public abstract IReadOnlyDictionary<string, object> GetChildrenQueryParameters(TParentID parentID);

    /// <inheritdoc />
    public IEnumerable<TReturnedType> GetMappedChildren(TParentID parentID)
    {
        // IDs are collected first and the reader closed before mapping, since mapping runs further
        // commands on the same connection.
        var childIDs = new List<TID>();
        lock (_commandLock)
        using (var dataReader = GetCommand(_compiledChildrenQuery.Value, _dbConnection,
                   GetChildrenQueryParameters(parentID))
                   .ExecuteReader())
        {
            if (_logger.IsEnabled(LogLevel.Debug))
            {
                _logger.LogDebug(
                    "Mapping children objects of type {childType} based on Parent ID {id}.",
                    typeof(TReturnedType),
                    parentID);
            }

            while (dataReader.Read())
            {
                childIDs.Add(GetChildID(dataReader));
            }
        }

        // Each child goes through the cache, so children shared between parents are mapped once;
        // an ID with no row throws.
        return childIDs.Select(x => GetMappedObject(x)).ToList();
    }

    /// <inheritdoc />
    public virtual Query GetChildrenIDsQuery(TParentID parentID)
    {
        return GetChildrenIDsQuery()
            .Where(GetChildrenQueryParameters(parentID));
    }
}
