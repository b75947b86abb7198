/*
 * Resolves a metric UID and context UID pair to a datapoint through the in-memory database cache,
 * logging each lookup at debug level. Both UIDs are first mapped to database ids. All datapoints
 * of the context are then built at once through the datapoint builder. Only the most recent
 * context's datapoints are kept, so calls that stay on one context reuse them and each change of
 * context rebuilds.
 */
using System.Numerics;
using VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V2.Mapping.Model;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2.DatabaseProvider.Providers.InMemoryProviderHelpers;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V2.Mapping
{
    public sealed class InMemoryDatapointResolver : IDatapointResolver
    {
        private readonly IDatabaseCacheHelper _databaseCacheHelper;
        private readonly IDatapointBuilder _datapointBuilder;
        private readonly ILogger _logger;

        /// <summary>
        /// Minus one marks that no context has been loaded yet, so the first lookup always builds.
        /// </summary>
        private int _cachedContextID = -1;
        private IReadOnlyDictionary<int, IDatapoint> _cachedDatapoints = new Dictionary<int, IDatapoint>();

        public InMemoryDatapointResolver(IDatabaseCacheHelper databaseCacheHelper, IDatapointBuilder datapointBuilder, ILogger<InMemoryDatapointResolver> logger)
        {
            _databaseCacheHelper = databaseCacheHelper;
            _datapointBuilder = datapointBuilder;
            _logger = logger;
        }

        public IDatapoint? Resolve(BigInteger metricUid, BigInteger contextUid)
        {
            // The level check avoids boxing the BigInteger arguments when debug logging is off.
            if (_logger.IsEnabled(LogLevel.Debug))
                _logger.LogDebug("Resolving datapoint for context {contextUID} and metric {metricUID}.", contextUid, metricUid);

            var datapoint = ResolveDatapoint(contextUid, metricUid);

            if (_logger.IsEnabled(LogLevel.Debug))
            {
                if (datapoint is null)
                    _logger.LogDebug("No datapoint found for metric {metricId} and context {contextId}.", metricUid, contextUid);
                else
                    _logger.LogDebug("Datapoint found {datapoint}.", datapoint);
            }

            return datapoint;
        }

        // Private

        private IDatapoint? ResolveDatapoint(BigInteger contextUID, BigInteger metricUID)
        {
            // An unknown context or metric UID returns null without building anything or touching
            // the cached context.
            if (!_databaseCacheHelper.Contexts.ContainsKey(contextUID) || !_databaseCacheHelper.Metrics.ContainsKey(metricUID))
                return null;

            var contextID = _databaseCacheHelper.Contexts[contextUID];
            var matchingMetricID = _databaseCacheHelper.Metrics[metricUID];

            // A cached context whose datapoint list came back empty is still reused and is not
            // rebuilt.
            if (_cachedContextID != contextID)
            {
                _cachedDatapoints = _datapointBuilder.GetDatapointsForContextId(contextID);
                _cachedContextID = contextID;
            }

            // A context that has no datapoint for this metric id also yields null.
            return _cachedDatapoints.ContainsKey(matchingMetricID)
                ? _cachedDatapoints[matchingMetricID]
                : null;
        }
    }
}
