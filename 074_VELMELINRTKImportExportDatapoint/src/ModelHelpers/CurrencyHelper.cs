/*
 * Loads a currency label-to-ID map from the database once, at construction, and answers every
 * lookup from that map.
 */
using VELMELIN.DAL.Connector;
using System.Collections.Generic;
using System.Data;

namespace VELMELIN.RTK.ImportExport.DatapointList.Import.ModelHelpers
{
    public sealed class CurrencyHelper : ICurrencyHelper
    {
        private readonly IReadOnlyDictionary<string, int> _cache;

        public CurrencyHelper(IDatabase database)
        {
            var toRet = new Dictionary<string, int>();

            // Column 1 holds the label and column 0 the ID; Add throws if a label appears twice.
            using (var reader = database.ExecuteReader("SELECT * FROM vwMemberCurrencyMapping WHERE Currency IS NOT NULL"))
            {
                while (reader.Read())
                    toRet.Add(reader.GetString(1), reader.GetInt32(0));
            }

            _cache = toRet;
        }

        /// <summary>
        /// An unknown label returns null instead of throwing.
        /// </summary>
        public int? GetCurrencyID(string currencyLabel)
        {
            if (_cache.ContainsKey(currencyLabel)) return _cache[currencyLabel];

            return null;
        }
    }
}
