/*
 * Loads the Context, Metric, Datapoint, Datapoint_Address, Address,
 * Datapoint_Address_Dimension_Member, Dimension, Member and Dimension_Member tables into read-only
 * dictionaries, running one query per table in the constructor. The dictionaries refer to one
 * another by ID, so a consumer such as DatapointBuilder walks them in sequence: from UID to
 * context and metric ID, then to datapoint ID, to datapoint-address IDs, to dimension-member IDs
 * and finally to codes. The data is a snapshot taken at construction, and later database changes
 * are not seen. The SELECT * loaders read columns by position, so they depend on the column order
 * each table returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Numerics;
using VELMELIN.DAL.Connector;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2.DatabaseProvider.Providers.InMemoryProviderHelpers
{
    /// <summary>
    /// Loads all database tables into memory and exposes them in easy to use dictionaries.
    /// </summary>
    internal class DatabaseCacheHelper
    {
        private const string SELECT_CONTEXT_QUERY = "SELECT * FROM Context;";
        private const string SELECT_METRIC_QUERY = "SELECT * FROM Metric;";

        private const string SELECT_DATAPOINT_QUERY = "SELECT * FROM Datapoint;";

        private const string SELECT_DATAPOINT_ADDRESS_QUERY = "SELECT * FROM Datapoint_Address;";
        private const string SELECT_ADDRESS_QUERY = "SELECT * FROM Address;";

        /// <summary>
        /// Unlike the other queries, this one names its columns, so positions 0 and 1 stay fixed
        /// whatever the table layout is.
        /// </summary>
        private const string SELECT_DATAPOINT_ADDRESS_DIMENSION_MEMBER_QUERY = "SELECT Datapoint_Address_ID, Dimension_Member_ID FROM Datapoint_Address_Dimension_Member;";
        private const string SELECT_DIMENSION_QUERY = "SELECT * FROM Dimension;";
        private const string SELECT_MEMBER_QUERY = "SELECT * FROM Member;";
        private const string SELECT_DIMENSION_MEMBER_QUERY = "SELECT * FROM Dimension_Member;";

        public DatabaseCacheHelper(IDatabase database)
        {
            Context = GetBigIntegerMapping(database, SELECT_CONTEXT_QUERY);
            Metric = GetBigIntegerMapping(database, SELECT_METRIC_QUERY);

            Datapoint = GetIntIntIntMapping(database, SELECT_DATAPOINT_QUERY);

            DatapointAddress = GetIntIntIntMapping(database, SELECT_DATAPOINT_ADDRESS_QUERY);
            Address = GetAddress(database);

            DatapointAddressDimensionMember = GetDatapointAddressDimensionMember(database);
            Dimension = GetIntStringMapping(database, SELECT_DIMENSION_QUERY);
            Member = GetIntStringMapping(database, SELECT_MEMBER_QUERY);
            DimensionMember = GetDimensionMember(database);
        }

        /// <summary>
        /// Gets the context mapping.
        /// Context UID -> Context ID
        /// </summary>
        public IReadOnlyDictionary<BigInteger, int> Context { get; }

        /// <summary>
        /// Gets the metric mapping.
        /// Metric UID -> Metric ID
        /// </summary>
        public IReadOnlyDictionary<BigInteger, int> Metric;

        /// <summary>
        /// Gets the datapoint mapping.
        /// Context ID -> Metric ID -> Datapoint ID 
        /// </summary>
        public IReadOnlyDictionary<int, IReadOnlyDictionary<int, int>> Datapoint { get; }

        /// <summary>
        /// Gets the datapoint-address mapping.
        /// Datapoint ID -> Address ID -> Datapoint-Address ID
        /// </summary>
        public IReadOnlyDictionary<int, IReadOnlyDictionary<int, int>> DatapointAddress { get; }

        /// <summary>
        /// Gets the address.
        /// Address ID -> Tuple<Table ID, Column_Name>
        /// </summary>
        public IReadOnlyDictionary<int, Tuple<int, string>> Address { get; }

        /// <summary>
        /// Gets the datapoint-address dimension member mapping.
        /// Datapoint-Address ID -> [Dimension-Member ID]
        /// </summary>
        public IReadOnlyDictionary<int, IEnumerable<int>> DatapointAddressDimensionMember { get; }

        /// <summary>
        /// Gets the dimension.
        /// Dimension ID -> Dimension Code
        /// </summary>
        public IReadOnlyDictionary<int, string> Dimension { get; }

        /// <summary>
        /// Gets the member.
        /// Member ID -> Member Code
        /// </summary>
        public IReadOnlyDictionary<int, string> Member { get; }

        /// <summary>
        /// Gets the dimension-member mapping.
        /// Dimension-Member ID -> Tuple<Dimension ID, Member ID>
        /// </summary>
        public IReadOnlyDictionary<int, Tuple<int, int>> DimensionMember { get; }

        /// <summary>
        /// Expects column 0 to be the integer ID and column 1 the hash bytes. The
        /// BigInteger(byte[]) constructor turns the bytes into the key by reading them as
        /// little-endian two's complement, the format BigInteger.ToByteArray writes, so a UID
        /// round-trips to the stored key. Two rows with the same hash make Add throw.
        /// </summary>
        private IReadOnlyDictionary<BigInteger, int> GetBigIntegerMapping(IDatabase database, string query)
        {
            Dictionary<BigInteger, int> mapping = new Dictionary<BigInteger, int>();

            using (IDataReader reader = database.ExecuteReader(query))
            {
                while (reader.Read())
                {
                    mapping.Add(new BigInteger(reader[1] as byte[]), reader.GetInt32(0));
                }
            }

            return mapping;
        }

        /// <summary>
        /// Builds a two-level lookup from three integer columns, where column 0 is the stored value
        /// and columns 1 and 2 are the outer and inner keys. For example, a Datapoint row (7, 3,
        /// 12) ends up as mapping[3][12] = 7, meaning that context 3 and metric 12 give datapoint
        /// 7. A repeated outer key adds to the existing inner dictionary, while a repeated pair of
        /// keys makes Add throw.
        /// </summary>
        private IReadOnlyDictionary<int, IReadOnlyDictionary<int, int>> GetIntIntIntMapping(IDatabase database, string query)
        {
            Dictionary<int, IReadOnlyDictionary<int, int>> mapping = new Dictionary<int, IReadOnlyDictionary<int, int>>();

            using (IDataReader reader = database.ExecuteReader(query))
            {
                while (reader.Read())
                {
                    int value = reader.GetInt32(0);
                    int key1 = reader.GetInt32(1);
                    int key2 = reader.GetInt32(2);

                    // The cast back to Dictionary succeeds because this method creates every inner
                    // value as a Dictionary in the else branch.
                    if (mapping.ContainsKey(key1))
                    {
                        (mapping[key1] as Dictionary<int, int>).Add(key2, value);
                    }
                    else
                    {
                        mapping.Add(key1, new Dictionary<int, int>
                        {
                            { key2, value }
                        });
                    }
                }
            }

            return mapping;
        }

        private IReadOnlyDictionary<int, int> GetIntIntMapping(IDatabase database, string query)
        {
            Dictionary<int, int> mapping = new Dictionary<int, int>();

            using (IDataReader reader = database.ExecuteReader(query))
            {
                while (reader.Read())
                {
                    mapping.Add(reader.GetInt32(0), reader.GetInt32(1));
                }
            }

            return mapping;
        }

        /// <summary>
        /// Column 0 is the address ID, and columns 1 and 2 become the tuple's table ID and column
        /// name.
        /// </summary>
        private IReadOnlyDictionary<int, Tuple<int, string>> GetAddress(IDatabase database)
        {
            Dictionary<int, Tuple<int, string>> mapping = new Dictionary<int, Tuple<int, string>>();

            using (IDataReader reader = database.ExecuteReader(SELECT_ADDRESS_QUERY))
            {
                while (reader.Read())
                {
                    mapping.Add(reader.GetInt32(0), new Tuple<int, string>(reader.GetInt32(1), reader.GetString(2)));
                }
            }

            return mapping;
        }

        /// <summary>
        /// Shared by Dimension and Member: column 0 is the ID and column 1 is the code string.
        /// </summary>
        private IReadOnlyDictionary<int, string> GetIntStringMapping(IDatabase database, string query)
        {
            Dictionary<int, string> mapping = new Dictionary<int, string>();

            using (IDataReader reader = database.ExecuteReader(query))
            {
                while (reader.Read())
                {
                    mapping.Add(reader.GetInt32(0), reader.GetString(1));
                }
            }

            return mapping;
        }

        /// <summary>
        /// Groups dimension-member IDs under their datapoint-address ID and keeps the read order
        /// within each list. A repeated datapoint-address ID appends to its list instead of
        /// throwing, and each value is created as a List&lt;int&gt;, so the cast in the loop holds.
        /// </summary>
        private IReadOnlyDictionary<int, IEnumerable<int>> GetDatapointAddressDimensionMember(IDatabase database)
        {
            Dictionary<int, IEnumerable<int>> mapping = new Dictionary<int, IEnumerable<int>>();

            using (IDataReader reader = database.ExecuteReader(SELECT_DATAPOINT_ADDRESS_DIMENSION_MEMBER_QUERY))
            {
                while (reader.Read())
                {
                    int dimensionMemberID = reader.GetInt32(1);
                    int datapointAddressID = reader.GetInt32(0);

                    if (mapping.ContainsKey(datapointAddressID))
                    {
                        (mapping[datapointAddressID] as List<int>).Add(dimensionMemberID);
                    }
                    else
                    {
                        mapping.Add(datapointAddressID, new List<int>
                        {
                            dimensionMemberID
                        });
                    }
                }
            }

            return mapping;
        }

        /// <summary>
        /// Column 0 is the dimension-member ID, and columns 1 and 2 become the tuple's dimension ID
        /// and member ID, which DatapointBuilder uses to group members under dimensions.
        /// </summary>
        private IReadOnlyDictionary<int, Tuple<int, int>> GetDimensionMember(IDatabase database)
        {
            Dictionary<int, Tuple<int, int>> mapping = new Dictionary<int, Tuple<int, int>>();

            using (IDataReader reader = database.ExecuteReader(SELECT_DIMENSION_MEMBER_QUERY))
            {
                while (reader.Read())
                {
                    mapping.Add(reader.GetInt32(0), new Tuple<int, int>(reader.GetInt32(1), reader.GetInt32(2)));
                }
            }

            return mapping;
        }
    }
}
