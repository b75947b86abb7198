using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Numerics;
using log4net;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2.DatabaseProvider.Models;
using VELMELIN.DAL.Connector;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2.DatabaseProvider.Providers
{
    /// <summary>
    /// Searches for a datapoint in the database.
    /// </summary>
    public class DatabaseDatapointProvider : IInternalDatapointProvider
    {
        /// <summary>
        /// Resolves a Datapoint ID when Context_ID and Metric_ID is given.
        /// </summary>
        private const string GET_DATAPOINT_QUERY = "SELECT d.ID FROM Datapoint d JOIN Context c ON d.Context_ID = c.ID JOIN Metric m ON m.ID = d.Metric_ID WHERE c.Context_Hash = @contextHash AND m.Metric_Hash = @metricHash;";

        /// <summary>
        /// Resolves all addresses that are associated with the given Datapoint ID.
        /// </summary>
        private const string GET_ADDRESSES_QUERY = "SELECT da.Address_ID, a.Table_ID, a.Column_Name " +
                                                   "FROM Datapoint_Address da " +
                                                   "JOIN Address a ON da.Address_ID = a.ID " +
                                                   "WHERE da.Datapoint_ID = ?;";

        /// <summary>
        /// Resolves all Dimensions and Members for the given addresses in the given Datapoint.
        /// </summary>
        private const string GET_DIMENSIONS_QUERY = "SELECT d.ID, d.Dimension_Code, m.ID, m.Member_Code " +
                                                    "FROM Datapoint_Address_Dimension_Member ddm " +
                                                    "JOIN Dimension_Member dm ON ddm.Dimension_Member_ID = dm.ID " +
                                                    "JOIN Dimension d ON d.ID = dm.Dimension_ID " +
                                                    "JOIN Member m ON m.ID = dm.Member_ID " +
                                                    "JOIN Datapoint_Address da ON ddm.Datapoint_Address_ID = da.ID " +
                                                    "WHERE da.Address_ID = ? AND da.Datapoint_ID = ?;";
        private readonly IDatabase _database;
        private readonly ILog _logger;

        /// <summary>
        /// Unlike InMemoryProvider, this class runs queries on every lookup and holds no cache.
        /// </summary>
        public DatabaseDatapointProvider(IDatabase database)
        {
            _database = database;
            _logger = LogManager.GetLogger(GetType());
        }

        /// <summary>
        /// Gets the datapoint for the given context and metric.
        /// </summary>
        /// <param name="contextUID">Context UID</param>
        /// <param name="metricUID">Metric UID</param>
        /// <returns>Datapoint</returns>
        public IDatapoint GetDatapoint(BigInteger contextUID, BigInteger metricUID)
        {
            // The guard avoids building the interpolated message when debug logging is off.
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug($"Resolving datapoint for context {contextUID} and metric {metricUID}.");
            }

            // If no row matches, GetDatapointID throws rather than returning a dummy datapoint as
            // InMemoryProvider does.
            int datapointID = GetDatapointID(contextUID, metricUID);

            IEnumerable<IAddress> addresses = GetAddresses(datapointID);

            if (_logger.IsDebugEnabled)
            {
                // Count() here only walks a list that GetAddresses has already built.
                _logger.Debug($"Found {addresses.Count()} for datapoint ID {datapointID}.");
            }

            return new Datapoint(datapointID, addresses);
        }

        /// <summary>
        /// Gets the datapoint ID for the given context and metric IDs.
        /// </summary>
        /// <param name="contextUID">Context UID</param>
        /// <param name="metricUID">Metric UID</param>
        /// <returns>Datapoint ID</returns>
        private int GetDatapointID(BigInteger contextUID, BigInteger metricUID)
        {
            using (IDbCommand dbCommand = _database.CreateCommand())
            {
                dbCommand.CommandText = GET_DATAPOINT_QUERY;

                // Named parameters bind the hashes; the other two queries pass positional values
                // through ExecuteReader instead.
                IDbDataParameter contextHashParameter = dbCommand.CreateParameter();
                contextHashParameter.ParameterName = "contextHash";
                // BigInteger.ToByteArray gives little-endian two's-complement bytes, so the stored
                // hashes must use that same encoding to match; for example 255 becomes the two
                // bytes FF 00.
                contextHashParameter.Value = contextUID.ToByteArray();
                dbCommand.Parameters.Add(contextHashParameter);

                IDbDataParameter metricHashParameter = dbCommand.CreateParameter();
                metricHashParameter.ParameterName = "metricHash";
                metricHashParameter.Value = metricUID.ToByteArray();
                dbCommand.Parameters.Add(metricHashParameter);

                using (IDataReader reader = dbCommand.ExecuteReader())
                {
                    // The result of Read is not checked: with no matching row GetInt32 throws, and
                    // with several rows only the first is used.
                    reader.Read();

                    return reader.GetInt32(0);
                }
            }
        }

        /// <summary>
        /// Resolves all addresses for the given datapoint ID.
        /// </summary>
        /// <param name="datapointID">Datapoint ID</param>
        /// <returns>Addresses</returns>
        private IEnumerable<IAddress> GetAddresses(int datapointID)
        {
            // The reader stays open while GetDimensions runs its own query for each row, so the
            // connection must allow several open readers at once.
            using (IDataReader reader = _database.ExecuteReader(GET_ADDRESSES_QUERY, datapointID))
            {
                List<IAddress> addresses = new List<IAddress>();

                while (reader.Read())
                {
                    int addressID = reader.GetInt32(0);

                    addresses.Add(new Address(addressID, reader.GetInt32(1), 
                        reader.GetString(2), GetDimensions(addressID, datapointID)));
                }

                return addresses;
            }
        }

        /// <summary>
        /// Resolves the dimension for the given datapoint.
        /// </summary>
        /// <param name="addressID">Address ID</param>
        /// <param name="datapointID">Datapoint ID</param>
        /// <returns>Dimensions</returns>
        private IEnumerable<IDimension> GetDimensions(int addressID, int datapointID)
        {
            // Keyed by dimension ID so that rows repeating a dimension add members to one entry
            // instead of creating duplicates.
            Dictionary<int, string> dimensions = new Dictionary<int, string>();
            Dictionary<int, List<IMember>> dimensionMemberMapping = new Dictionary<int, List<IMember>>();

            // The query has two positional placeholders, bound in order to the address ID and the
            // datapoint ID.
            using (IDataReader reader = _database.ExecuteReader(GET_DIMENSIONS_QUERY, addressID, datapointID))
            {
                while (reader.Read())
                {
                    int dimensionID = reader.GetInt32(0);
                    int memberID;
                    string memberCode;

                    // The dimension code is read only from the first row of each dimension ID and
                    // is taken to be the same on later rows.
                    if (!dimensions.ContainsKey(dimensionID))
                    {
                        string dimensionCode = reader.GetString(1);
                        dimensions.Add(dimensionID, dimensionCode);
                        dimensionMemberMapping.Add(dimensionID, new List<IMember>());
                    }

                    memberID = reader.GetInt32(2);
                    memberCode = reader.GetString(3);

                    dimensionMemberMapping[dimensionID].Add(new Member(memberID, memberCode));
                }
            }

            // ToList builds the result now, before the dictionaries go out of scope.
            return dimensions.Select(x => new Dimension(x.Key, x.Value, dimensionMemberMapping[x.Key]))
                .ToList();
        }
    }
}
