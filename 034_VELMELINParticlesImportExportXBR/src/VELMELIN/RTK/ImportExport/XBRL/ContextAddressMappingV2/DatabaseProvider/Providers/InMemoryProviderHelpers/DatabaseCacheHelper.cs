/*
 * Loads nine mapping tables completely into memory when constructed and exposes them as read-only
 * dictionaries. Each query runs through GetMapping, which creates a command, opens a reader and
 * hands it to a row-shaping function. It disposes both before the next query starts, so the loads
 * run one after another on the same connection. Rows are placed with Dictionary.Add, so a repeated
 * key in any table makes the constructor throw.
 */
using System.Data;
using System.Numerics;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2.DatabaseProvider.Providers.InMemoryProviderHelpers;

public sealed class DatabaseCacheHelper : IDatabaseCacheHelper
{
    private const string SELECT_CONTEXT_QUERY = "SELECT * FROM Context;";
    private const string SELECT_METRIC_QUERY = "SELECT * FROM Metric;";
    private const string SELECT_DATAPOINT_QUERY = "SELECT * FROM Datapoint;";
    private const string SELECT_DATAPOINT_ADDRESS_QUERY = "SELECT * FROM Datapoint_Address;";
    private const string SELECT_ADDRESS_QUERY = "SELECT * FROM Address;";
    private const string SELECT_DATAPOINT_ADDRESS_DIMENSION_MEMBER_QUERY = "SELECT Datapoint_Address_ID, Dimension_Member_ID FROM Datapoint_Address_Dimension_Member;";
    private const string SELECT_DIMENSION_QUERY = "SELECT * FROM Dimension;";
    private const string SELECT_MEMBER_QUERY = "SELECT * FROM Member;";
    private const string SELECT_DIMENSION_MEMBER_QUERY = "SELECT * FROM Dimension_Member;";

    public DatabaseCacheHelper(IDbConnection dbConnection)
    {
        Contexts = GetBigIntegerMapping(dbConnection, SELECT_CONTEXT_QUERY);
        Metrics = GetBigIntegerMapping(dbConnection, SELECT_METRIC_QUERY);
        Datapoints = GetIntIntIntMapping(dbConnection, SELECT_DATAPOINT_QUERY);
        DatapointAddresses = GetIntIntIntMapping(dbConnection, SELECT_DATAPOINT_ADDRESS_QUERY);
        Addresses = GetAddresses(dbConnection);
        DatapointAddressDimensionMembers = GetDatapointAddressDimensionMembers(dbConnection);
        Dimensions = GetIntStringMapping(dbConnection, SELECT_DIMENSION_QUERY);
        Members = GetIntStringMapping(dbConnection, SELECT_MEMBER_QUERY);
        DimensionMembers = GetDimensionMembers(dbConnection);
    }

    public IReadOnlyDictionary<BigInteger, int> Contexts { get; }
    public IReadOnlyDictionary<BigInteger, int> Metrics { get; }
    public IReadOnlyDictionary<int, IReadOnlyDictionary<int, int>> Datapoints { get; }
    public IReadOnlyDictionary<int, IReadOnlyDictionary<int, int>> DatapointAddresses { get; }
    public IReadOnlyDictionary<int, (int TableId, string ColumnName)> Addresses { get; }
    public IReadOnlyDictionary<int, IEnumerable<int>> DatapointAddressDimensionMembers { get; }
    public IReadOnlyDictionary<int, string> Dimensions { get; }
    public IReadOnlyDictionary<int, string> Members { get; }
    public IReadOnlyDictionary<int, (int DimensionID, int MemberID)> DimensionMembers { get; }

    /// <summary>
    /// Column 1 holds the ID as bytes and becomes the key as a BigInteger, and column 0 is the int
    /// value. A null byte column falls back to an empty array, which gives a key of zero.
    /// </summary>
    private IReadOnlyDictionary<BigInteger, int> GetBigIntegerMapping(IDbConnection dbConnection, string query)
        => GetMapping(dbConnection, query, reader =>
        {
            var mapping = new Dictionary<BigInteger, int>();

            while (reader.Read())
                mapping.Add(new BigInteger(reader[1] as byte[] ?? []), reader.GetInt32(0));

            return mapping;
        });

