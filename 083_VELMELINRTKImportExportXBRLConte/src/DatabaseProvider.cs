/*
 * Runs a fresh query on every call, filtered by both context and metric, and keeps nothing between
 * calls.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Interface;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Interface.Model;
using System.Collections.Generic;
using System.Numerics;
namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.DatabaseProvider
{
    public class DatabaseProvider : ProviderBase, IAddressProvider
    {
        #region Constructors and Members
        public DatabaseProvider(IDatabase database) : base(database) { }
        #endregion
        public override IEnumerable<IAddress> GetAddresses(BigInteger contextMappingID, BigInteger metricMappingID)
        {
            var query = "SELECT cam.[Table], cam.[Column] FROM ContextAddressMapping cam WHERE ContextID = ? AND MetricID = ?;";
            // Both IDs are sent as BigInteger byte arrays, in the order of the two placeholders.
            using (var reader = _database.ExecuteReader(query, contextMappingID.ToByteArray(), metricMappingID.ToByteArray()))
            {
                var addresses = new List<IAddress>();
                while (reader.Read())
                {
                    // Columns are read by position, table first and then column. A value that is
                    // not a string becomes null through the as cast.
                    addresses.Add(new Address(reader[0] as string, reader[1] as string));
                }
                return addresses;
            }
        }
    }
}
