/*
 * Answers address lookups from a bounded cache keyed by context ID. The first request for a
 * context loads all of its rows in one query and groups them by metric, so later requests for any
 * metric of that context are served from memory. A queue records the order in which contexts were
 * loaded and is kept in step with the dictionary.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Interface;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Interface.Model;
using log4net;
using System;
using System.Collections.Generic;
using System.Numerics;
namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.DatabaseProvider
{
    public class CachingDatabaseProvider : ProviderBase, IAddressProvider
    {

        private const int CACHE_SIZE = 100000;

        private const string QUERY = "SELECT cam.[MetricID], cam.[Table], cam.[Column] FROM ContextAddressMapping cam WHERE ContextID = ?;";

        /// <summary>
        /// These column ordinals follow the order of the columns in QUERY's SELECT.
        /// </summary>
        private const int METRIC_ID = 0;
        private const int TABLE = 1;
        private const int COLUMN = 2;

        /// <summary>
        /// Holds the context IDs in the order they were loaded. The front entry is evicted first,
        /// so eviction is first-in first-out and takes no account of how recently an entry was
        /// used.
        /// </summary>
        private readonly Queue<BigInteger> _cacheIndicator;

        private readonly Dictionary<BigInteger, Dictionary<BigInteger, IEnumerable<IAddress>>> _cache;

        private readonly ILog _logger;

        public CachingDatabaseProvider(IDatabase database) 
            : base(database)
        {
            _logger = LogManager.GetLogger(GetType());
            _cacheIndicator = new Queue<BigInteger>(CACHE_SIZE);
            _cache = new Dictionary<BigInteger, Dictionary<BigInteger, IEnumerable<IAddress>>>();
        }

        public override IEnumerable<IAddress> GetAddresses(BigInteger contextMappingID, BigInteger metricMappingID)
        {
            if (_cache.ContainsKey(contextMappingID) == false)
            {
                // For example, when 100000 contexts are already cached and a new one is requested,
                // the context loaded earliest is dropped before the new one is added.
                if (CACHE_SIZE == _cacheIndicator.Count)
                {
                    var id = _cacheIndicator.Dequeue();
                    _cache.Remove(id);
                    _logger.Debug(string.Format("Cache size {0} reached - removing {1}",CACHE_SIZE, id));
                }
                _cacheIndicator.Enqueue(contextMappingID);
                // The whole context is cached even if it has no rows, so an unknown context costs
                // only one query until it is evicted.
                _cache.Add(contextMappingID, FetchAddresses(contextMappingID));
            }
            // Returns an empty list when the metric has no rows for this context, as the in-memory
            // variant does.
            return _cache[contextMappingID].TryGetValue(metricMappingID, out var addresses)
                ? addresses
                : new List<IAddress>();
        }

        /// <summary>
        /// Returns the rows grouped by metric ID. Each value is created as a List&lt;IAddress&gt;,
        /// and the cast in the duplicate-metric branch relies on that.
        /// </summary>
        private Dictionary<BigInteger, IEnumerable<IAddress>> FetchAddresses(BigInteger contextMappingID)
        {
            var addresses = new Dictionary<BigInteger, IEnumerable<IAddress>>();
            // The context ID is sent in BigInteger byte-array form, and metric IDs are rebuilt
            // from bytes the same way, so stored keys must use that encoding.
            using (var reader = _database.ExecuteReader(QUERY, contextMappingID.ToByteArray()))
            {
                while (reader.Read())
                {
                    var metricMappingID = new BigInteger(reader[METRIC_ID] as byte[]);
                    var table = reader[TABLE].ToString();
                    var column = reader[COLUMN].ToString();
                    var address = new Address(table, column);

                    if (addresses.ContainsKey(metricMappingID))
                    {
                        (addresses[metricMappingID] as List<IAddress>).Add(address);
                        continue;
                    }
                    addresses.Add(metricMappingID, new List<IAddress> { address });
                }
            }
            return addresses;
        }
    }
}
