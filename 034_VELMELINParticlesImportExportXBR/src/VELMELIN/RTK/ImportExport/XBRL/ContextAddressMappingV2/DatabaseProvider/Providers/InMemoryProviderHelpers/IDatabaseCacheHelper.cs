/*
 * Exposes read-only lookup dictionaries. Most are keyed by int ids, while Contexts and Metrics map
 * BigInteger keys to int values.
 */
using System.Collections.Generic;
using System.Numerics;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2.DatabaseProvider.Providers.InMemoryProviderHelpers
{
    public interface IDatabaseCacheHelper
    {
        /// <summary>
        /// Each int key gives a named pair of table id and column name.
        /// </summary>
        IReadOnlyDictionary<int, (int TableId, string ColumnName)> Addresses { get; }

        IReadOnlyDictionary<BigInteger, int> Contexts { get; }

        /// <summary>
        /// Each int key maps to a sequence of ints rather than to a single value.
        /// </summary>
        IReadOnlyDictionary<int, IEnumerable<int>> DatapointAddressDimensionMembers { get; }

        /// <summary>
        /// Two levels: each outer int key leads to an inner map from int to int.
        /// </summary>
        IReadOnlyDictionary<int, IReadOnlyDictionary<int, int>> DatapointAddresses { get; }

        IReadOnlyDictionary<int, IReadOnlyDictionary<int, int>> Datapoints { get; }

        /// <summary>
        /// Each value pairs a dimension id with a member id.
        /// </summary>
        IReadOnlyDictionary<int, (int DimensionID, int MemberID)> DimensionMembers { get; }

        IReadOnlyDictionary<int, string> Dimensions { get; }

        IReadOnlyDictionary<int, string> Members { get; }

        IReadOnlyDictionary<BigInteger, int> Metrics { get; }
    }
}
