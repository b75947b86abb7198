/*
 * Answers datapoint lookups from an in-memory snapshot of the database instead of running queries
 * on each call. Context and metric UIDs are mapped to their IDs through DatabaseCacheHelper.
 * DatapointBuilder then builds the full set of datapoints for one context, and that set is kept
 * until a lookup names a different context, so callers that group their lookups by context avoid
 * repeated rebuilds. An unknown UID, or a metric with no datapoint in the context, yields a shared
 * placeholder datapoint with ID -1 and no addresses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2.DatabaseProvider.Models;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2.DatabaseProvider.Providers.InMemoryProviderHelpers;
using VELMELIN.DAL.Connector;
using log4net;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2.DatabaseProvider.Providers
{
    public class InMemoryProvider : IInternalDatapointProvider
    {
        private readonly IDatapoint _dummyDatapoint;
        private readonly ILog _logger;
        private readonly DatabaseCacheHelper _databaseCacheHelper;
        
        private IReadOnlyDictionary<int, IDatapoint> _cachedDatapoints;
        /// <summary>
        /// -1 marks that no context's datapoints have been built yet, so the first resolvable
        /// lookup always builds them.
        /// </summary>
        private int _cachedContextID = -1;

        public InMemoryProvider(IDatabase database)
        {
            _logger = LogManager.GetLogger(GetType());
            _databaseCacheHelper = new DatabaseCacheHelper(database);
            _dummyDatapoint = new Datapoint(-1, new List<IAddress>());
        }

        public IDatapoint GetDatapoint(BigInteger contextUID, BigInteger metricUID)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug($"Resolving datapoint for context {contextUID} and metric {metricUID}.");
            }

            IDatapoint datapoint = ResolveDatapoint(contextUID, metricUID);

            if (_logger.IsDebugEnabled)
            {
                // This is a reference comparison, so only the shared placeholder instance counts
                // as not found.
                if (datapoint == _dummyDatapoint)
                {
                    _logger.Debug($"Unable to find datapoint for context UID {contextUID} and metric UID {metricUID}. Dummy datapoint is returned instead.");
                }
                else
                {
                    _logger.Debug($"Found {datapoint.Addresses.Count()} for datapoint ID {(datapoint as Datapoint).DatapointID}.");
                }
            }

            return datapoint;
        }

        private IDatapoint ResolveDatapoint(BigInteger contextUID, BigInteger metricUID)
        {
            if (!_databaseCacheHelper.Context.ContainsKey(contextUID) || !_databaseCacheHelper.Metric.ContainsKey(metricUID))
            {
                return _dummyDatapoint;
            }

            int contextID = _databaseCacheHelper.Context[contextUID];
            int metricID = _databaseCacheHelper.Metric[metricUID];

            // A rebuild replaces the whole cache, and both fields change together so that the
            // dictionary always belongs to _cachedContextID.
            if (_cachedContextID != contextID)
            {
                _cachedDatapoints = new DatapointBuilder().GetDatapointsForContextID(contextID, _databaseCacheHelper);
                _cachedContextID = contextID;
            }

            if (_cachedDatapoints.ContainsKey(metricID))
            {
                return _cachedDatapoints[metricID];
            }
            else
            {
                return _dummyDatapoint;
            }
        }
    }
}
