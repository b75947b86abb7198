/*
 * Reads the entire address mapping table into a two-level dictionary when the provider is built,
 * then answers every lookup from memory without touching the database again. Rows are grouped
 * first by context ID and then by metric ID, and each pair holds its addresses in read order.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Interface;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Interface.Model;
using log4net;
using System.Collections.Generic;
using System.Numerics;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.DatabaseProvider
{
    public class InMemoryProvider : ProviderBase, IAddressProvider
    {
        Dictionary<BigInteger, Dictionary<BigInteger, List<IAddress>>> _mapping;
        private ILog _logger;
        public InMemoryProvider(IDatabase database)
           : base(database)
        {
            _logger = LogManager.GetLogger(GetType());
            _mapping = new Dictionary<BigInteger, Dictionary<BigInteger, List<IAddress>>>();
            // The load runs inside the constructor. Creating an instance therefore costs a full
            // table read, and the data reflects the table only as it was at that moment.
            GetMapping();
        }

        private void GetMapping()
        {
            // With SELECT *, the code reads columns by position, so the first four columns must be
            // context ID, metric ID, table and column.
            var query = "SELECT * " +
                        " FROM ContextAddressMapping";
            using (var reader = _database.ExecuteReader(query))
            {
                while (reader.Read())
                {
                    var contextMappingID = new BigInteger(reader[0] as byte[]);
                    var metricMappingID = new BigInteger(reader[1] as byte[]);
                    var table = reader[2].ToString();
                    var column = reader[3].ToString();

                    if (!_mapping.ContainsKey(contextMappingID))
                        _mapping.Add(contextMappingID, new Dictionary<BigInteger, List<IAddress>>());

                    if (!_mapping[contextMappingID].ContainsKey(metricMappingID))
                        _mapping[contextMappingID].Add(metricMappingID, new List<IAddress>());

                    var address = new Address(table, column);
                    _mapping[contextMappingID][metricMappingID].Add(address);
                }
            }
        }
        public override IEnumerable<IAddress> GetAddresses(BigInteger contextMappingID, BigInteger metricMappingID)
        {
            // On success, the stored list itself is returned rather than a copy. Any exception,
            // such as the one raised by a missing context or metric key, is logged as an error and
            // replaced by an empty list.
            try
            {
                return _mapping[contextMappingID][metricMappingID];
            }
            catch
            {
                _logger.Error(string.Format("Unable to find addresses for Context: {0} Metric: {1}", contextMappingID, metricMappingID));
                return new List<IAddress>();
            }
        }
    }
}