    /// <summary>
    /// Expects column 0 to be the row's own key, column 1 a parent key and column 2 a child key,
    /// and groups rows by parent. Rows (5, 1, 7) and (6, 1, 8) give {1: {7: 5, 8: 6}}, so a child
    /// key within its parent looks up the row key. A repeated parent and child pair throws.
    /// </summary>
    private IReadOnlyDictionary<int, IReadOnlyDictionary<int, int>> GetIntIntIntMapping(IDbConnection dbConnection, string query)
        => GetMapping(dbConnection, query, reader =>
        {
            var mapping = new Dictionary<int, IReadOnlyDictionary<int, int>>();

            while (reader.Read())
            {
                var pk = reader.GetInt32(0);
                var parentKey = reader.GetInt32(1);
                var childKey = reader.GetInt32(2);

                // Inner dictionaries are always created as Dictionary<int, int> just below, which
                // is what makes this cast hold.
                if (mapping.ContainsKey(parentKey))
                    ((Dictionary<int, int>)mapping[parentKey]).Add(childKey, pk);
                else
                    mapping.Add(parentKey, new Dictionary<int, int> { { childKey, pk } });
            }

            return mapping;
        });

    /// <summary>
    /// Column 0 is the address ID, column 1 the table ID and column 2 the column name.
    /// </summary>
    private IReadOnlyDictionary<int, (int TableId, string ColumnName)> GetAddresses(IDbConnection dbConnection)
        => GetMapping(dbConnection, SELECT_ADDRESS_QUERY, reader =>
        {
            Dictionary<int, (int TableId, string ColumnName)> mapping = [];

            while (reader.Read())
                mapping.Add(reader.GetInt32(0), (reader.GetInt32(1), reader.GetString(2)));

            return mapping;
        });

    /// <summary>
    /// Shared by Dimension and Member: column 0 is the ID and column 1 the string stored with it.
    /// </summary>
    private IReadOnlyDictionary<int, string> GetIntStringMapping(IDbConnection dbConnection, string query)
        => GetMapping(dbConnection, query, reader =>
        {
            Dictionary<int, string> mapping = [];

            while (reader.Read())
                mapping.Add(reader.GetInt32(0), reader.GetString(1));

            return mapping;
        });

    private IReadOnlyDictionary<int, IEnumerable<int>> GetDatapointAddressDimensionMembers(IDbConnection dbConnection)
        => GetMapping(dbConnection, SELECT_DATAPOINT_ADDRESS_DIMENSION_MEMBER_QUERY, reader =>
        {
            Dictionary<int, IEnumerable<int>> mapping = [];

            while (reader.Read())
            {
                // Keyed by the datapoint address ID (column 0); each entry lists the dimension
                // member IDs (column 1) of that address, in row order.
                var dimensionMemberId = reader.GetInt32(1);
                var datapointAddressId = reader.GetInt32(0);

                // The stored values are the List<int> instances created below, so the cast for
                // appending holds.
                if (mapping.ContainsKey(datapointAddressId))
                    ((List<int>)mapping[datapointAddressId]).Add(dimensionMemberId);
                else
                    mapping.Add(datapointAddressId, new List<int> { dimensionMemberId });
            }

            return mapping;
        });

    /// <summary>
    /// Column 0 is the Dimension_Member ID, paired with the dimension ID in column 1 and the member
    /// ID in column 2.
    /// </summary>
    private IReadOnlyDictionary<int, (int DimensionID, int MemberID)> GetDimensionMembers(IDbConnection dbConnection)
        => GetMapping(dbConnection, SELECT_DIMENSION_MEMBER_QUERY, reader =>
        {
            Dictionary<int, (int DimensionID, int MemberID)> mapping = [];

            while (reader.Read())
                mapping.Add(reader.GetInt32(0), (reader.GetInt32(1), reader.GetInt32(2)));

            return mapping;
        });

    /// <summary>
    /// The using declarations close the reader before the command. readerAction must finish reading
    /// before it returns, because the reader is disposed afterwards.
    /// </summary>
    private T GetMapping<T>(IDbConnection dbConnection, string query, Func<IDataReader, T> readerAction)
    {
        using var command = dbConnection.CreateCommand();
        command.CommandText = query;

        using var reader = command.ExecuteReader();
        return readerAction(reader);
    }
}
