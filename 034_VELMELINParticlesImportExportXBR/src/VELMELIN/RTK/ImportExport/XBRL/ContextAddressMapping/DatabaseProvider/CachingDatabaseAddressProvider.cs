/*
 * Looks up table and column addresses for a context and metric pair. All rows of one context are
 * loaded from ContextAddressMapping in a single query and cached per context. The cache is bounded
 * and evicts first in, first out: a queue records insertion order, and the oldest context is
 * dropped when the queue is full.
 */
using VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V1;
using System.Data;
using System.Numerics;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.DatabaseProvider;

public sealed class CachingDatabaseAddressProvider : IAddressProvider
{
    private const int CACHE_SIZE = 100_000;

    private const string QUERY_PARAMETER = "@p";
    private  const string QUERY = "SELECT cam.[MetricID], cam.[Table], cam.[Column] FROM ContextAddressMapping cam WHERE [ContextID] = @p;";
    private  const int METRIC_ID = 0;
    private  const int TABLE = 1;
    private  const int COLUMN = 2;

	private readonly IDbConnection _databaseConnection;
    private readonly int _cacheSize;
    private readonly Queue<BigInteger> _cacheIndicator;
    private readonly Dictionary<BigInteger, IReadOnlyDictionary<BigInteger, IEnumerable<IAddress>>> _cache;

    public CachingDatabaseAddressProvider(IDbConnection databaseConnection, int cacheSize = CACHE_SIZE)
    {
        _databaseConnection = databaseConnection;
        // Sizes below 1 are clamped to 1, so the queue can always hold the context being added.
        _cacheSize = cacheSize < 1 ? 1 : cacheSize;
        _cacheIndicator = new Queue<BigInteger>(_cacheSize);
        _cache = new(_cacheSize);
    }

    public IEnumerable<IAddress> GetAddresses(BigInteger contextMappingID, BigInteger metricMappingID)
    {
        if (!_cache.ContainsKey(contextMappingID))
        {
            // With a size of 2 and contexts A and B cached, asking for C removes A even if A was
            // used last, because hits do not reorder the queue.
            if (_cacheSize == _cacheIndicator.Count)
                _cache.Remove(_cacheIndicator.Dequeue());

            _cacheIndicator.Enqueue(contextMappingID);
            _cache.Add(contextMappingID, FetchAddresses(contextMappingID));
        }

        // Returns no addresses when the context has no row for this metric, including when
        // the context has no rows at all, since an empty result is still cached.
        return _cache[contextMappingID].TryGetValue(metricMappingID, out var addresses)
            ? addresses
            : Array.Empty<IAddress>();
    }

    private IReadOnlyDictionary<BigInteger, IEnumerable<IAddress>> FetchAddresses(BigInteger contextMappingID)
    {
        var result = new Dictionary<BigInteger, IEnumerable<IAddress>>();

        using var command = _databaseConnection.CreateCommand();
        command.CommandText = QUERY;

        var parameter = command.CreateParameter();
        parameter.ParameterName = QUERY_PARAMETER;
        // The ID is sent as the little-endian two's-complement bytes of the BigInteger, and metric
        // IDs are read back from bytes the same way.
        parameter.Value = contextMappingID.ToByteArray();
        command.Parameters.Add(parameter);

        using var reader = command.ExecuteReader();
        while (reader.Read())
        {
            var metricID = new BigInteger(reader[METRIC_ID] as byte[]);
            var table = reader.GetString(TABLE);
            var column = reader.GetString(COLUMN);
            var address = new Address(column, table);

            // Rows with the same metric are gathered into one HashSet of addresses for that
            // metric, which is why the cast holds.
            if (result.ContainsKey(metricID))
                ((HashSet<IAddress>)result[metricID]).Add(address);
            else
                result.Add(metricID, new HashSet<IAddress> { address });
        }

        return result;
    }
}
