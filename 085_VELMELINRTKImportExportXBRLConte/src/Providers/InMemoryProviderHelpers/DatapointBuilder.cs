/*
 * Turns the cached tables of DatabaseCacheHelper into Datapoint objects for one context, keyed by
 * metric ID. Each datapoint gets its addresses from DatapointAddress and Address. Each address
 * gets its dimensions by resolving its datapoint-address's dimension-member IDs through
 * DimensionMember, Dimension and Member, with members grouped under their dimension. A datapoint
 * or address with no linking rows gets an empty list.
 */
using System;
using System.Collections.Generic;
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2.DatabaseProvider.Models;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2.DatabaseProvider.Providers.InMemoryProviderHelpers
{
    internal class DatapointBuilder
    {
        public IReadOnlyDictionary<int, IDatapoint> GetDatapointsForContextID(int contextID, DatabaseCacheHelper databaseCacheHelper)
        {
            Dictionary<int, IDatapoint> result = new Dictionary<int, IDatapoint>();

            // The context must have at least one Datapoint row, because this lookup indexes
            // Datapoint directly and a context ID that is absent there throws
            // KeyNotFoundException.
            foreach (int metricID in databaseCacheHelper.Datapoint[contextID].Keys)
            {
                int datapointID = databaseCacheHelper.Datapoint[contextID][metricID];

                Models.Datapoint datapoint = new Models.Datapoint(datapointID, 
                    GetAddresses(datapointID, databaseCacheHelper));

                result.Add(metricID, datapoint);
            }

            return result;
        }

        private IEnumerable<IAddress> GetAddresses(int datapointID, DatabaseCacheHelper databaseCacheHelper)
        {
            List<IAddress> addresses = new List<IAddress>();

            // A datapoint with no Datapoint_Address rows gets an empty address list.
            if (!databaseCacheHelper.DatapointAddress.ContainsKey(datapointID))
            {
                return addresses;
            }

            // Each entry pairs an address ID (Key) with a datapoint-address ID (Value): the key
            // selects the table ID and column name, and the value selects the dimensions.
            foreach (KeyValuePair<int, int> datapointAddress in databaseCacheHelper.DatapointAddress[datapointID])
            {
                Tuple<int, string> address = databaseCacheHelper.Address[datapointAddress.Key];
                addresses.Add(new Address(datapointAddress.Key, address.Item1, address.Item2,
                    GetDimensions(datapointAddress.Value, databaseCacheHelper)));
            }

            return addresses;
        }

        private IEnumerable<IDimension> GetDimensions(int datapointAddressID, DatabaseCacheHelper databaseCacheHelper)
        {
            // An address with no dimension-member rows gets an empty dimension list.
            if (databaseCacheHelper.DatapointAddressDimensionMember.ContainsKey(datapointAddressID))
            {
                IReadOnlyDictionary<int, IEnumerable<IMember>> dimensionMapping = 
                    GetDimensionMapping(datapointAddressID, databaseCacheHelper);

                List<IDimension> dimensions = new List<IDimension>();

                foreach (KeyValuePair<int, IEnumerable<IMember>> dimensionMember in dimensionMapping)
                {
                    dimensions.Add(new Dimension(dimensionMember.Key, databaseCacheHelper.Dimension[dimensionMember.Key],
                        dimensionMember.Value));
                }

                return dimensions;
            }
            else
            {
                return new List<IDimension>();
            }
        }

        /// <summary>
        /// Groups members by dimension ID in the order the dimension-member IDs were read. For
        /// example, IDs [5, 6], with 5 mapping to (2, 10) and 6 to (2, 11), give {2: [member 10,
        /// member 11]}. The cast on an existing entry holds because every value is created as a
        /// List&lt;IMember&gt;.
        /// </summary>
        private IReadOnlyDictionary<int, IEnumerable<IMember>> GetDimensionMapping(int datapointAddressID, DatabaseCacheHelper databaseCacheHelper)
        {
            Dictionary<int, IEnumerable<IMember>> mapping = new Dictionary<int, IEnumerable<IMember>>();

            foreach (int dimensionMemberID in databaseCacheHelper.DatapointAddressDimensionMember[datapointAddressID])
            {
                Tuple<int, int> dimensionMember = databaseCacheHelper.DimensionMember[dimensionMemberID];

                if (mapping.ContainsKey(dimensionMember.Item1))
                {
                    (mapping[dimensionMember.Item1] as List<IMember>).Add(new Member(dimensionMember.Item2, databaseCacheHelper.Member[dimensionMember.Item2]));
                }
                else
                {
                    mapping.Add(dimensionMember.Item1, new List<IMember>
                    {
                        new Member(dimensionMember.Item2, databaseCacheHelper.Member[dimensionMember.Item2])
                    });
                }
            }

            return mapping;
        }
    }
}
